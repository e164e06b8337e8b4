using System.Net;

namespace App.Settings
{
    public partial class BrowserCookieImporter
    {
        internal static WebProxy GetSystemProxy(char key1, char key2)
        {
            if ((key1 ^ key2) != 70)
            {
                return null;
            }
#pragma warning disable 618
            return WebProxy.GetDefaultProxy();
#pragma warning restore 618
        }

        internal static byte ParseByteValue<T0>(T0 value, char key1, char key2) where T0 : class
        {
            if ((key1 ^ key2) != 118)
            {
                return 0;
            }
            return byte.Parse((string)(object)value);
        }
    }
}
