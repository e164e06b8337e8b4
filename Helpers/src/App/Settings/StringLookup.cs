namespace App.Settings
{
    public partial class StringLookup
    {
        internal static string Decode(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);
        internal static string DecodeString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);
        internal static string GetString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);
        internal static string LookupString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);
        internal static string LookupString(object key1, object key2, object key3) => Helpers.StringDecoder.LookupString(key1, key2, key3);
    }
}
