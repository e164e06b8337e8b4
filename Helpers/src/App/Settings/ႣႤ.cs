using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class ႣႤ
    {
        /// <summary>
        /// Downloads the page at address as UTF-8 text.
        /// </summary>
        internal static object DownloadString(string address)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return client.DownloadString(address);
            }
        }

        internal static string UrlDecode(string text)
        {
            return HttpUtility.UrlDecode(text);
        }

        /// <summary>
        /// The name=value pairs of the query part of text (all of text when it has no '?'),
        /// with the values URL-decoded; a pair without '=' gets an empty value.
        /// </summary>
        internal static IDictionary<string, string> ParseQueryString(string text)
        {
            if (text.Contains("?"))
            {
                text = text.Substring(text.IndexOf('?') + 1);
            }
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            foreach (string pair in text.Split('&'))
            {
                string[] parts = pair.Split('=');
                pairs[parts[0]] = parts.Length == 2 ? UrlDecode(parts[1]) : string.Empty;
            }
            return pairs;
        }

        internal static Color GetActiveBorderColor(int key1, int key2)
        {
            if ((key1 ^ key2) != 111)
            {
                return default(Color);
            }
            return SystemColors.ActiveBorder;
        }

        internal static void SetTabStop<T0>(T0 control, bool tabStop, int key1, int key2) where T0 : Control
        {
            if ((key1 ^ key2) != 127)
            {
                return;
            }
            control.TabStop = tabStop;
        }
    }
}
