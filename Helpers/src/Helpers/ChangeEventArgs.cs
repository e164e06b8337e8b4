using System.IO;
using System.Windows.Forms;

namespace Helpers
{
	public partial class ChangeEventArgs
	{
		internal static void DeleteFile(string path, int key1, int key2)
		{
			if ((key1 ^ key2) != 76)
			{
				return;
			}
			File.Delete(path);
		}

		internal static int GetStringLength<T>(T text, int key1, int key2) where T : class
		{
			if ((key1 ^ key2) != 78)
			{
				return 0;
			}
			return ((string)(object)text).Length;
		}

		internal static bool GetVisible<T>(T control, int key1, int key2) where T : Control
		{
			if ((key1 ^ key2) != 84)
			{
				return false;
			}
			return control.Visible;
		}
	}
}
