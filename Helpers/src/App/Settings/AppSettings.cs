using System;
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
    public class AppSettings
    {
        // The category record under the names the Helpers callers use: HostName is the name,
        // Tokens the extensions, UserName the folder.
        public string HostName { get => this.DataFolder; set => this.DataFolder = value; }
        public string[] Tokens { get => this.Tags; set => this.Tags = value; }
        public string UserName { get => this.DefaultName; set => this.DefaultName = value; }

        internal static void ApplyDialogPath(FileDialog dialog, string path, int key1, int key2)
        {
            switch (key1 ^ key2)
            {
                case 85:
                    dialog.InitialDirectory = System.IO.Path.GetDirectoryName(path);
                    break;
                case 86:
                    dialog.FileName = path;
                    break;
            }
        }

        /// <summary>
        /// Marks a level that was never loaded; Level starts at this value until LoadSettings
        /// parses one.
        /// </summary>
        public const byte UnsetLevel = 255;
        public string DataFolder;
        public string[] Tags;
        public string DefaultName;
        public FileTreePanel.DisplayMode Mode = FileTreePanel.DisplayMode.Default;
        public byte Level = 255;

        /// <summary>
        /// Runs once, before the first use of AppSettings, so the resolver is hooked before any
        /// settings are read.
        /// </summary>
        static AppSettings()
        {
            OptionsPanel.EnsureResolverHooked();
        }

        public void LoadSettings(string level, RegistryKey key)
        {
            var tagsValue = default(object);
            // Any exception stops loading. Fields assigned before the failure keep their new
            // values, and the rest keep their old ones.
            try
            {
                this.DataFolder = (string)key.GetValue(RegistryBackup.LookupString(2036988918, 'Þ', 4, typeof(UriPathHelper)), TimedWebClient.DecodeString(21, 183009182, 4));
                tagsValue = (string)key.GetValue(Shared.LookupString(1132628892, null, 5), null);
                // When the value is absent, Tags keeps its previous value. Split on the separator
                // SaveSettings joins with; two separators in a row yield an empty entry.
                if (tagsValue is string)
                {
                    this.Tags = ((string)tagsValue).Split(new string[]
                    {
                        SettingsControl.DecryptString(4, 645184967, 'Ñ')
                    }, StringSplitOptions.None);
                }
                this.DefaultName = (string)key.GetValue(UrlFetchForm.DecodeString(6, 1848153374, 10), UserSettings.DefaultPath);
                // The value is saved as an int DWORD holding the byte value of Mode, so it is read
                // back through int, then byte.
                this.Mode = (FileTreePanel.DisplayMode)(byte)(int)key.GetValue(UrlFetchForm.DecodeString(1, 1848152400, 4), FileTreePanel.DisplayMode.Default);
                // The level must parse as 0 to 255, or the catch swallows the error.
                this.Level = byte.Parse(level);
                key.Close();
            }
            catch (Exception)
            {
            }
        }

        public void SaveSettings()
        {
            try
            {
                // There is one subkey per level under the categories key, named by Level. CreateSubKey
                // opens the subkey if it already exists.
                var key = MainForm.RunKeyUser.CreateSubKey(StringTable.DecodeString(typeof(ExceptionFormatter), 2, 606650435, 3)).CreateSubKey(this.Level.ToString());
                // If Tags is null, Join throws and none of the following values are written.
                key.SetValue(Shared.LookupString(1132628892, null, 5), string.Join(SettingsControl.DecryptString(4, 645184967, 'Ñ'), this.Tags));
                Shared.SetRegistryValue(key, UrlFetchForm.DecodeString(6, 1848153374, 10), this.DefaultName);
                key.SetValue(UrlFetchForm.DecodeString(1, 1848152400, 4), (int)(byte)this.Mode);
                Shared.SetRegistryValue(key, RegistryBackup.LookupString(2036988918, 'Þ', 4, typeof(UriPathHelper)), this.DataFolder);
                key.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The text must be a string, or the cast throws. Returns -1 when the char is absent.
        /// </summary>
        internal static int IndexOfChar<T0>(T0 text, char value, int key, char salt) where T0 : class
        {
            return ((string)(object)text).IndexOf(value);
        }

        internal static void SetGroupBoxTabStop<T0>(T0 box, bool tabStop, char key, short salt) where T0 : GroupBox
        {
            box.TabStop = tabStop;
        }

        internal static void BringControlToFront<T0>(T0 control, char key, char salt) where T0 : Control
        {
            control.BringToFront();
        }

        internal static void SetFileDialogFilterIndex<T0>(T0 dialog, int filterIndex, int key, char salt) where T0 : FileDialog
        {
            dialog.FilterIndex = filterIndex;
        }

        internal static WebRequest CreateWebRequest<T0>(T0 url, int key, char salt) where T0 : class
        {
            return WebRequest.Create((string)(object)url);
        }

        internal static Form GetOwnerForm<T0>(T0 form, int key, char salt) where T0 : Form
        {
            return form.Owner;
        }

        internal static FormWindowState GetWindowState<T0>(T0 form, short key, int salt) where T0 : Form
        {
            return form.WindowState;
        }
    }
}
