using System.ComponentModel;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace Helpers
{
    public partial class OptionsHost
    {
        // Follows the download list's selection (ItemBrowser): menus and the selected row.
        private MainForm form;

        public OptionsHost(MainForm form)
        {
            this.form = form;
        }

        public void RefreshView()
        {
            new MenuController(form).Render();
        }

        public void ShowTitle()
        {
            DownloadItem item = form.GetSelectedDownload();
            if (item != null)
            {
                form.GetStatusStore().RefreshItem(item);
            }
        }

        internal static SHA256 CreateSha256(int key1, int key2)
        {
            if ((key1 ^ key2) != 60)
            {
                return null;
            }
            return SHA256.Create();
        }

        internal static void DeleteRegistryValue(RegistryKey key, string name, bool throwOnMissingValue, int key1, int key2)
        {
            if ((key1 ^ key2) != 44)
            {
                return;
            }
            key.DeleteValue(name, throwOnMissingValue);
        }

        internal static void DisposeComponent<T>(T component, int key1, int key2) where T : Component
        {
            if ((key1 ^ key2) != 86)
            {
                return;
            }
            component.Dispose();
        }
    }
}
