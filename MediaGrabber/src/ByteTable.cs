namespace MediaGrabber
{
    public partial class ByteTable
    {
        // Scratch table the obfuscated helpers write into (UiHelpers.SetVisibility).
        internal static byte[] Bytes = new byte[512];
    }
}
