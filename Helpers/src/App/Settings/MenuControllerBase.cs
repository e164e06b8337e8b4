using System;
using System.Reflection;

namespace App.Settings
{
    public partial class MenuControllerBase
    {
        internal static Type GetPropertyType<T0>(T0 property, int key1, int key2) where T0 : PropertyInfo
        {
            if ((key1 ^ key2) != 88)
            {
                return null;
            }
            return property.PropertyType;
        }

        internal static bool IsSimpleType<T0>(T0 type, int key1, int key2) where T0 : Type
        {
            if ((key1 ^ key2) != 29)
            {
                return false;
            }
            return type.IsClass;
        }

        internal static int ParseValue(string text, int key1, int key2)
        {
            if ((key1 ^ key2) != 77)
            {
                return 0;
            }
            return int.Parse(text);
        }
    }
}
