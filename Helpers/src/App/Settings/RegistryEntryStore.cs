/*
 * Keeps an in-memory list of RegistryEntry records (four strings each) and moves it to and from
 * subkeys of MainForm2.RegistryRoot. LoadEntries reads one entry per child subkey, and SaveEntries
 * deletes a subtree and then writes one child subkey per entry, named by its list index.
 * FindEntry, AddEntry and RemoveEntry work on the shared Entries list, which stays null until
 * something is added or loaded. Failures in loading or saving are shown in a message box, not
 * rethrown.
 */
namespace App.Settings
{
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using Microsoft.Win32;

    public class RegistryEntryStore
    {
        /// <summary>
        /// Null until the first AddEntry or a LoadEntries that finds subkeys; every method checks
        /// for null before using it.
        /// </summary>
        public ArrayList Entries;

        public RegistryEntryStore()
        {
        }

        /// <summary>
        /// Calls OptionsPanel.EnsureResolverHooked once, before the type is first used.
        /// </summary>
        static RegistryEntryStore()
        {
            OptionsPanel.EnsureResolverHooked();
        }

        /// <summary>
        /// Returns the first entry whose Name equals name, or null if there is none or the list is
        /// null.
        /// </summary>
        public RegistryEntry FindEntry(string name)
        {
            if (name == null || Entries == null)
                return null;

            foreach (object item in Entries)
            {
                RegistryEntry entry = item as RegistryEntry;
                if (name == entry.Name)
                    return entry;
            }

            return null;
        }

        /// <summary>
        /// Entries with a null Name are skipped without notice. Duplicate names are allowed, so
        /// FindEntry and RemoveEntry only ever reach the first one.
        /// </summary>
        public void AddEntry(RegistryEntry entry)
        {
            if (entry == null || entry.Name == null)
                return;

            if (Entries == null)
                Entries = new ArrayList();

            Entries.Add(entry);
        }

        public void RemoveEntry(string name)
        {
            if (name == null || Entries == null)
                return;

            // Removes only the first matching entry, then returns.
            for (int i = 0; i < Entries.Count; i++)
            {
                if (((RegistryEntry)Entries[i]).Name == name)
                {
                    Entries.RemoveAt(i);
                    return;
                }
            }
        }

        public void LoadEntries()
        {
            try
            {
                RegistryKey key = MainForm2.RegistryRoot.CreateSubKey(UrlFetchForm.DecodeString(3, 1848154004, 8));
                // If the key has no child subkeys, Entries is left as it was rather than cleared.
                object names = key.GetSubKeyNames();

                if (names is string[] && ((string[])names).Length > 0)
                {
                    Entries = new ArrayList();

                    string[] subKeyNames = (string[])names;
                    for (int i = 0; i < subKeyNames.Length; i++)
                    {
                        RegistryKey subKey = key.OpenSubKey(subKeyNames[i], false);

                        // A value missing from the subkey comes back as null. An entry with a null
                        // Name is then dropped by AddEntry.
                        RegistryEntry entry = new RegistryEntry(
                            (string)subKey.GetValue(Shared.LookupString(1132629927, null, 5), null),
                            (string)subKey.GetValue(ExceptionMessages.DecodeString(13L, 315537558, 8), null),
                            (string)subKey.GetValue(StringLookup.DecodeString(null, 8, 1524087247, null), null),
                            (string)subKey.GetValue(UrlFetchForm.DecodeString(5, 1848153373, 14), null));

                        subKey.Close();
                        AddEntry(entry);
                    }
                }

                key.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Concat(SettingsControl.DecryptString(6, 645184547, '¬'), ex.Message, ConfigPanel.DecodeString(366545419, 8L, 0), ex.StackTrace));
            }
        }

        public void SaveEntries()
        {
            try
            {
                try
                {
                    // Any failure here, such as the subtree not existing, is ignored so that the
                    // save can go on.
                    MainForm2.RegistryRoot.DeleteSubKeyTree(UrlFetchForm.DecodeString(0, 1848154007, 9));
                }
                catch
                {
                }

                // An empty or null list returns after the delete, so nothing is written.
                if (Entries == null || Entries.Count <= 0)
                    return;

                RegistryKey key = MainForm2.RegistryRoot.CreateSubKey(UrlFetchForm.DecodeString(3, 1848154004, 6));

                for (int i = 0; i < Entries.Count; i++)
                {
                    RegistryEntry entry = (RegistryEntry)Entries[i];
                    // Child subkeys are named 0, 1, 2… by list position. For example, three
                    // entries become subkeys "0", "1" and "2".
                    RegistryKey subKey = key.CreateSubKey(i.ToString());

                    Shared.SetRegistryValue(subKey, Shared.LookupString(1132629924, null, 6), entry.Name);
                    Shared.SetRegistryValue(subKey, ExceptionMessages.DecodeString(2L, 315537563, 5), entry.Path);
                    Shared.SetRegistryValue(subKey, StringLookup.DecodeString(null, 4, 1524087235, null), entry.Value);
                    Shared.SetRegistryValue(subKey, UrlFetchForm.DecodeString(5, 1848153373, 13), entry.Kind);

                    subKey.Close();
                }

                key.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Concat(ExceptionMessages.DecodeString(2L, 315537554, 5), ex.Message, ConfigPanel.DecodeString(366545417, 11L, 2), ex.StackTrace));
            }
        }

        public class RegistryEntry
        {
            public string Name;
            public string Path;
            public string Value;
            public string Kind;

            public RegistryEntry(string name, string path, string value, string kind)
            {
                Name = name;
                Path = path;
                Value = value;
                Kind = kind;
            }

            static RegistryEntry()
            {
                OptionsPanel.EnsureResolverHooked();
            }
        }
    }
}
