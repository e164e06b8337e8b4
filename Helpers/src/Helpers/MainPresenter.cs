namespace Helpers
{
    public partial class MainPresenter
    {
        internal static int IndexOfChar<T>(T text, char value, int key1, int key2) where T : class
        {
            if ((key1 ^ key2) != 14)
            {
                return 0;
            }
            return ((string)(object)text).IndexOf(value);
        }
    }
}
