namespace App.Settings
{
    public partial class ExceptionMessages
    {
        internal static string Decode(object key1, object key2, object key3) => Helpers.StringDecoder.LookupString(key1, key2, key3);
        internal static string DecodeString(object key1, object key2, object key3) => Helpers.StringDecoder.LookupString(key1, key2, key3);
        internal static string GetString(object key1, object key2, object key3) => Helpers.StringDecoder.LookupString(key1, key2, key3);
        internal static string LookupString(object key1, object key2, object key3) => Helpers.StringDecoder.LookupString(key1, key2, key3);

        internal static string Substring<T0>(T0 text, int startIndex, int key1, int key2) where T0 : class
        {
            if ((key1 ^ key2) != 79)
            {
                return null;
            }
            return ((string)(object)text).Substring(startIndex);
        }
    }
}
