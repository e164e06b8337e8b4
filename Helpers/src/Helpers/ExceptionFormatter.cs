using System;
using System.Windows.Forms;

namespace Helpers
{
	public partial class ExceptionFormatter
	{
		internal static string Format<T>(T exception, int key1, int key2) where T : Exception
		{
			if ((key1 ^ key2) != 19)
			{
				return null;
			}
			return exception.Message;
		}

		internal static void SuspendLayoutOrHide<T>(T control, int key1, int key2) where T : Control
		{
			switch (key1 ^ key2)
			{
				case 19:
					control.SuspendLayout();
					break;
				case 20:
					control.Hide();
					break;
			}
		}
	}
}
