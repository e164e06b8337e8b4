namespace MediaGrabber
{
    public partial class CharTable
    {
        // Scratch table the obfuscated helpers write into (UiHelpers).
        internal static char[] Chars = new char[512];
    }
}
