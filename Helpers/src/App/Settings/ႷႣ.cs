using System.Windows.Forms;

namespace App.Settings
{
    public partial class ႷႣ
    {
        internal static bool IsChecked<T0>(T0 radioButton, int key1, int key2) where T0 : RadioButton
        {
            if ((key1 ^ key2) != 104)
            {
                return false;
            }
            return radioButton.Checked;
        }
    }
}
