/*
 * Wraps a value that may be a string-keyed dictionary and lets callers step into it one key at a
 * time, turning only non-dictionary values into text. The file also holds thin generic helpers
 * that pass their arguments straight to .NET calls for number parsing, regex matching, ArrayList
 * appends, resource lookup, stream buffers, IL emission, proxies and cookie headers. Generic
 * arguments typed only as class are cast through object to string before the call.
 */
namespace Helpers
{
    internal sealed class ValueNode
    {
        private RegistrySettings2.ValueHolder de;

        internal ValueNode(object value) { de.Value = value; }

        public ValueNode this[string key]
        {
            get
            {
                // A null value, a value that is not a Dictionary<string, object>, or an absent key
                // all give null instead of throwing KeyNotFoundException; a found key gives a new
                // node around that child.
                if (de.Value == null)
                {
                    return null;
                }

                System.Collections.Generic.Dictionary<string, object> dictionary = de.Value as System.Collections.Generic.Dictionary<string, object>;
                if (dictionary == null || !dictionary.ContainsKey(key))
                {
                    return null;
                }

                return new ValueNode(dictionary[key]);
            }
        }

        public override string ToString()
        {
            // Dictionary nodes yield null, so only leaf values produce text.
            if (de.Value == null || de.Value is System.Collections.Generic.Dictionary<string, object>)
            {
                return null;
            }

            return TextEventArgs.ToStringValue<object>(de.Value, 536, 'ȥ');
        }

        static ValueNode()
        {
            // A static constructor runs once, before the first use of this type.
            Record.Initialize();
        }

        internal static long ParseLong<T0>(T0 text, int key1, char key2) where T0 : class
        {
            // A non-string argument throws InvalidCastException; "9223372036854775808" overflows
            // long and throws OverflowException.
            return long.Parse((string)(object)text);
        }

        internal static System.Text.RegularExpressions.Match RegexMatch<T0, T1>(T1 input, T0 pattern, System.Text.RegularExpressions.RegexOptions options, int key1, short key2) where T0 : class where T1 : class
        {
            return System.Text.RegularExpressions.Regex.Match((string)(object)input, (string)(object)pattern, options);
        }

        internal static void AppendRange<T0, T1>(T0 list, T1 items, short key1, short key2) where T0 : System.Collections.ArrayList where T1 : System.Collections.ICollection
        {
            list.AddRange(items);
        }

        internal static object GetResourceObject<T0, T1>(T0 resources, T1 name, int key1, int key2) where T0 : System.Resources.ResourceManager where T1 : class
        {
            return resources.GetObject((string)(object)name);
        }

        internal static byte[] ToByteArray<T0>(T0 stream, short key1, char key2) where T0 : System.IO.MemoryStream
        {
            // GetBuffer returns the whole backing array, which can be longer than the stream's
            // Length.
            return stream.GetBuffer();
        }

        internal static void EmitConstructorCall<T0, T1>(T0 generator, System.Reflection.Emit.OpCode opCode, T1 constructor, char key1, short key2) where T0 : System.Reflection.Emit.ILGenerator where T1 : System.Reflection.ConstructorInfo
        {
            generator.Emit(opCode, constructor);
        }

        internal static System.Net.WebProxy GetDefaultWebProxy(int key1, char key2)
        {
#pragma warning disable 618
            return System.Net.WebProxy.GetDefaultProxy();
#pragma warning restore 618
        }

        internal static string CookieHeaderFor<T0, T1>(T0 cookies, T1 uri, char key1, int key2) where T0 : System.Net.CookieContainer where T1 : System.Uri
        {
            return cookies.GetCookieHeader(uri);
        }
    }
}
