using System.Windows.Forms;

namespace App.Settings
{
    public partial class DialogControls
    {
        internal static void SetChecked<T0>(T0 checkBox, bool value, char key1, int key2) where T0 : CheckBox
        {
            if ((key1 ^ key2) != 58)
            {
                return;
            }
            checkBox.Checked = value;
        }
    }
}
