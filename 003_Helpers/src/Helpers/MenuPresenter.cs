namespace Helpers
{
    public partial class MenuPresenter
    {
        internal static string ResolveString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

        internal static double ComputePower(double x, double y, int key1, int key2)
        {
            if ((key1 ^ key2) != 69)
            {
                return 0d;
            }
            return System.Math.Pow(x, y);
        }

        internal static string ConcatThree<T0, T1, T2>(T0 first, T1 second, T2 third, int key1, int key2) where T0 : class where T1 : class where T2 : class
        {
            if ((key1 ^ key2) != 102)
            {
                return null;
            }
            return string.Concat((string)(object)first, (string)(object)second, (string)(object)third);
        }
    }
}
