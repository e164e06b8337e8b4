using System.Collections.Generic;

namespace App.Settings
{
    /// <summary>
    /// A Dictionary guarded by a lock: the cache of DynamicAccessorFactory.
    /// </summary>
    public partial class SyncDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> items = new Dictionary<TKey, TValue>();

        public bool TryRead(TKey key, out TValue value)
        {
            lock (items)
            {
                return items.TryGetValue(key, out value);
            }
        }

        public void AddIfAbsent(TKey key, TValue value)
        {
            lock (items)
            {
                if (!items.ContainsKey(key))
                {
                    items.Add(key, value);
                }
            }
        }
    }
}
