using System.IO;
using System.Windows.Forms;

namespace MediaGrabber
{
    public partial class AppLauncher
    {
        // One captured media file: the fields handed to the download program and its resolution.
        public LaunchItem Spec;
        public LimitBoxKey Item;

        public AppLauncher(LaunchItem spec, Severity resolution)
        {
            Spec = spec;
            Item = new LimitBoxKey { Resolution = resolution };
        }

        /// <summary>
        /// The six link fields in the order LinkHandler takes them: address, file name, page,
        /// cookies, title, and (GetResolutionLabel) the resolution label.
        /// </summary>
        public class LaunchItem
        {
            public string ap;
            public string Ⴍ;
            public string aq;
            public string ar;
            public string Ⴃ;

            public string GetResolutionLabel(AppLauncher item)
            {
                return UiHelpers.DecodeString(item.Item.Resolution);
            }
        }

        public class LimitBoxKey
        {
            public Severity Resolution;
        }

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
