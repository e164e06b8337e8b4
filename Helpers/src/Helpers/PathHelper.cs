/*
 * Static helpers that slice URL strings by plain index arithmetic: they drop the scheme by
 * skipping three characters past the first colon, cut the query and fragment, and take the host
 * root, directory, last segment or extension. ToSafeKeyStrict and ToSafeKeyLoose both route into
 * ToSafeKey. Its strict branch flattens a URL into a file-name-safe key through
 * ReplaceInvalidChars and the Separator constant. No state is shared beyond that constant, so the
 * methods can be called in any order. Two WinForms helpers act only when the XOR of their two
 * integer arguments hits a set value.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;


namespace Helpers
{
    #region Classes
    public class PathHelper
    {
        /// <summary>
        /// Resolves a relative redirect Location against the current address (UrlHelper.CombineUrl).
        /// </summary>
        public static string ResolveUrl(string baseUrl, string page, string relative)
        {
            return App.Dialogs.UrlHelper.CombineUrl(baseUrl, page, relative);
        }

        /// <summary>
        /// Replacement the strict key path hands to ReplaceInvalidChars for characters a file name
        /// cannot hold.
        /// </summary>
        public const char Separator = '-';

        public static string GetLastSegment(string url)
        {
            int idx = url.IndexOf(':');
            if (idx != -1)
            {
                url = url.Substring(idx + 3);
            }

            idx = url.LastIndexOf('#');
            if (idx != -1)
            {
                url = url.Substring(0, idx);
            }

            idx = url.LastIndexOf('?');
            if (idx != -1)
            {
                url = url.Substring(0, idx);
            }

            string segment = url.Substring(url.LastIndexOf('/') + 1).Trim();

            if (segment.Length == 0)
                return null;

            return segment;
        }


        /// <summary>
        /// Ancestor must occur in text; otherwise LastIndexOf gives -1 and Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string TakeBefore(string text, char Ancestor)
        {
            return text.Substring(0, text.LastIndexOf(Ancestor));
        }
        /// <summary>
        /// Each of the nine characters Windows forbids in file names becomes Ancestor, so "a:b?c"
        /// with '-' gives "a-b-c".
        /// </summary>
        public static string ReplaceInvalidChars(string text, char Ancestor)
        {
            if (text == null)
                return null;

            char[] chars = text.ToCharArray();

            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                if (c == '\\' || c == '/' || c == ':' || c == '*' || c == '?' || c == '"' || c == '<' || c == '>' || c == '|')
                {
                    chars[i] = Ancestor;
                }
            }
            return new string(chars);
        }
        public static string ToSafeKeyStrict(string url, char Ancestor)
        {
            return ToSafeKey(url, Ancestor, true);
        }


        public static string ToSafeKeyLoose(string url, char Ancestor)
        {
            return ToSafeKey(url, Ancestor, false);
        }

        /// <summary>
        /// Strips the scheme and query but not the fragment, and treats the text after the last
        /// Ancestor as the name. The loose branch returns that name, or null when it matches a
        /// decoded value.
        /// </summary>
        public static string ToSafeKey(string url, char Ancestor, bool IsfileService)
        {
            int idx = url.IndexOf(':');
            if (idx != -1)
            {
                url = url.Substring(idx + 3);
            }

            int query = url.LastIndexOf('?');
            if (query != -1)
            {
                url = url.Substring(0, query);
            }

            string name = url.Substring(url.LastIndexOf(Ancestor) + 1).Trim();

            if (IsfileService)
            {
                if (name == ChangeTracker.DecodeString(2104074324, 0, null, Ancestor))
                {
                    url = url + ImageResources.DecryptString(1, 875231990, Ancestor);
                }
                // The whole remaining URL is used rather than the name, so "h/a/x" becomes "h_a_x"
                // and keys from different paths stay distinct.
                name = url.Replace('/', '_');
                return FieldEmitter.RemoveForbiddenCharacters(ReplaceInvalidChars(name, Separator));
            }

            if (name.Equals(ChangeTracker.DecodeString(2104074323, 7, null, '\u001A')))
            {
                return null;
            }

            return name;
        }


        public static string StripExtension(string text)
        {
            int idx = text.LastIndexOf('.');

            if (idx == -1)
                return text;

            return text.Substring(0, idx);

        }


        /// <summary>
        /// Returns the lower-cased text after the last dot, so "dir/file.JPG?x" with '/' gives
        /// "jpg". With no dot, a dot before the last Ancestor (a dotted folder) or a trailing dot,
        /// it returns the same decoded default as for null.
        /// </summary>
        public static string GetExtension(string path, char Ancestor)
        {
            if (path == null)
                return ChangeTracker.DecodeString(2104074325, 1, null, '\0');

            // The query is cut before the separator and dot positions are found, so a dot inside
            // the query is not taken for the extension.
            int query = path.LastIndexOf('?');
            if (query != -1)
                path = path.Substring(0, query);

            int separator = path.LastIndexOf(Ancestor);
            int dot = path.LastIndexOf('.');

            // When neither character occurs, both indices are -1, so separator >= dot holds.
            if (separator >= dot || path.Length <= dot + 1)
                return ChangeTracker.DecodeString(2104074325, 1, null, '\0');

            return path.Substring(dot + 1).ToLower();
        }


        public static string GetHostRoot(string url)
        {
            url = url.TrimEnd(new char[] { '/' });

            int start = url.IndexOf(':') + 3;
            int idx = url.IndexOf('/', start < url.Length ? start : 0);

            if (idx == -1)
                return url;

            return url.Substring(0, idx);
        }


        /// <summary>
        /// Reduces a URL to its directory, always ending in '/'.
        /// </summary>
        public static string EnsureTrailingSlash(string url)
        {
            int query = url.LastIndexOf('?');
            if (query != -1)
            {
                url = url.Substring(0, query);
                int lastSlash = url.LastIndexOf('/');
                if (lastSlash == url.IndexOf(':') + 2)
                    return url + '/';
                return url.Substring(0, lastSlash + 1);
            }

            if (url[url.Length - 1] == '/')
                return url;

            int dot = url.LastIndexOf('.');
            int slash = url.LastIndexOf('/');
            int colon = url.IndexOf(':');

            if (slash == colon + 2)
                return url + '/';

            if (dot > slash || url[slash + 1] == '#')
                return url.Substring(0, slash + 1);

            return url + '/';
        }

        /// <summary>
        /// "a?b=c:d" gives false because its only colon sits inside the query.
        /// </summary>
        public static bool HasScheme(string url)
        {
            int colon = url.IndexOf(':');
            if (colon == -1)
                return false;

            int query = url.IndexOf('?');
            if (query == -1)
                return true;

            return colon < query;
        }

        internal sealed class ColumnContext
        {
            internal ListView View;
            internal ColumnHeader Header;
        }

        /// <summary>
        /// Returns the client rectangle only when key1 XOR key2 is 120, for example 100 and 28. Any
        /// other pair gives an empty rectangle.
        /// </summary>
        internal static System.Drawing.Rectangle GetClientBounds<T>(T control, int key1, int key2) where T : System.Windows.Forms.Control
        {
            if ((key1 ^ key2) != 120)
            {
                return default(System.Drawing.Rectangle);
            }
            return control.ClientRectangle;
        }

        /// <summary>
        /// A XOR of 98 calls Application.Exit, 99 calls Application.EnableVisualStyles, and any
        /// other value does nothing.
        /// </summary>
        internal static void StartApplication(int key1, int key2)
        {
            switch ((key1 ^ key2) - 98)
            {
                case 0:
                    System.Windows.Forms.Application.Exit();
                    break;
                case 1:
                    System.Windows.Forms.Application.EnableVisualStyles();
                    break;
            }
        }
    }


    #endregion

}
