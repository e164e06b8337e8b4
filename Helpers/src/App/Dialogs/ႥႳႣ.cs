using System.Windows.Forms;

namespace App.Dialogs
{
    public partial class ႥႳႣ
    {
        internal static void SetInitialDirectory<T0, T1>(T1 dialog, T0 directory, int key1, int key2) where T0 : class where T1 : FileDialog
        {
            if ((key1 ^ key2) != 21)
            {
                return;
            }
            dialog.InitialDirectory = (string)(object)directory;
        }
    }
}
