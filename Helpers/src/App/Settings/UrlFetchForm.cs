namespace App.Settings
{
    public partial class UrlFetchForm
    {
        internal static string DecodeString(object key1, object key2, object key3) => Helpers.StringDecoder.LookupString(key1, key2, key3);
    }
}
