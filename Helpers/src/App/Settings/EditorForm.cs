using System;
using System.Reflection;

namespace App.Settings
{
    public partial class EditorForm
    {
        internal static string GetUriFragment<T0>(T0 uri, int key1, int key2) where T0 : Uri
        {
            if ((key1 ^ key2) != 66)
            {
                return null;
            }
            return uri.Fragment;
        }

        internal static MethodInfo GetPropertySetter<T0>(T0 property, int key1, int key2) where T0 : PropertyInfo
        {
            if ((key1 ^ key2) != 12)
            {
                return null;
            }
            return property.GetSetMethod();
        }
    }
}
