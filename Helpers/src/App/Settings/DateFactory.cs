using System.IO;

namespace App.Settings
{
    public partial class DateFactory
    {
        public enum DateKind
        {
        }

        internal static void CloseStream<T0>(T0 stream, char key1, char key2) where T0 : Stream
        {
            if ((key1 ^ key2) != 68)
            {
                return;
            }
            stream.Close();
        }
    }
}
