using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace MediaGrabber
{
    public partial class DownloadQueue
    {
        internal static void ApplyFlatStyle<T0>(T0 button, FlatStyle style, int key1, int key2) where T0 : ButtonBase
        {
            if ((key1 ^ key2) - 91 == 0)
                button.FlatStyle = style;
        }

        internal static void ApplySize<T0>(T0 control, Size size, int key1, char key2) where T0 : Control
        {
            if ((key1 ^ key2) - 28 == 0)
                control.Size = size;
        }

        internal static int CountItems<T0>(T0 list, char key1, char key2) where T0 : ArrayList
        {
            if ((key1 ^ key2) - 26 == 0)
                return list.Count;
            return 0;
        }

        internal static string Substring2<T0>(T0 text, int start, int length, int key1, char key2) where T0 : class
        {
            if ((key1 ^ key2) - 11 == 0)
                return ((string)(object)text).Substring(start, length);
            return null;
        }

        internal static ArrayList Synchronize<T0>(T0 list, char key1, int key2) where T0 : ArrayList
        {
            if ((key1 ^ key2) - 35 == 0)
                return ArrayList.Synchronized(list);
            return null;
        }

        internal static int ToInt(object value, char key1, int key2)
        {
            if ((key1 ^ key2) - 30 == 0)
                return Convert.ToInt32(value);
            return 0;
        }
    }
}
