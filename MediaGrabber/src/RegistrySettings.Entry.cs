using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace MediaGrabber
{
    public partial class RegistrySettings
    {
        public partial class Entry
        {
            internal static string DecodeString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

            internal static void ReleaseMutex(Mutex mutex, int key1, int key2)
            {
                if ((key1 ^ key2) - 80 == 0)
                    mutex.ReleaseMutex();
            }

            internal static void SetControlLocation<T0>(T0 control, Point location, int key1, int key2) where T0 : Control
            {
                if ((key1 ^ key2) - 28 == 0)
                    control.Location = location;
            }
        }
    }
}
