namespace Helpers
{
    public partial class ListClearer
    {
        internal static string ReplaceChar<T>(T text, char oldChar, char newChar, int key1, int key2) where T : class
        {
            if ((key1 ^ key2) != 90)
            {
                return null;
            }
            return ((string)(object)text).Replace(oldChar, newChar);
        }

        internal static string Transform<T>(T text, int key1, char key2) where T : class
        {
            if ((key1 ^ key2) != 73)
            {
                return null;
            }
            return ((string)(object)text).Trim();
        }
    }
}
