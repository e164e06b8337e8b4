/*
 * Extends WebClient with a per-client request timeout and a fixed set of entries added at
 * construction. The constructor stores the timeout and registers entries through lookup helpers,
 * then sets UTF-8 encoding and default credentials. GetWebRequest later applies the stored timeout
 * to each request it creates and records a string taken from that request in LastResponse.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;

namespace Helpers
{
    internal sealed class ConfiguredWebClient : WebClient
    {
        internal string LastResponse;
        /// <summary>
        /// Holds the timeout passed to the constructor and is read by GetWebRequest for every
        /// request.
        /// </summary>
        private UpdateChecker.Holder timeoutHolder;

        static ConfiguredWebClient()
        {
            Record.Initialize();
        }

        internal ConfiguredWebClient(int timeout)
        {
            this.timeoutHolder = new UpdateChecker.Holder();
            // The default of 100 is overwritten two lines later, so the stored value always equals
            // the timeout argument; for example, 30000 stays 30000.
            int defaultTimeout = 100;
            this.timeoutHolder.Value = defaultTimeout;
            int requestTimeout = timeout;
            this.timeoutHolder.Value = requestTimeout;
            // Three entries go through MainForm3.AddEntry and a fourth through Add on the
            // collection returned for this client; their names and values come from the lookup
            // helpers.
            MainForm3.AddEntry(EnvironmentChecks.GetHeaders(this, 537, 561), ResourceHost.DecodeString(null, 1600164690, 'ð', 4), ProfileEditorForm.Decode(1869461344, (long)(12), 0, null), 171, 151);
            MainForm3.AddEntry(EnvironmentChecks.GetHeaders(this, 7, 47), StringDecoder.LookupString(242928216, 3, typeof(ControlHolder.Entry), (long)(12)), SettingsStore.DecodeString(2119981399, null, timeout, 2), 513, 573);
            MainForm3.AddEntry(EnvironmentChecks.GetHeaders(this, 10, 34), SymmetricEncryptor.GetCachedString(7, (long)(7), 231391382, timeout), FileDownloader.AbortTransferException.ReadLookupString(1382831296, null, 1), 948, 904);
            EnvironmentChecks.GetHeaders(this, 25, 49).Add(SocketWebResponse.DecodeString(1, 26, 7, 1544755284), ImageResources.DecryptString(5, 875232695, 'v'));
            this.Encoding = System.Text.Encoding.UTF8;
            this.UseDefaultCredentials = true;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            object request;
            request = base.GetWebRequest(address);
            ItemBrowserControl.SetRequestTimeout((WebRequest)request, this.timeoutHolder.Value, 485, 'Ǳ');

            // A failure while reading the request is swallowed, which leaves LastResponse at its
            // previous value while the request is still returned.
            try
            {
                this.LastResponse = TextEventArgs.ToStringValue(EntryRegistry.GetHeaders((WebRequest)request, 43, 113), 486, 'Ǜ');
            }
            catch
            {
            }
            return request as WebRequest;
        }

        /// <summary>
        /// This wrapper and the ones below each forward to a single framework member, and their key
        /// parameters are ignored.
        /// </summary>
        internal static void SetTabIndex<T0>(T0 control, int tabIndex, int keyA, char keyB) where T0 : Control
        {
            control.TabIndex = tabIndex;
        }

        internal static int GetWidth(ref Size size, char keyA, short keyB)
        {
            return size.Width;
        }

        internal static void LoadSchema<T0, T1>(T0 dataSet, T1 reader, short keyA, int keyB) where T0 : DataSet where T1 : TextReader
        {
            dataSet.ReadXmlSchema(reader);
        }

        internal static void CloseForm<T0>(T0 form, char keyA, int keyB) where T0 : Form
        {
            form.Close();
        }
    }
}
