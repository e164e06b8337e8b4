using System;
using System.Runtime.InteropServices;

namespace Helpers
{
    public partial class RegistryUtil
    {
        internal static int GetMarshalSize(Type type, int key1, int key2)
        {
            if ((key1 ^ key2) != 38)
            {
                return 0;
            }
            return Marshal.SizeOf(type);
        }

        internal static string GetSpecialFolderPath(Environment.SpecialFolder folder, int key1, int key2)
        {
            if ((key1 ^ key2) != 66)
            {
                return null;
            }
            return Environment.GetFolderPath(folder);
        }

        internal static bool IsNullOrEmptyText<T>(T text, int key1, int key2) where T : class
        {
            if ((key1 ^ key2) != 57)
            {
                return false;
            }
            return string.IsNullOrEmpty((string)(object)text);
        }
    }
}
