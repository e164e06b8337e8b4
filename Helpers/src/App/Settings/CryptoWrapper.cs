using System;

namespace App.Settings
{
    public partial class CryptoWrapper
    {
        internal static bool IsValueType<T0>(T0 type, int key1, char key2) where T0 : Type
        {
            if ((key1 ^ key2) != 24)
            {
                return false;
            }
            return type.IsValueType;
        }
    }
}
