using System.Windows.Forms;

namespace App.Dialogs
{
    public partial class ShellInfo
    {
        internal static Form GetOwner<T0>(T0 form, int key1, char key2) where T0 : Form
        {
            if ((key1 ^ key2) != 118)
            {
                return null;
            }
            return form.Owner;
        }
    }
}
