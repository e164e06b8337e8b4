namespace Helpers
{
    public partial class ImageResources
    {
        internal static string DecryptString(object key1, object key2, object key3) => Helpers.StringDecoder.LookupString(key1, key2, key3);

        // The side panel's button images; the art is not in the repository, so they are blank.
        internal static System.Drawing.Bitmap InfoIcon()
        {
            return new System.Drawing.Bitmap(16, 16);
        }

        internal static System.Drawing.Bitmap RefreshIcon()
        {
            return new System.Drawing.Bitmap(16, 16);
        }
    }
}
