namespace App.Settings
{
    public partial class RuleCollection
    {
        internal static bool CompareStrings<T0, T1>(T0 first, T1 second, int key1, int key2) where T0 : class where T1 : class
        {
            if ((key1 ^ key2) != 96)
            {
                return false;
            }
            return (string)(object)first == (string)(object)second;
        }
    }
}
