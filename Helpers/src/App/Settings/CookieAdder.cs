using System;
using System.Reflection;

namespace App.Settings
{
    public partial class CookieAdder
    {
        internal static ConstructorInfo GetConstructor<T0>(T0 type, Type[] parameterTypes, char key1, int key2) where T0 : Type
        {
            if ((key1 ^ key2) != 113)
            {
                return null;
            }
            return type.GetConstructor(parameterTypes);
        }
    }
}
