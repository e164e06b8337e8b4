namespace Helpers
{
    public partial class ImageResources
    {
        internal static string DecryptString(object key1, object key2, object key3) => Helpers.StringDecoder.LookupString(key1, key2, key3);
    }
}
