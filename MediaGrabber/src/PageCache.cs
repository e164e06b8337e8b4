using System.Collections;
using System.ComponentModel;

namespace MediaGrabber
{
    public partial class PageCache
    {
        // The addresses of the pages already read (MainForm.Catalog), so a page is read once.
        private Hashtable pages = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// Returns false when the page was already in the cache.
        /// </summary>
        public bool Add(string page)
        {
            lock (pages.SyncRoot)
            {
                if (pages.ContainsKey(page))
                    return false;
                pages.Add(page, null);
                return true;
            }
        }

        public void Clear()
        {
            pages.Clear();
        }

        internal static void DisposeContainer<T0>(T0 container, int key1, char key2) where T0 : Container
        {
            if ((key1 ^ key2) - 25 == 0)
                container.Dispose();
        }

        internal static IEnumerator GetEnumeratorOf<T0>(T0 list, int key1, int key2) where T0 : ArrayList
        {
            if ((key1 ^ key2) - 4 == 0)
                return list.GetEnumerator();
            return null;
        }

        internal static bool HasKey<T0, T1>(T0 table, T1 key, char key1, char key2) where T0 : Hashtable
        {
            if ((key1 ^ key2) - 49 == 0)
                return table.ContainsKey(key);
            return false;
        }
    }
}
