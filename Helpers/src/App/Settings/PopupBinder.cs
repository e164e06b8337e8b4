using System.Windows.Forms;

namespace App.Settings
{
    public partial class PopupBinder
    {
        internal static void SetEnabled<T0>(T0 control, bool enabled, int key1, int key2) where T0 : Control
        {
            if ((key1 ^ key2) != 99)
            {
                return;
            }
            control.Enabled = enabled;
        }
    }
}
