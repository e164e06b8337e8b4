using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Helpers
{
    public partial class StringHelper
    {
        internal static string ReadCopyData(ref Message message, int key1, int key2)
        {
            if ((key1 ^ key2) != 42)
            {
                return null;
            }
            var data = (DateLookup.CopyDataStruct)message.GetLParam(typeof(DateLookup.CopyDataStruct));
            return Marshal.PtrToStringAuto(data.DataPointer);
        }

        internal static string GetExecutablePath(int key1, int key2)
        {
            if ((key1 ^ key2) != 127)
            {
                return null;
            }
            return Application.ExecutablePath;
        }

        internal static string GetHomePage(int key1, int key2)
        {
            if ((key1 ^ key2) != 127)
            {
                return null;
            }
            return Application.ExecutablePath;
        }
    }
}
