using System.Reflection;

namespace App.Settings
{
    public partial class RegistryFlags
    {
        internal static MethodInfo GetPropertyGetter<T0>(T0 property, int key1, int key2) where T0 : PropertyInfo
        {
            if ((key1 ^ key2) != 115)
            {
                return null;
            }
            return property.GetGetMethod();
        }
    }
}
