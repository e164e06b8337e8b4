using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class EncodingConverter
    {
        internal static object GetItem<T0>(T0 list, int index, int key1, int key2) where T0 : ArrayList
        {
            if ((key1 ^ key2) != 48)
            {
                return null;
            }
            return list[index];
        }

        internal static void SetLabelTextAlign<T0>(T0 label, ContentAlignment alignment, int key1, int key2) where T0 : Label
        {
            if ((key1 ^ key2) != 45)
            {
                return;
            }
            label.TextAlign = alignment;
        }
    }
}
