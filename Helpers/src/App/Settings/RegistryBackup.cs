using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
    public partial class RegistryBackup
    {
        // Settings of the clipboard/drag-drop page (FilterPanel) and its entry list.
        public bool Enabled = true;
        public bool Visible;
        public bool Locked;
        public RegistryEntry[] entries;

        public class RegistryEntry
        {
            public string Name = "";
            public string Path = "";
            public string Data = "";
            public string Kind = "";
        }

        public void LoadSettings()
        {
            try
            {
                RegistryKey key = MainForm.RunKeyUser.CreateSubKey("DragDrop");
                Enabled = (int)key.GetValue("Enabled", 1) != 0;
                Visible = (int)key.GetValue("Visible", 0) != 0;
                Locked = (int)key.GetValue("Locked", 0) != 0;
                string[] names = key.GetSubKeyNames();
                entries = names.Length > 0 ? new RegistryEntry[names.Length] : null;
                for (int i = 0; i < names.Length; i++)
                {
                    RegistryKey sub = key.OpenSubKey(i.ToString(), false);
                    entries[i] = new RegistryEntry();
                    entries[i].Name = (string)sub.GetValue("Name", "");
                    entries[i].Path = (string)sub.GetValue("Path", "");
                    entries[i].Data = (string)sub.GetValue("Data", "");
                    entries[i].Kind = (string)sub.GetValue("Kind", "");
                    sub.Close();
                }
                key.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception occured: " + ex.Message + " at \r\n" + ex.StackTrace);
            }
        }

        public void SaveSettings()
        {
            try
            {
                try
                {
                    // Drops entries left from a longer list.
                    MainForm.RunKeyUser.DeleteSubKeyTree("DragDrop");
                }
                catch
                {
                }
                RegistryKey key = MainForm.RunKeyUser.CreateSubKey("DragDrop");
                key.SetValue("Enabled", Enabled ? 1 : 0);
                key.SetValue("Visible", Visible ? 1 : 0);
                key.SetValue("Locked", Locked ? 1 : 0);
                for (int i = 0; entries != null && i < entries.Length; i++)
                {
                    RegistryKey sub = key.CreateSubKey(i.ToString());
                    sub.SetValue("Name", entries[i].Name == null ? "" : entries[i].Name);
                    sub.SetValue("Path", entries[i].Path == null ? "" : entries[i].Path);
                    sub.SetValue("Data", entries[i].Data == null ? "" : entries[i].Data);
                    sub.SetValue("Kind", entries[i].Kind == null ? "" : entries[i].Kind);
                    sub.Close();
                }
                key.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception occured: " + ex.Message + " at \r\n" + ex.StackTrace);
            }
        }

        internal static string LookupString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

        internal static void DisposeComponent<T0>(T0 component, int key1, int key2) where T0 : System.IDisposable
        {
            if ((key1 ^ key2) != 49)
            {
                return;
            }
            component.Dispose();
        }
    }
}
