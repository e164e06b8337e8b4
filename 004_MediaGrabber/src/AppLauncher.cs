using System.IO;
using System.Windows.Forms;

namespace MediaGrabber
{
    public partial class AppLauncher
    {
        internal static void ExitApplication(int key1, int key2)
        {
            if ((key1 ^ key2) - 58 == 0)
                Application.Exit();
        }

        internal static int GetLength<T0>(T0 text, int key1, int key2) where T0 : class
        {
            if ((key1 ^ key2) - 24 == 0)
                return ((string)(object)text).Length;
            return 0;
        }

        internal static void SetDialogResult<T0>(T0 button, DialogResult result, int key1, char key2) where T0 : Button
        {
            if ((key1 ^ key2) - 64 == 0)
                button.DialogResult = result;
        }

        internal static void SetStreamLength<T0>(T0 stream, long length, int key1, char key2) where T0 : Stream
        {
            if ((key1 ^ key2) - 93 == 0)
                stream.SetLength(length);
        }
    }
}
