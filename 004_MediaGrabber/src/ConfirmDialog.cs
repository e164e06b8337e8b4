using System.Threading;

namespace MediaGrabber
{
    public partial class ConfirmDialog
    {
        internal static char[] ConvertToCharArray<T0>(T0 text, int key1, char key2) where T0 : class
        {
            if ((key1 ^ key2) - 50 == 0)
                return ((string)(object)text).ToCharArray();
            return null;
        }

        internal static void RunLocked<T0>(T0 syncRoot, int key1, char key2) where T0 : class
        {
            if ((key1 ^ key2) - 111 == 0)
                Monitor.Enter(syncRoot);
        }
    }
}
