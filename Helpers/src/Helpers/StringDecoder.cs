using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Helpers
{
    static class StringDecoder
    {        
        /// <summary>
        /// Stands for a string the program keeps hidden: a stable token built from the lookup's numeric keys.
        /// </summary>
        public static string LookupString(params object[] keys)
        {
            var token = new StringBuilder("s");
            foreach (var key in keys)
            {
                if (key is IConvertible && !(key is string))
                {
                    token.Append('.').Append(Convert.ToInt64(key));
                }
            }
            return token.ToString();
        }

        public static string DownloadText(string url)
        {
            using (var client = new System.Net.WebClient())
            {
                client.Encoding = System.Text.Encoding.UTF8;
                return client.DownloadString(url);                
            }
        }

        public static IDictionary<string, string> ParseParameters(string query)
        {
            var parameters = new Dictionary<string, string>();
            // If there is no '?' but an '=' is present, the whole string is kept as a bare query;
            // a string with neither has no query part and yields no parameters.
            if (query.Contains("?"))
                query = query.Substring(query.IndexOf("?") + 1);
            else if (!query.Contains("="))
                return parameters;
            foreach (var pair in query.Split(new char[] { '&' }))
            {
                var parts = pair.Split(new char[] { '=' });
                var key = parts[0];
                var value = string.Empty;
                if (parts.Length == 2)
                    value = parts[1];
                else
                    if (parts.Length > 2)
                        value = String.Join("=", parts, 1, parts.Length - 1);
                // The indexer keeps the last value of a repeated name, so "x=1&x=2" gives x=2.
                parameters[key] = value;
            }
            return parameters;
        }

        public static string BuildUrlWithQuery(string url, string name, string value)
        {
            IDictionary<string, string> parameters = ParseParameters(url);
            // The indexer adds the name or replaces its existing value; values are appended
            // without escaping.
            parameters[name] = value;

            var query = new StringBuilder();
            bool first = true;
            foreach (var parameter in parameters)
            {
                if (!first)
                    query.Append("&");
                query.Append(parameter.Key);
                query.Append("=");
                query.Append(parameter.Value);
                first = false;
            }

            UriBuilder builder;
            {
                builder = new UriBuilder(url);
            };
            // UriBuilder adds the leading '?' itself.
            builder.Query = query.ToString();
            return builder.ToString();
        }

        public static string GetString(string text)
        {
            return ListClearer.Transform<string>(text, 181, 'ü');
        }        
    }
}
