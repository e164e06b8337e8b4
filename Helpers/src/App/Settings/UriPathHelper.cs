using App.Dialogs;

namespace App.Settings
{
    /// <summary>
    /// The App.Settings names of App.Dialogs.UrlHelper's URL and path helpers.
    /// </summary>
    public partial class UriPathHelper
    {
        public static string CombinePath(string baseUrl, string page, string relative) => UrlHelper.CombineUrl(baseUrl, page, relative);
        public static string ConvertPathSegment(string url, char separator, bool useLastSegment) => UrlHelper.NormalizePath(url, separator, useLastSegment);
        public static string ExtractFileName(string url) => UrlHelper.GetFileName(url);
        public static string GetDirectory(string url) => UrlHelper.GetDirectory(url);
        public static string GetLowerSuffix(string path, char separator) => UrlHelper.GetPathSegment(path, separator);
        public static bool HasScheme(string url) => UrlHelper.IsAbsoluteUrl(url);
        public static string NormalizeLeading(string url, char separator) => UrlHelper.NormalizePathKeepQuery(url, separator);
        public static string SanitizeFileName(string text, char replacement) => UrlHelper.ReplaceInvalidChars(text, replacement);
        public static string SubstringBefore(string text, char separator) => UrlHelper.SubstringBeforeChar(text, separator);
    }
}
