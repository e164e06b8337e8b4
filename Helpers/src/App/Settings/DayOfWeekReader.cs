using System;
using System.Reflection;

namespace App.Settings
{
    public partial class DayOfWeekReader
    {
        internal static Type GetFieldType<T0>(T0 field, char key1, int key2) where T0 : FieldInfo
        {
            if ((key1 ^ key2) != 10)
            {
                return null;
            }
            return field.FieldType;
        }
    }
}
