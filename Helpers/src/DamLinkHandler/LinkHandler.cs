using System;
using System.Diagnostics;

namespace DamLinkHandler
{
    /// <summary>
    /// The download program's link hand-off, used by the media grabber, the browser add-in's
    /// helpers and InputHelpers. Links go to the program the way MainForm.Main takes a page:
    /// the page verb, then the page as one argument. A page holds six lines per link: address,
    /// file name, referring page, cookies, title and description.
    /// </summary>
    public partial class LinkHandler
    {
        /// <summary>
        /// 1 for an address that carries a login or goes over https, else 0.
        /// </summary>
        public static int isSensitiveUrlBasicStatic(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttps || uri.UserInfo.Length > 0))
            {
                return 1;
            }
            return 0;
        }

        public static void handleLinkForMediaGrabber(string url, string fileName, string referrer, string cookies, string title, string description)
        {
            handleLinksStringArrayForMediaGrabber(new string[] { url, fileName, referrer, cookies, title, description });
        }

        /// <summary>
        /// Starts the download program with the links (groups of six fields). When every field is
        /// empty, the program is only started.
        /// </summary>
        public static bool handleLinksStringArrayForMediaGrabber(string[] links)
        {
            string page = string.Join("\n", links);
            ProcessStartInfo start = new ProcessStartInfo(typeof(LinkHandler).Assembly.Location);
            start.UseShellExecute = false;
            if (page.Trim().Length > 0)
            {
                // The same lookup MainForm.Main compares args[0] with.
                start.Arguments = StringDecoder.LookupString(242927101, 3, typeof(PageLoader), 7L) + " \"" + page.Replace("\"", "\\\"") + "\"";
            }
            Process.Start(start);
            return true;
        }
    }
}
