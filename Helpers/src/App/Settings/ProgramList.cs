/*
 * Keeps an ordered list of program categories, each an AppSettings with a Level, a DataFolder, a
 * DefaultName, a display Mode and an array of tag strings. Open reads the list from subkeys of a
 * key under MainForm.RunKeyUser, or builds five default categories when that key has none. On the
 * first run it also copies each category's Level into the Rank of matching store items, then sets
 * a flag value. Save deletes and recreates the key before asking each entry to save itself. The
 * static helpers match a name against a category's tags or against fixed name lists.
 */
namespace App.Settings {
    using System;
    using System.Collections;
    using Microsoft.Win32;

    public class ProgramList {
        /// <summary>
        /// Passes its four arguments unchanged to Helpers.StringDecoder.LookupString and returns
        /// that result.
        /// </summary>
        internal static string DecodeString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

        /// <summary>
        /// Kept sorted by ascending Level by AddEntry; the Entries property returns this same list
        /// object.
        /// </summary>
        protected ArrayList entries;

        public ArrayList Entries =>
            this.entries;

        public ProgramList() {
            this.entries = new ArrayList();
        }

        /// <summary>
        /// Inserts before the first entry whose Level is greater, so an entry with an equal Level
        /// goes after the existing ones. With Levels 0, 2, 5, a new Level 3 is inserted at index 2.
        /// </summary>
        public void AddEntry(AppSettings settings) {
            // The lock is taken on the list itself, so concurrent AddEntry calls cannot interleave
            // the scan and the insert.
            lock (this.entries) {
                for (int i = 0; i < this.Entries.Count; i++) {
                    if (settings.Level < ((AppSettings) this.Entries[i]).Level) {
                        this.Entries.Insert(i, settings);
                        return;
                    }
                }
                // Runs only when no greater Level was found. A Level of 0xff can never be exceeded
                // by a byte, so such an entry always reaches this point and takes its index as its
                // Level: with three entries it becomes 3.
                if (settings.Level == 0xff) {
                    settings.Level = (byte) this.Entries.Count;
                }
                this.Entries.Add(settings);
            }
        }

        public static ProgramList Open(MainForm form) {
            ProgramList list = null;
            // CreateSubKey opens the key or creates it when absent, so the GetSubKeyNames call
            // below sees an empty key instead of a null.
            RegistryKey key = MainForm.RunKeyUser.CreateSubKey(StringTable.DecodeString(typeof(ExceptionFormatter), 2, 606650435, 3));
            string[] names = key.GetSubKeyNames();
            if (names.Length > 0) {
                list = new ProgramList();
                foreach (string name in names) {
                    AppSettings settings = new AppSettings();
                    RegistryKey subKey = key.OpenSubKey(name);
                    // Each subkey's name and open key are passed to LoadSettings, and the subkey
                    // is closed before the settings are added to the sorted list.
                    settings.LoadSettings(name, subKey);
                    subKey.Close();
                    list.AddEntry(settings);
                }
            } else {
                // The default list is only built in memory here; nothing is written to the
                // registry until Save is called.
                list = CreateDefaultList();
            }
            // The value checked here acts as a one-time flag. Ranks are copied only while it is
            // absent, and it is set to 1 afterwards, so later calls leave item ranks alone.
            if (MainForm.RunKeyUser.GetValue(StringLookup.DecodeString(null, 8, 1524084929, null)) == null) {
                ArrayList items = form.GetSettingsStore().GetAllItems();
                if (items != null) {
                    foreach (DownloadItem item in items) {
                        // Entries are scanned in ascending Level order, so an item whose name
                        // matches the tags of several categories gets the lowest matching Level.
                        foreach (AppSettings settings in list.entries) {
                            if (MatchesKey(item.Name, settings)) {
                                item.Rank = settings.Level;
                                break;
                            }
                        }
                    }
                }
                MainForm.RunKeyUser.SetValue(StringLookup.DecodeString(null, 8, 1524084929, null), 1);
            }
            key.Close();
            return list;
        }

        public void Save() {
            // Deleting the whole tree first removes categories that are no longer in the list. The
            // empty catch also covers the case where the key does not exist yet.
            try {
                MainForm.RunKeyUser.DeleteSubKeyTree(StringTable.DecodeString(typeof(ExceptionFormatter), 2, 606650435, 3));
            } catch {
            }
            // The key is recreated empty before the entries are saved; SaveSettings takes no key
            // argument.
            RegistryKey key = MainForm.RunKeyUser.CreateSubKey(StringTable.DecodeString(typeof(ExceptionFormatter), 2, 606650435, 3));
            foreach (AppSettings settings in this.Entries) {
                settings.SaveSettings();
            }
            key.Close();
        }

        public static string ToForwardSlashes(string path) {
            // Returns whatever UriPathHelper.GetLowerSuffix gives for the path with '/' as the
            // separator.
            return UriPathHelper.GetLowerSuffix(path, '/');
        }

        public static string ToBackslashes(string path) {
            // Returns whatever UriPathHelper.SubstringBefore gives for the path with '\\' as the
            // separator.
            return UriPathHelper.SubstringBefore(path, '\\');
        }

        /// <summary>
        /// Only the tags are trimmed and lowercased before the comparison. The key is used exactly
        /// as ToForwardSlashes returns it, so a match depends on that helper's output form.
        /// </summary>
        public static bool MatchesKey(string key, AppSettings settings) {
            string name = ToForwardSlashes(key);
            string[] tags = settings.Tags;
            for (int i = 0; i < tags.Length; i++) {
                if (tags[i].Trim().ToLower() == name) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The path is compared as given against trimmed, lowercased list entries, so a path with
        /// capitals or surrounding spaces never matches. The comparison is exact equality, not a
        /// prefix test.
        /// </summary>
        public static bool ContainsPath(string path, string[] list) {
            for (int i = 0; i < list.Length; i++) {
                if (list[i].Trim().ToLower() == path) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// GetSearchPaths builds the same list that CreateServiceItem uses as its tags.
        /// </summary>
        public static bool IsIgnoredPath(string path) {
            return ContainsPath(UriPathHelper.GetLowerSuffix(path, '\\'), GetSearchPaths());
        }

        /// <summary>
        /// Tests the name against the Update category's list first, then against the Tool
        /// category's list; a hit in either returns true.
        /// </summary>
        public static bool IsSystemEntry(string path) {
            string name = UriPathHelper.GetLowerSuffix(path, '\\');
            if (ContainsPath(name, GetUninstallKeyNames())) {
                return true;
            }
            return ContainsPath(name, GetExcludedNames());
        }

        /// <summary>
        /// Returns the first entry in Level order whose tags match, or null when none do.
        /// </summary>
        public static AppSettings FindEntry(string key, ProgramList list) {
            foreach (AppSettings settings in list.Entries) {
                if (MatchesKey(key, settings)) {
                    return settings;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the five categories in a fixed order. Each Level comes from the AppSettings its
        /// factory builds, and a Level of 0xff becomes the entry's position in the list.
        /// </summary>
        public static ProgramList CreateDefaultList() {
            string path = UserSettings.DefaultPath;
            ProgramList list = new ProgramList();
            list.AddEntry(CreateAppItem(path));
            list.AddEntry(CreateComponentItem(path));
            list.AddEntry(CreateToolItem(path));
            list.AddEntry(CreateServiceItem(path));
            list.AddEntry(CreateUpdateItem(path));
            return list;
        }

        /// <summary>
        /// Builds the Application category. Its fourteen tags are set inline rather than taken from
        /// a shared list.
        /// </summary>
        public static AppSettings CreateAppItem(string path) {
            AppSettings settings = new AppSettings();
            settings.DataFolder = RegistryBackup.LookupString(2036987061, 'A', 2, typeof(KeyHolderA));
            string[] tags = new string[14];
            tags[0] = SettingsControl.DecryptString(7, 645183243, 'À');
            tags[1] = Shared.LookupString(1132627856, null, 5);
            tags[2] = ExceptionMessages.DecodeString(0L, 315535509, 4);
            tags[3] = StringLookup.DecodeString(null, 2, 1524084935, null);
            tags[4] = UrlFetchForm.DecodeString(5, 1848155549, 4);
            tags[5] = TimedWebClient.DecodeString(15, 183006410, 7);
            tags[6] = Shared.LookupString(1132627856, null, 3);
            tags[7] = ExceptionMessages.DecodeString(4L, 315535508, 3);
            tags[8] = StringLookup.DecodeString(null, 4, 1524084952, null);
            tags[9] = ToolBarController.DecodeString(5, 1264504060, typeof(ItemBrowser.ItemSorter.SortKey));
            tags[10] = UrlFetchForm.DecodeString(2, 1848155551, 7);
            tags[11] = TimedWebClient.DecodeString(10, 183006089, 3);
            tags[12] = SettingsControl.DecryptString(1, 645183255, '<');
            tags[13] = RegistryBackup.LookupString(2036987042, '²', 2, typeof(StringLookup));
            settings.Tags = tags;
            // DefaultName is the given path, a fixed string and the DataFolder joined in that
            // order; the other factories build it the same way.
            settings.DefaultName = path + TimedWebClient.DecodeString(3, 183009248, 6) + settings.DataFolder;
            settings.Mode = FileTreePanel.DisplayMode.Application;
            return settings;
        }

        /// <summary>
        /// Builds the Component category. The second tag is the only lookup in these factories that
        /// receives the path argument.
        /// </summary>
        public static AppSettings CreateComponentItem(string path) {
            AppSettings settings = new AppSettings();
            settings.DataFolder = SettingsControl.DecryptString(7, 645183263, 'ð');
            string[] tags = new string[6];
            tags[0] = SettingsControl.DecryptString(7, 645183203, '\u0088');
            tags[1] = Shared.LookupString(1132627869, path, 4);
            tags[2] = Shared.LookupString(1132629304, null, 4);
            tags[3] = StringLookup.DecodeString(null, 7, 1524084945, null);
            tags[4] = UrlFetchForm.DecodeString(7, 1848155536, 13);
            tags[5] = SettingsControl.DecryptString(0, 645183214, 'Ô');
            settings.Tags = tags;
            settings.DefaultName = path + TimedWebClient.DecodeString(9, 183009251, 5) + settings.DataFolder;
            settings.Mode = FileTreePanel.DisplayMode.Component;
            return settings;
        }

        /// <summary>
        /// Returns a new array on each call, so changing one category's Tags does not affect
        /// IsSystemEntry or the Tool category.
        /// </summary>
        public static string[] GetExcludedNames() {
            string[] names = new string[10];
            names[0] = StringLookup.DecodeString(null, 0, 1524084944, null);
            names[1] = UrlFetchForm.DecodeString(4, 1848155565, 13);
            names[2] = SettingsControl.DecryptString(8, 645183224, 'B');
            names[3] = UrlFetchForm.DecodeString(7, 1848153082, 9);
            names[4] = ExceptionMessages.DecodeString(0L, 315535593, 4);
            names[5] = StringLookup.DecodeString(null, 7, 1524084909, null);
            names[6] = UrlFetchForm.DecodeString(4, 1848155559, 7);
            names[7] = SettingsControl.DecryptString(5, 645183231, '[');
            names[8] = Shared.LookupString(1132627844, null, 3);
            names[9] = StringTable.DecodeString(typeof(KeyHolderB), 7, 606650461, 16);
            return names;
        }

        public static AppSettings CreateToolItem(string path) {
            AppSettings settings = new AppSettings();
            settings.DataFolder = UrlFetchForm.DecodeString(4, 1848155553, 6);
            // The Tool category's tags are the same names that IsSystemEntry checks.
            settings.Tags = GetExcludedNames();
            settings.DefaultName = path + TimedWebClient.DecodeString(20, 183009249, 7) + settings.DataFolder;
            settings.Mode = FileTreePanel.DisplayMode.Tool;
            return settings;
        }

        public static string[] GetSearchPaths() {
            string[] paths = new string[2];
            paths[0] = ConfigPanel.DecodeString(366542975, 7L, 8);
            paths[1] = ToolBarController.DecodeString(1, 1264504062, typeof(RegistryBackup));
            return paths;
        }

        public static AppSettings CreateServiceItem(string path) {
            AppSettings settings = new AppSettings();
            settings.DataFolder = StringLookup.DecodeString(null, 5, 1524084896, null);
            // The Service category's tags are the same two entries that IsIgnoredPath checks.
            settings.Tags = GetSearchPaths();
            settings.DefaultName = path + TimedWebClient.DecodeString(23, 183009249, 7) + settings.DataFolder;
            settings.Mode = FileTreePanel.DisplayMode.Service;
            return settings;
        }

        public static string[] GetUninstallKeyNames() {
            string[] names = new string[27];
            names[0] = Shared.LookupString(1132627854, null, 3);
            names[1] = ExceptionMessages.DecodeString(9L, 315535584, 3);
            names[2] = StringLookup.DecodeString(null, 6, 1524084926, null);
            names[3] = UrlFetchForm.DecodeString(7, 1848155578, 3);
            names[4] = SettingsControl.DecryptString(7, 645183227, 'Ö');
            names[5] = Shared.LookupString(1132627851, null, 0);
            names[6] = ExceptionMessages.DecodeString(5L, 315535613, 4);
            names[7] = StringLookup.DecodeString(null, 2, 1524084912, null);
            names[8] = UrlFetchForm.DecodeString(3, 1848155575, 12);
            names[9] = TimedWebClient.DecodeString(29, 183006086, 6);
            names[10] = SettingsControl.DecryptString(7, 645183169, 'à');
            names[11] = RegistryBackup.LookupString(2036987054, 'u', 4, typeof(KeyHolderD));
            names[12] = Shared.LookupString(1132627960, null, 8);
            names[13] = StringTable.DecodeString(typeof(Source), 4, 606650449, 5);
            names[14] = ExceptionMessages.DecodeString(5L, 315535612, 3);
            names[15] = ConfigPanel.DecodeString(366542964, 6L, 5);
            names[16] = StringLookup.DecodeString(null, 7, 1524084872, null);
            names[17] = ToolBarController.DecodeString(4, 1264504033, typeof(CryptoWrapper));
            names[18] = SettingsControl.DecryptString(6, 645185127, 'Ñ');
            names[19] = TimedWebClient.DecodeString(13, 183006143, 6);
            names[20] = SettingsControl.DecryptString(8, 645183175, '½');
            names[21] = RegistryBackup.LookupString(2036987048, '\u001F', 7, typeof(LinkExtractor));
            names[22] = Shared.LookupString(1132627958, null, 8);
            names[23] = StringTable.DecodeString(typeof(ControlAccessor), 8, 606650535, 7);
            names[24] = ExceptionMessages.DecodeString(7L, 315535604, 1);
            names[25] = ConfigPanel.DecodeString(366542988, 2L, 7);
            names[26] = StringLookup.DecodeString(null, 4, 1524084877, null);
            return names;
        }

        public static AppSettings CreateUpdateItem(string path) {
            AppSettings settings = new AppSettings();
            settings.DataFolder = ExceptionMessages.DecodeString(14L, 315535560, 3);
            // The Update category's tags are the same 27 names that IsSystemEntry checks first.
            settings.Tags = GetUninstallKeyNames();
            settings.DefaultName = path + TimedWebClient.DecodeString(10, 183009255, 1) + settings.DataFolder;
            settings.Mode = FileTreePanel.DisplayMode.Update;
            return settings;
        }
    }
}
