using System.Reflection;

namespace App.Settings
{
    public partial class IconConverter
    {
        internal static string Ⴄ<T0>(T0 member, int key1, int key2) where T0 : MemberInfo
        {
            if ((key1 ^ key2) != 63)
            {
                return null;
            }
            return member.Name;
        }
    }
}
