using System;
using System.Windows.Forms;

namespace Helpers
{
    public partial class WebAndUiHelpers
    {
        internal static void DisposeContainer<T>(T container, int key1, int key2) where T : IDisposable
        {
            if ((key1 ^ key2) != 60)
            {
                return;
            }
            container.Dispose();
        }

        internal static int GetMenuItemIndex<T>(T menuItem, int key1, int key2) where T : MenuItem
        {
            if ((key1 ^ key2) != 62)
            {
                return 0;
            }
            return menuItem.Index;
        }
    }
}
