using System.Windows.Forms;

namespace App.Dialogs
{
    public partial class ႠႰ
    {
        internal static void SetFileName<T0, T1>(T0 dialog, T1 fileName, int key1, char key2) where T0 : FileDialog where T1 : class
        {
            if ((key1 ^ key2) != 59)
            {
                return;
            }
            dialog.FileName = (string)(object)fileName;
        }
    }
}
