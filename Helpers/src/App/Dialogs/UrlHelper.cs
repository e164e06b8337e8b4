namespace App.Dialogs {
    using System;

    public class UrlHelper {
        public const char Separator = '-';

        public static string GetFileName(string url)
        {
            var colonIndex = url.IndexOf(':');
            if (colonIndex != -1)
            {
                url = url.Substring(colonIndex + 3);
            }

            // The fragment is cut before the query, so a '?' inside the fragment cannot cut the
            // path short.
            var hashIndex = url.LastIndexOf('#');
            if (hashIndex != -1)
            {
                url = url.Substring(0, hashIndex);
            }

            var queryIndex = url.LastIndexOf('?');
            if (queryIndex != -1)
            {
                url = url.Substring(0, queryIndex);
            }

            var fileName = url.Substring(url.LastIndexOf('/') + 1).Trim();
            return fileName.Length == 0 ? null : fileName;
        }

        public static string SubstringBeforeChar(string text, char separator)
        {
            // If the separator is absent, LastIndexOf gives -1 and Substring throws
            // ArgumentOutOfRangeException.
            return text.Substring(0, text.LastIndexOf(separator));
        }

        /// <summary>
        /// Returns null for null input; each listed character is swapped one-for-one, so the length
        /// never changes.
        /// </summary>
        public static string ReplaceInvalidChars(string text, char replacement)
        {
            if (text == null)
            {
                return null;
            }

            var array = text.ToCharArray();
            for (var i = 0; i < array.Length; i++)
            {
                var c = array[i];
                switch (c)
                {
                    case '\\':
                    case '/':
                    case ':':
                    case '*':
                    case '?':
                    case '"':
                    case '<':
                    case '>':
                    case '|':
                        array[i] = replacement;
                        break;
                }
            }

            return new string(array);
        }

        /// <summary>
        /// The two wrappers differ only in the useLastSegment flag passed on.
        /// </summary>
        public static string NormalizePathKeepQuery(string url, char separator)
        {
            return NormalizePath(url, separator, true);
        }

        public static string NormalizePathStripQuery(string url, char separator)
        {
            return NormalizePath(url, separator, false);
        }

        public static string NormalizePath(string url, char separator, bool useLastSegment)
        {
            var colonIndex = url.IndexOf(':');
            if (colonIndex != -1)
            {
                url = url.Substring(colonIndex + 3);
            }

            var queryIndex = url.LastIndexOf('?');
            if (queryIndex != -1)
            {
                url = url.Substring(0, queryIndex);
            }

            // Splits on the separator argument, not necessarily '/'; the fragment is left in place
            // here.
            var text = url.Substring(url.LastIndexOf(separator) + 1).Trim();
            if (useLastSegment)
            {
                // With the flag set, the trimmed last segment is returned at once unless it
                // contains a decoded marker string; it becomes null if it equals a second decoded
                // string.
                if (!text.Contains(CookieFetcherForm.DecodeString(7, 1848154106, 5)))
                {
                    return text.Equals(CookieFetcherForm.DecodeString(3, 1848154110, 6)) ? null : text;
                }

                url += HeaderFactory.DecodeString(2036989500, '3', 4, typeof(TypeMarker));
            }

            text = url.Replace('/', '_');
            return StringCodec.Decode(ReplaceInvalidChars(text, '-'));
        }

        public static string RemoveExtension(string fileName)
        {
            var dotIndex = fileName.LastIndexOf('.');
            if (dotIndex != -1)
            {
                return fileName.Substring(0, dotIndex);
            }

            return fileName;
        }

        /// <summary>
        /// Example with '/': "/img/Logo.PNG?v=2" gives "png". A dot before the last separator or a
        /// trailing dot falls through to the decoded default, as does null.
        /// </summary>
        public static string GetPathSegment(string url, char separator)
        {
            if (url == null)
            {
                return CookieFetcherForm.DecodeString(2, 1848154111, 5);
            }

            var queryIndex = url.LastIndexOf('?');
            if (queryIndex != -1)
            {
                url = url.Substring(0, queryIndex);
            }

            var separatorIndex = url.LastIndexOf(separator);
            var dotIndex = url.LastIndexOf('.');

            if (separatorIndex < dotIndex && url.Length > dotIndex + 1)
            {
                return url.Substring(dotIndex + 1).ToLower();
            }

            return CookieFetcherForm.DecodeString(2, 1848154111, 5);
        }

        public static string GetOrigin(string url)
        {
            url = url.TrimEnd('/');
            var start = url.IndexOf(':') + 3;
            // The bounds check keeps IndexOf from throwing when the string ends right after its
            // colon.
            var slashIndex = url.IndexOf('/', start < url.Length ? start : 0);
            if (slashIndex != -1)
            {
                return url.Substring(0, slashIndex);
            }

            return url;
        }

        public static bool IsAbsoluteUrl(string url)
        {
            var colonIndex = url.IndexOf(':');
            if (colonIndex == -1)
            {
                return false;
            }

            var queryIndex = url.IndexOf('?');
            if (queryIndex == -1)
            {
                return true;
            }

            if (colonIndex < queryIndex)
            {
                return true;
            }

            return false;
        }

        public static string GetDirectory(string url)
        {
            var queryIndex = url.LastIndexOf('?');
            if (queryIndex != -1)
            {
                url = url.Substring(0, queryIndex);
                return url.Substring(0, url.LastIndexOf('/') + 1);
            }

            // An empty string throws here.
            if (url[url.Length - 1] == '/')
            {
                return url;
            }

            var dotIndex = url.LastIndexOf('.');
            var slashIndex = url.LastIndexOf('/');
            if (slashIndex == url.IndexOf(':') + 2)
            {
                return url + '/';
            }

            if (dotIndex > slashIndex || url[slashIndex + 1] == '#')
            {
                return url.Substring(0, slashIndex + 1);
            }

            return url + '/';
        }

        public static string CombineUrl(string baseUrl, string page, string relative)
        {
            if (relative.StartsWith(ResourceDownloader.DecodeString(15, 183007797, 7)))
            {
                return ToolBarController.DecodeString(1, 1264502699, typeof(NestedTypeHost.Inner)) + relative;
            }

            var levels = 0;
            // Index of the second slash of "://", used below as the floor for climbing.
            var hostStart = baseUrl.IndexOf(':') + 2;
            baseUrl = baseUrl.TrimEnd('/');
            if (relative.StartsWith(ToolBarController.DecodeString(2, 1264502672, typeof(MetadataTypes))))
            {
                // Searching from just past "//" finds the first slash after the host, keeping only
                // scheme and host before the absolute path.
                var pathStart = baseUrl.IndexOf('/', hostStart + 1);
                if (pathStart == -1)
                {
                    return baseUrl + relative;
                }

                return baseUrl.Substring(0, pathStart) + relative;
            }

            // Each matching three-character prefix removed counts one level to climb.
            while (relative.StartsWith(SettingsHelper.DecodeString(1132628243, null, 6)))
            {
                relative = relative.Substring(3);
                levels++;
            }

            relative = relative.TrimStart('.', '/');
            while (levels != 0)
            {
                var slashIndex = baseUrl.LastIndexOf('/');
                if (slashIndex == hostStart || slashIndex == -1)
                {
                    break;
                }

                baseUrl = baseUrl.Substring(0, slashIndex);
                levels--;
            }

            // A query-only reference is attached to the given page name.
            if (page != null && relative.Length > 0 && relative[0] == '?')
            {
                relative = page + relative;
            }

            return baseUrl + ToolBarController.DecodeString(1, 1264502675, typeof(TypeNameResolver)) + relative;
        }
    }
}
