using System.Windows.Forms;

namespace App.Dialogs
{
    public partial class DownloadSession
    {
        internal static void SetOwner<T0, T1>(T0 form, T1 owner, char key1, int key2) where T0 : Form where T1 : Form
        {
            if ((key1 ^ key2) != 43)
            {
                return;
            }
            form.Owner = owner;
        }
    }
}
