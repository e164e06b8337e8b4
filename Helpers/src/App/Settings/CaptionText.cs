using System;
using System.IO;

namespace App.Settings
{
    public partial class CaptionText
    {
        internal static void CloseStream<T0>(T0 stream, char key1, char key2) where T0 : Stream
        {
            if ((key1 ^ key2) != 68)
            {
                return;
            }
            stream.Close();
        }

        internal static string DecodeString(int key1, int key2)
        {
            if ((key1 ^ key2) != 117)
            {
                return null;
            }
            return Helpers.StringDecoder.LookupString(key1, key2);
        }

        internal static DateTime GetDate(int key1, int key2)
        {
            if ((key1 ^ key2) != 31)
            {
                return default(DateTime);
            }
            return DateTime.Now;
        }
    }
}
