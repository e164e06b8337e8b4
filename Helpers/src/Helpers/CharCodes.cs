using System.Drawing;
using System.Windows.Forms;

namespace Helpers
{
	public partial class CharCodes
	{
		internal static string Decode(int key1, int key2)
		{
			if ((key1 ^ key2) != 72)
			{
				return null;
			}
			return Application.StartupPath;
		}

		internal static Pen GetSeparatorPen(int key1, int key2)
		{
			if ((key1 ^ key2) != 46)
			{
				return null;
			}
			return SystemPens.ControlDark;
		}
	}
}
