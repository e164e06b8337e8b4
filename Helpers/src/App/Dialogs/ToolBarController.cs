/*
 * Routes toolbar clicks on the main form to its overview, download, queue, log and status
 * components, and provides static helpers for string lookup, short parsing, response streams and
 * the process-wide security protocol. Button configuration is read from the form on every click.
 */
using System.Windows.Forms;
using System.Management;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Runtime.CompilerServices;

namespace App.Dialogs
{
	public class ToolBarController
	{
		internal static string DecodeString(object key1, object key2, object key3) => Helpers.StringDecoder.LookupString(key1, key2, key3);

		public ToolBarController(MainForm mainForm)
		{
			this.mainForm = mainForm;
		}

		/// <summary>
		/// Compares the clicked button by reference with each configured button in order; the first
		/// match runs its action and returns, and unmatched buttons do nothing.
		/// </summary>
		public void OnToolBarButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			object button = e.Button;
			if (button == this.mainForm.AppConfig.FirstButton)
			{
				this.mainForm.overview.Open();
				return;
			}
			if (button == this.mainForm.AppConfig.SecondButton)
			{
				HelpActions.OpenExternal();
				return;
			}
			if (button == this.mainForm.AppConfig.ThirdButton)
			{
				this.mainForm.downloadManager.AddDownload();
				return;
			}
			if (button == this.mainForm.AppConfig.FourthButton)
			{
				this.mainForm.downloadManager.StartDownload();
				return;
			}
			if (button == this.mainForm.AppConfig.FifthButton)
			{
				this.mainForm.queueManager.ShowQueue();
				return;
			}
			if (button == this.mainForm.AppConfig.SixthButton)
			{
				this.mainForm.downloadManager.StopDownload();
				return;
			}
			if (button == this.mainForm.AppConfig.SeventhButton)
			{
				this.mainForm.Log.ShowLog();
				return;
			}
			if (button == this.mainForm.AppConfig.EighthButton)
			{
				this.mainForm.statusView.ShowStatus();
			}
		}

		public void Reset()
		{
		}

		internal static short ParseShort<T0>(T0 value, char first, char second) where T0 : class
		{
			// Throws InvalidCastException for a non-string value, FormatException for non-numeric
			// text and OverflowException outside the short range.
			return short.Parse((string)(object)value);
		}

		internal static Stream OpenResponseStream<T0>(T0 response, short first, short second) where T0 : WebResponse
		{
			return response.GetResponseStream();
		}

		internal static void SetSecurityProtocol(SecurityProtocolType protocol, char first, short second)
		{
			// This is a process-wide static setting, so it affects connections created afterwards.
			ServicePointManager.SecurityProtocol = protocol;
		}

		private MainForm mainForm;
	}
}
