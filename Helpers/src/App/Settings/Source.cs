using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace App.Settings
{
    /// <summary>
    /// The JSON configuration blob of a media page, read with the framework's JSON reader.
    /// </summary>
    public partial class Source
    {
        private IconConverter root;

        public static Source Parse(string json)
        {
            XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(json), XmlDictionaryReaderQuotas.Max);
            return new Source { root = new IconConverter(XElement.Load(reader)) };
        }

        public IconConverter GetMember(string key)
        {
            return root.GetMember(key);
        }
    }
}
