using System.Windows.Forms;

namespace App.Settings
{
    public partial class ControlUtils
    {
        internal static void ShowControl<T0>(T0 control, int key1, char key2) where T0 : Control
        {
            if ((key1 ^ key2) != 84)
            {
                return;
            }
            control.Show();
        }

        internal static void DisplayControl<T0>(T0 control, int key1, char key2) where T0 : Control
        {
            if ((key1 ^ key2) != 84)
            {
                return;
            }
            control.Show();
        }
    }
}
