using System.IO;

namespace MediaGrabber
{
    public partial class Monitor2
    {
        public class ItemHolder
        {
            internal System.Collections.ArrayList items;
        }

        internal static byte[] ToBytes<T0>(T0 stream, int key1, int key2) where T0 : MemoryStream
        {
            if ((key1 ^ key2) - 79 == 0)
                return stream.ToArray();
            return null;
        }
    }
}
