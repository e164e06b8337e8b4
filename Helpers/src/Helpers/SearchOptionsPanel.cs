using System.Threading;
using Microsoft.Win32;

namespace Helpers
{
    public partial class SearchOptionsPanel
    {
        internal static object ReadRegistryValue(RegistryKey key, string name, int key1, int key2)
        {
            if ((key1 ^ key2) != 60)
            {
                return null;
            }
            return key.GetValue(name);
        }

        internal static void SetBackground(Thread thread, bool isBackground, int key1, int key2)
        {
            if ((key1 ^ key2) != 76)
            {
                return;
            }
            thread.IsBackground = isBackground;
        }
    }
}
