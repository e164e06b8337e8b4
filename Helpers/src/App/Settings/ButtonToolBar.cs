using System.Windows.Forms;

namespace App.Settings
{
    public partial class ButtonToolBar
    {
        internal static void ConfigureFormWindow<T0>(T0 form, bool showInTaskbar, char key1, int key2) where T0 : Form
        {
            if ((key1 ^ key2) != 6)
            {
                return;
            }
            form.ShowInTaskbar = showInTaskbar;
        }
    }
}
