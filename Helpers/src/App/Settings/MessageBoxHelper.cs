using System.Windows.Forms;

namespace App.Settings
{
    public partial class MessageBoxHelper
    {
        internal static DialogResult ShowMessage<T0, T1, T2>(T1 owner, T0 text, T2 caption, MessageBoxButtons buttons, int key1, int key2) where T0 : class where T1 : IWin32Window where T2 : class
        {
            if ((key1 ^ key2) != 12)
            {
                return DialogResult.None;
            }
            return MessageBox.Show(owner, (string)(object)text, (string)(object)caption, buttons);
        }
    }
}
