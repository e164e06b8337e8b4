using System;
using System.Drawing;

namespace Helpers
{
    public partial class ResourceTypeD
    {
        public partial class IconHelper
        {
            internal IntPtr Ⴈ;
            internal string Ⴓ;

            internal static Bitmap ToBitmap<T>(T icon, int key1, int key2) where T : class
            {
                if ((key1 ^ key2) != 40)
                {
                    return null;
                }
                return ((Icon)(object)icon).ToBitmap();
            }
        }
    }
}
