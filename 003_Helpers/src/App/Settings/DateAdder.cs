using System.Reflection;

namespace App.Settings
{
    public partial class DateAdder
    {
        internal static bool Ⴈ<T0>(T0 property, char key1, int key2) where T0 : PropertyInfo
        {
            if ((key1 ^ key2) != 112)
            {
                return false;
            }
            return property.CanWrite;
        }
    }
}
