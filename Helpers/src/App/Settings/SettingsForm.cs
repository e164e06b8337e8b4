using System;
using System.Diagnostics;
using System.Reflection;

namespace App.Settings
{
    public partial class SettingsForm
    {
        internal static object[] GetCustomAttributesOf<T0, T1>(T0 member, T1 attributeType, bool inherit, int key1, int key2) where T0 : MemberInfo where T1 : Type
        {
            if ((key1 ^ key2) != 4)
            {
                return null;
            }
            return member.GetCustomAttributes(attributeType, inherit);
        }

        internal static Process StartProcess<T0>(T0 fileName, int key1, int key2) where T0 : class
        {
            if ((key1 ^ key2) != 51)
            {
                return null;
            }
            return Process.Start((string)(object)fileName);
        }
    }
}
