namespace App.Settings
{
    public partial class ContainsHelper
    {
        internal static bool StartsWith<T0, T1>(T0 text, T1 prefix, int key1, int key2) where T0 : class where T1 : class
        {
            if ((key1 ^ key2) != 65)
            {
                return false;
            }
            return ((string)(object)text).StartsWith((string)(object)prefix);
        }
    }
}
