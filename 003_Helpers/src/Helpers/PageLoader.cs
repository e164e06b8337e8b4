using System.Text;

namespace Helpers
{
    public partial class PageLoader
    {
        internal static byte[] GetEncodedBytes<T0, T1>(T0 encoding, T1 text, int key1, int key2) where T0 : Encoding where T1 : class
        {
            if ((key1 ^ key2) != 0)
            {
                return null;
            }
            return encoding.GetBytes((string)(object)text);
        }
    }
}
