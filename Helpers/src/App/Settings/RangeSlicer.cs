namespace App.Settings
{
    public partial class RangeSlicer
    {
        internal static string Trim<T0>(T0 text, int key1, int key2) where T0 : class
        {
            if ((key1 ^ key2) != 91)
            {
                return null;
            }
            return ((string)(object)text).Trim();
        }
    }
}
