using System.Drawing;

namespace Helpers
{
	public partial class ListViewAccessor
	{
		internal static Color GetWindowColor(int key1, int key2)
		{
			if ((key1 ^ key2) != 1)
			{
				return default(Color);
			}
			return SystemColors.Window;
		}
	}
}
