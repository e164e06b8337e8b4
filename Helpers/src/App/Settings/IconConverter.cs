using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace App.Settings
{
    public partial class IconConverter
    {
        // A node of the JSON read by Source: the element the framework's JSON reader made of it.
        private readonly XElement node;

        public IconConverter(XElement node)
        {
            this.node = node;
        }

        /// <summary>
        /// The member called key, or null when there is none.
        /// </summary>
        public IconConverter GetMember(string key)
        {
            XElement child = node.Elements().FirstOrDefault(e => ((string)e.Attribute("item") ?? e.Name.LocalName) == key);
            return child == null ? null : new IconConverter(child);
        }

        public override string ToString()
        {
            return node.Value;
        }

        internal static string GetMemberName<T0>(T0 member, int key1, int key2) where T0 : MemberInfo
        {
            if ((key1 ^ key2) != 63)
            {
                return null;
            }
            return member.Name;
        }
    }
}
