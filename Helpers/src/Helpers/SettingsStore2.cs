using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Helpers
{
    public partial class SettingsStore2
    {
        // Connection settings edited by ModemSettingsControl; DownloadWorker2 reads the same
        // values under the names below.
        public uint WindowOffset = 56000;
        public ushort PanelWidth = 3;
        public ushort ViewMode = 5;
        public ushort ColumnCount = 30;
        public ushort FontSize = 5;
        public ushort RowHeight = 4;

        public ushort MaxConnections { get { return RowHeight; } }
        public ushort MaxDownloads { get { return PanelWidth; } }
        public ushort RetryInterval { get { return ViewMode; } }
        public ushort Timeout { get { return ColumnCount; } }
        public ushort MaxRetries { get { return FontSize; } }

        public void LoadSettings()
        {
            try
            {
                RegistryKey key = MainForm.RunKeyUser;
                WindowOffset = (uint)(int)key.GetValue("LineSpeed", 56000);
                PanelWidth = (ushort)(int)key.GetValue("MaxDownloads", 3);
                ViewMode = (ushort)(int)key.GetValue("RetryInterval", 5);
                ColumnCount = (ushort)(int)key.GetValue("Timeout", 30);
                FontSize = (ushort)(int)key.GetValue("MaxRetries", 5);
                RowHeight = (ushort)(int)key.GetValue("MaxConnections", 4);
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
                RegistryKey key = MainForm.RunKeyUser;
                key.SetValue("LineSpeed", (int)WindowOffset);
                key.SetValue("MaxDownloads", (int)PanelWidth);
                key.SetValue("RetryInterval", (int)ViewMode);
                key.SetValue("Timeout", (int)ColumnCount);
                key.SetValue("MaxRetries", (int)FontSize);
                key.SetValue("MaxConnections", (int)RowHeight);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception occured: " + ex.Message + " at \r\n" + ex.StackTrace);
            }
        }

        internal static void ApplyLocation<T>(T control, Point location, int key1, int key2) where T : Control
        {
            if ((key1 ^ key2) != 81)
            {
                return;
            }
            control.Location = location;
        }
    }
}
