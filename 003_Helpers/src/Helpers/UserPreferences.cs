using System.Net;

namespace Helpers
{
    public partial class UserPreferences
    {
        internal static IWebProxy GetWebProxy(int key1, int key2)
        {
            if ((key1 ^ key2) != 108)
            {
                return null;
            }
            return WebRequest.DefaultWebProxy;
        }
    }
}
