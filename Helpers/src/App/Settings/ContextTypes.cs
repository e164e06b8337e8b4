namespace App.Settings
{
    /// <summary>
    /// The other version of Helpers.MainForm6 (the download-links list): its Record is
    /// MainForm6.FileEntry, ShowList/AddDownloads is MainForm6.Open, ApplyUrl/ParseEntry is
    /// MainForm6.ParseEntry. Only the members still called under this name are kept here.
    /// </summary>
    public partial class ContextTypes
    {
        public partial class ContextTypeA
        {
        }

        public partial class ContextTypeB
        {
        }

        // Used only as a lookup key here; the list entry itself is MainForm6.FileEntry.
        public partial class Record
        {
        }

        public static string ParseEntry(string name, string data, ref string caption, ref byte[] icon)
        {
            return MainForm6.ParseEntry(name, data, ref caption, ref icon);
        }

        /// <summary>
        /// True when the tag data names the file (one of the two name fields ParseEntry reads).
        /// </summary>
        public static bool HasNameField(string data)
        {
            foreach (string part in data.Split('\u0007'))
            {
                if (part.StartsWith(ImageResources.DecryptString(8, 875230138, 'i')) || part.StartsWith(ProfileEditorForm.Decode(1869460303, 7L, 8, null)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
