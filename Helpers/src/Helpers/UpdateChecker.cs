using System;
using System.Configuration;
using System.Net;
using System.Windows.Forms;

namespace Helpers
{
    public partial class UpdateChecker
    {
        public enum DialogKind
        {
            AddToExceptionList
        }

        private DialogKind kind;
        private string query;
        private string version;
        private string product;
        private IWin32Window owner;
        private bool isDownloads;

        public UpdateChecker(DialogKind kind, string query, string version, string product, IWin32Window owner, bool isDownloads)
        {
            this.kind = kind;
            this.query = query;
            this.version = version;
            this.product = product;
            this.owner = owner;
            this.isDownloads = isDownloads;
        }

        /// <summary>
        /// Sends the request to the update server and shows its plain-text answer, or the error
        /// when it cannot be reached. The server is the UpdateServer setting of the program's
        /// .config file, by default this machine.
        /// </summary>
        public void Run()
        {
            string server = ConfigurationManager.AppSettings["UpdateServer"];
            if (server == null)
            {
                server = "http://localhost/update";
            }
            string url = server + "?kind=" + kind + "&version=" + Uri.EscapeDataString(version ?? "") + "&product=" + Uri.EscapeDataString(product ?? "")
                + "&query=" + Uri.EscapeDataString(query ?? "") + "&downloads=" + isDownloads;
            string answer;
            try
            {
                using (WebClient client = new WebClient())
                {
                    answer = client.DownloadString(url);
                }
            }
            catch (WebException error)
            {
                answer = error.Message;
            }
            MessageBox.Show(owner, answer, product);
        }

        internal static void ApplyFlatStyle<T>(T button, FlatStyle flatStyle, int key1, int key2) where T : ButtonBase
        {
            if ((key1 ^ key2) != 127)
            {
                return;
            }
            button.FlatStyle = flatStyle;
        }
    }
}
