using System.Collections;
using System.IO;

namespace MediaGrabber
{
    public partial class RegistrySettings
    {
        // The process names the watcher looks for (EventWatcherHost.BuildQueryString), kept as one
        // ';'-separated value under the settings key.
        public string Items = "";

        public void LoadValues()
        {
            Items = (string)MainForm.SettingsKey.GetValue("Items", "");
        }

        public void SaveValues()
        {
            MainForm.SettingsKey.SetValue("Items", Items);
        }

        public string[] SplitItems()
        {
            return Items.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        internal static void AddToTable<T0, T1, T2>(T2 table, T0 key, T1 value, int key1, int key2) where T2 : Hashtable
        {
            if ((key1 ^ key2) - 98 == 0)
                table.Add(key, value);
        }

        internal static long GetStreamLength<T0>(T0 stream, int key1, int key2) where T0 : Stream
        {
            if ((key1 ^ key2) - 118 == 0)
                return stream.Length;
            return 0L;
        }

        internal static object GetSyncRoot<T0>(T0 collection, int key1, int key2) where T0 : ICollection
        {
            if ((key1 ^ key2) - 79 == 0)
                return collection.SyncRoot;
            return null;
        }
    }
}
