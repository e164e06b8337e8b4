using System.Windows.Forms;

namespace App.Settings
{
    public partial class RegistryWriter
    {
        internal static string GetControlText<T0>(T0 control, int key1, int key2) where T0 : Control
        {
            if ((key1 ^ key2) != 84)
            {
                return null;
            }
            return control.Text;
        }
    }
}
