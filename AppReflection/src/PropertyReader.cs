/*
 * Reads an indexed sequence from an object by reflection: a count property gives the array length,
 * then properties named "0", "1" and so on are read by late-bound property get, in order.
 */
using System;
using System.Reflection;

namespace App.Reflection
{
    internal sealed class PropertyReader
    {
        internal static object[] ReadPropertyValues(object target, string countPropertyName)
        {
            // A null count converts to 0, giving an empty array.
            var count = Convert.ToInt32(GetPropertyValue(target, countPropertyName));
            var values = new object[count];
            for (var index = 0; index < count; index++)
            {
                values[index] = GetPropertyValue(target, index.ToString());
            }
            return values;
        }

        internal static object GetPropertyValue(object target, string propertyName)
        {
            // Default binder on the runtime type; no binding flags beyond GetProperty are passed.
            return target.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, target, null);
        }
    }
}
