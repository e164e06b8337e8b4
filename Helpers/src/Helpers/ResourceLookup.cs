namespace Helpers
{
    public partial class ResourceLookup
    {
        // Used only as a typeof key of hidden-string lookups.
        public class Entry
        {
        }

        internal static string LookupString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);
    }
}
