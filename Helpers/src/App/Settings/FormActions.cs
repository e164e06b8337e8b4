using System.Windows.Forms;

namespace App.Settings
{
    public partial class FormActions
    {
        internal static bool IsItemEnabled<T0>(T0 item, int key1, int key2) where T0 : MenuItem
        {
            if ((key1 ^ key2) != 40)
            {
                return false;
            }
            return item.Enabled;
        }

        internal static void ShowOwned<T0, T1>(T1 form, T0 owner, int key1, int key2) where T0 : IWin32Window where T1 : Form
        {
            if ((key1 ^ key2) != 16)
            {
                return;
            }
            form.Show(owner);
        }

        internal static Cursor GetHandCursor(int key1, int key2)
        {
            if ((key1 ^ key2) != 54)
            {
                return null;
            }
            return Cursors.Hand;
        }
    }
}
