using System.Drawing;

namespace Helpers
{
	public partial class ListItemAccess
	{
		internal static Color GetAlternateRowColor(int key1, int key2)
		{
			if ((key1 ^ key2) != 84)
			{
				return default(Color);
			}
			return SystemColors.Info;
		}
	}
}
