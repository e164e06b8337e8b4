using System;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Collections;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Threading;

namespace App.Settings
{
	/// <summary>
	/// HTTP implemenation of the WebResponse class.
	/// </summary>
	public class NetworkWebResponse : WebResponse
	{
		protected System.Uri BaseUri;
		protected FtpRequest Connection;

		/// <summary>
		/// -1 marks an unknown length, following the WebResponse convention.
		/// </summary>
		protected long ContentLengthValue = -1;
		protected string ContentTypeValue = Shared.LookupString(1132629310, null, 2);
		protected WebHeaderCollection HeaderStore = new WebHeaderCollection();
		protected NetworkStream ResponseStream;

		/// <summary>
		/// When overridden in a descendent class, gets or sets the content length of data being received.
		/// </summary>
		public override long ContentLength 
		{
			get
			{
				// This is read from the connection on every call and never from
				// ContentLengthValue.
				return NetworkHelper.GetContentLength<WebRequest>(Connection, 203, 223);
			}
			set
			{
				ContentLengthValue = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the content type of the data being received.
		/// </summary>
		public override string ContentType 
		{
			get
			{
				return ContentTypeValue;
			}
			set
			{
				ContentTypeValue = value;
			}
		}
		
		/// <summary>
		/// When overridden in a descendent class, gets the URI of the Internet resource associated with the response.
		/// </summary>
		public override Uri ResponseUri 
		{
			get
			{
				return NetworkHelper.GetRequestUri<WebRequest>(Connection, 'Q', 79);
			}
		}
		
		/// <summary>
		/// When overridden in a descendent class, gets a collection of header name/value pairs associated with the response.
		/// </summary>
		public override WebHeaderCollection Headers 
		{
			get
			{
				return HeaderStore;
			}
		}
		
		public NetworkWebResponse(FtpRequest request)
		{
			Connection = request;
		}
		
		/// <summary>
		/// Closes the response stream and releases any resources held by the object.
		/// </summary>
		public override void Close()
		{
			// Both members are null-checked, so Close works before GetResponseStream has run and
			// when no connection was given.
			if (Connection != null)
			{
				Connection.Cleanup();
			}
			if (ResponseStream != null)
			{
				CaptionText.CloseStream<Stream>(ResponseStream, '\x04', '@');
			}
		}
		
		/// <summary>
		/// When overridden in a descendent class, returns the data stream from the Internet resource.
		/// </summary>
		public override Stream GetResponseStream() 
		{
			// Each call wraps the socket in a new stream and replaces the stored reference, so
			// Close reaches only the last one.
			ResponseStream = new NetworkStream(Connection.GetDataSocket());
			return ResponseStream;
		}

		/// <summary>
		/// This runs once, before the first use of the type.
		/// </summary>
		static NetworkWebResponse()
		{
			OptionsPanel.EnsureResolverHooked();
		}

		/// <summary>
		/// The trailing arguments in these wrappers are ignored and the call is forwarded as is.
		/// </summary>
		internal static void ClearList<T0>(T0 list, int first, int second)
			where T0 : ArrayList
		{
			list.Clear();
		}

		internal static byte[] ComputeHashBytes<T0, T1>(T0 algorithm, T1 stream, char first, char second)
			where T0 : HashAlgorithm
			where T1 : Stream
		{
			// This hashes from the stream's current position to its end.
			return algorithm.ComputeHash(stream);
		}

		internal static DialogResult ShowDialogResult<T0, T1>(T0 dialog, T1 window, short first, short second)
			where T0 : CommonDialog
			where T1 : IWin32Window
		{
			return dialog.ShowDialog(window);
		}

		internal static DialogResult ShowFormDialog<T0>(T0 form, short first, char second)
			where T0 : Form
		{
			return form.ShowDialog();
		}

		internal static ICryptoTransform CreateDecryptorFor<T0>(T0 algorithm, char first, int second)
			where T0 : SymmetricAlgorithm
		{
			return algorithm.CreateDecryptor();
		}

		internal static void SetAcceptButton<T0, T1>(T0 form, T1 button, int first, char second)
			where T0 : Form
			where T1 : IButtonControl
		{
			form.AcceptButton = button;
		}

		internal static bool WaitForHandle<T0>(T0 handle, short first, int second)
			where T0 : WaitHandle
		{
			// This blocks with no timeout until the handle is signalled.
			return handle.WaitOne();
		}

		internal static Uri GetProxyUri<T0>(T0 proxy, char first, int second)
			where T0 : global::System.Net.WebProxy
		{
			return proxy.Address;
		}

		internal static void SetCheckFileExists<T0>(T0 dialog, bool value, short first, short second)
			where T0 : FileDialog
		{
			dialog.CheckFileExists = value;
		}
	}
}
