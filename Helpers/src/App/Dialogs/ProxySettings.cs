namespace App.Dialogs
{
    /// <summary>
    /// The connection settings a worker applies to each request (MainForm.GetProxySettings).
    /// FileDownloader.InitRequestContext copies them into HttpHelper.RequestContext.
    /// </summary>
    public partial class ProxySettings
    {
        public ProxyInfo Proxy = new ProxyInfo();
        public ConnectionSettings Connection = new ConnectionSettings();
        public TransferSettings Transfer = new TransferSettings();

        public class ConnectionSettings
        {
            /// <summary>Seconds between retries (RequestContext.RetryDelay).</summary>
            public int Timeout;
            /// <summary>Retries after a failed request (RequestContext.RetryCount).</summary>
            public ushort Retries;
            /// <summary>Seconds to wait for a response (RequestContext.Timeout).</summary>
            public int ReadTimeout;
        }

        public class TransferSettings
        {
            /// <summary>Sends and keeps cookies (RequestContext.UseCookies).</summary>
            public bool Mode;
        }
    }
}
