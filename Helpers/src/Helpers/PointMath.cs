namespace Helpers
{
    public partial class PointMath
    {
        internal static string NormalizeText(string text, int key1, int key2)
        {
            if ((key1 ^ key2) != 36)
            {
                return null;
            }
            return text.Trim();
        }

        internal static string PrepareText<T>(T text, int key1, int key2) where T : class
        {
            if ((key1 ^ key2) != 36)
            {
                return null;
            }
            return ((string)(object)text).Trim();
        }
    }
}
