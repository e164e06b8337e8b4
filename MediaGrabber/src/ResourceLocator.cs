namespace MediaGrabber
{
    public partial class ResourceLocator
    {
        internal static bool IsDigitChar(char value, int key1, int key2)
        {
            if ((key1 ^ key2) - 82 == 0)
                return char.IsDigit(value);
            return false;
        }

        internal static short ParseShortValue(string text, char key1, int key2)
        {
            if ((key1 ^ key2) - 53 == 0)
                return short.Parse(text);
            return 0;
        }

        internal static string SubstringFrom<T0>(T0 text, int startIndex, int key1, int key2) where T0 : class
        {
            if ((key1 ^ key2) - 73 == 0)
                return ((string)(object)text).Substring(startIndex);
            return null;
        }
    }
}
