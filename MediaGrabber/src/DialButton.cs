using System.Globalization;
using System.IO;

namespace MediaGrabber
{
    public partial class DialButton
    {
        internal static int ParseInt<T0>(T0 text, NumberStyles styles, int key1, int key2) where T0 : class
        {
            if ((key1 ^ key2) - 125 == 0)
                return int.Parse((string)(object)text, styles);
            return 0;
        }

        internal static bool TextMatches<T0, T1>(T1 first, T0 second, int key1, char key2) where T0 : class where T1 : class
        {
            if ((key1 ^ key2) - 58 == 0)
                return (string)(object)first == (string)(object)second;
            return false;
        }

        internal static string TrimText<T0>(T0 text, int key1, int key2) where T0 : class
        {
            if ((key1 ^ key2) - 121 == 0)
                return ((string)(object)text).Trim();
            return null;
        }

        internal static void WriteByteToStream<T0>(T0 stream, byte value, int key1, char key2) where T0 : Stream
        {
            if ((key1 ^ key2) - 73 == 0)
                stream.WriteByte(value);
        }
    }
}
