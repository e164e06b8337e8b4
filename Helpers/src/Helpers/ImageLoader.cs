using System.Drawing;
using System.Windows.Forms;

namespace Helpers
{
	public partial class ImageLoader
	{
		/// <summary>A drag from outside the list (a browser link) carries text.</summary>
		internal static bool ContainsLinks(IDataObject data)
		{
			return data.GetDataPresent(DataFormats.Text);
		}

		internal static char GetCharAt<T>(T text, int index, int key1, int key2) where T : class
		{
			if ((key1 ^ key2) != 43)
			{
				return default(char);
			}
			return ((string)(object)text)[index];
		}

		internal static void SetImage<TImage, TBox>(TBox pictureBox, TImage image, int key1, int key2) where TImage : Image where TBox : PictureBox
		{
			if ((key1 ^ key2) != 115)
			{
				return;
			}
			pictureBox.Image = image;
		}
	}
}
