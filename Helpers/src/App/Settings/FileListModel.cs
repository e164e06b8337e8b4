using System.IO;
using System.Windows.Forms;

namespace App.Settings
{
	public partial class FileListModel
	{
		public partial class FileListItem
		{
			internal static bool FileExists<T>(T path, int key1, int key2) where T : class
			{
				if ((key1 ^ key2) != 103)
				{
					return false;
				}
				return File.Exists((string)(object)path);
			}

			internal static object GetItem<T>(T item, int key1, int key2) where T : ListViewItem
			{
				if ((key1 ^ key2) != 67)
				{
					return null;
				}
				return item.Tag;
			}

			internal static string GetString(object key1, object key2) => Helpers.StringDecoder.LookupString(key1, key2);
		}
	}
}
