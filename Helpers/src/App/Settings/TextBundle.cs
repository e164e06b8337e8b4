using System.Windows.Forms;

namespace App.Settings
{
    public partial class TextBundle
    {
        /// <summary>
        /// Sets Checked when key1 ^ key2 is 56 and Enabled when it is 57; any other pair changes
        /// nothing.
        /// </summary>
        internal static void ApplyMenuItemState<T0>(T0 item, bool value, int key1, int key2) where T0 : MenuItem
        {
            switch ((key1 ^ key2) - 56)
            {
                case 0:
                    item.Checked = value;
                    break;
                case 1:
                    item.Enabled = value;
                    break;
            }
        }
    }
}
