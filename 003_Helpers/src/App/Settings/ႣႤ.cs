using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class ႣႤ
    {
        internal static Color Ⴀ(int key1, int key2)
        {
            if ((key1 ^ key2) != 111)
            {
                return default(Color);
            }
            return SystemColors.ActiveBorder;
        }

        internal static void Ⴜ<T0>(T0 control, bool tabStop, int key1, int key2) where T0 : Control
        {
            if ((key1 ^ key2) != 127)
            {
                return;
            }
            control.TabStop = tabStop;
        }
    }
}
