/*
 * Implements an FTP client as a WebRequest: a single control socket carries text commands, and
 * each command's reply is read at once, with its three-digit code stored on the shared connection
 * object for the caller to check. Most operations call Connect2 first when not yet connected, then
 * send commands through writeln, which sends and reads the reply in one step. Transfers open a
 * passive data connection through connect, which also refreshes ContentLength, then issue the
 * transfer command and stream through the shared receive buffer. GetResponse keeps its data socket
 * in DataSocket, and Cleanup or Abort close the sockets and any open file handle.
 */
namespace Helpers
{
	using System;
	using System.IO;
	using System.Text;
	using System.Net;
	using System.Net.Sockets;

	/// <summary>
	/// Provides a client connection to exchange files with an FTP server.
	/// </summary>
	public class FtpRequest : WebRequest
	{
		/// <summary>
		/// A value of -1 means no restart; GetResponse sends REST only when this is above -1.
		/// </summary>
		protected long RestartOffset;
		protected Socket DataSocket;
		/// <summary>
		/// Starts at -1 and is reset by every connect call from the server's SIZE reply.
		/// </summary>
		protected long ContentLengthBytes;
		protected string RequestMethod;
		protected ICredentials NetworkCredentials;
		protected bool PreAuthenticateFlag;
		protected IWebProxy ProxyServer;
		protected Uri RequestedUri;
		protected int TimeoutMs;

		private string user;
		/// <summary>
		/// Accumulates raw text read from a socket; readresponse reassigns it before each reply,
		/// and GetDirectoryListing reuses it for listing text.
		/// </summary>
		private string received;
		private int port;
		/// <summary>
		/// Last status line from the server: the code sits in characters 0 to 2, and the text from
		/// index 4 is used as the message of every thrown exception.
		/// </summary>
		private string response;

		/// <summary>
		/// Set to 512 by the static constructor, which runs before any instance constructor
		/// allocates the receive buffer.
		/// </summary>
		private static int RECEIVE_BUFFER_SIZE;
		private System.Text.Encoding encoding;

		/// <summary>
		/// Shared state: Socket is the control socket, Buffer the receive buffer, BytesSent the
		/// last reply code, Port the last byte count, Address the host, Label the remote path,
		/// Token the password and Handle an open file handle.
		/// </summary>
		private SettingsStore2.ClientConnection connection;

		/// <summary>
		/// Gets or sets the content length.
		/// </summary>
		/// <value>The content length.</value>
		public override long ContentLength {
			  get { return ContentLengthBytes; }
			  set { ContentLengthBytes = value; }
		}

		/// <summary>
		/// Gets or sets the method.
		/// </summary>
		/// <value>The method.</value>
		public override string Method {
			  get { return RequestMethod; }
			  set { RequestMethod = value; }
		}

		/// <summary>
		/// Gets or sets the credentials.
		/// </summary>
		/// <value>The credentials.</value>
		public override ICredentials Credentials {
			  get { return NetworkCredentials; }
			  set { NetworkCredentials = value; }
		}

		/// <summary>
		/// Gets or sets the pre-authenticate flag.
		/// </summary>
		/// <value>The pre-authenticate flag.</value>
		public override bool PreAuthenticate {
			  get { return PreAuthenticateFlag; }
			  set { PreAuthenticateFlag = value; }
		}

		/// <summary>
		/// Gets or sets the proxy.
		/// </summary>
		/// <value>The proxy.</value>
		public override IWebProxy Proxy {
			  get { return ProxyServer; }
			  set { ProxyServer = value; }
		}

		/// <summary>
		/// Gets the uri.
		/// </summary>
		/// <value>The uri.</value>
		public override Uri RequestUri {
			  get { return RequestedUri; }
		}

		/// <summary>
		/// Gets or sets the timeout.
		/// </summary>
		/// <value>The timeout.</value>
		public override int Timeout {
			  get { return TimeoutMs; }
			  set { TimeoutMs = value; }
		}

		/// <summary>
		/// Gets and sets the restart position.
		/// </summary>
		/// <value>The restart position.</value>
		public long ResumeOffset {
			  get { return RestartOffset; }
			  set { RestartOffset = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FtpRequest"/> class.
		/// </summary>
		/// <param name='adr'>
		/// Adr.
		/// </param>
		public FtpRequest(Uri adr)
		{
			// No socket is opened here; the server address is the URI host, and Connect2 runs on
			// first use.
			connection = new SettingsStore2.ClientConnection();
			RestartOffset = -1;
			ContentLengthBytes = -1;
			RequestMethod = ChangeTracker.DecodeString(2104074956, 0, null, '\u009E');
			PreAuthenticateFlag = true;
			TimeoutMs = -1;
			connection.Buffer = new byte[RECEIVE_BUFFER_SIZE];
			encoding = System.Text.Encoding.Default;
			connection.Handle = IntPtr.Zero;
			RequestedUri = adr;
			SetCurrentDirectory(adr.Host);
			connection.Label = FileDownloader.AbortTransferException.ReadLookupString(1382833604, null, 2);
			user = "anonymous";
			connection.Token = "dotnet@microsoft.com";
			port = 21;
			connection.IsConnected = false;
		}

		/// <summary>
		/// Stores the host name that Connect2 resolves through DNS, not a remote directory.
		/// </summary>
		public void SetCurrentDirectory(string host) { connection.Address = host; }

		public string GetCurrentDirectory() { return connection.Address; }

		public void SetPort(int value) { port = value; }

		public int GetPort() { return port; }

		/// <summary>
		/// ListDirectory also overwrites this value after a path is accepted.
		/// </summary>
		public void SetRemoteFile(string value) { connection.Label = value; }

		public string GetRemoteFile() { return connection.Label; }

		/// <summary>
		/// Sets the username.
		/// </summary>
		/// <param name='value'>
		/// Value.
		/// </param>
		public void SetUserName(string value) { user = value; }

		/// <summary>
		/// Sets the password.
		/// </summary>
		/// <param name='value'>
		/// Value.
		/// </param>
		public void SetPassword(string value) { connection.Token = value; }

		/// <summary>
		/// Gets the directory listing.
		/// </summary>
		/// <returns>
		/// The lines of the listing.
		/// </returns>
		public string[] GetDirectoryListing(string path)
		{
			string[] list;
			Socket data;
			int bytes;

			if (!connection.IsConnected)
				Connect2();

			// The passive data connection is opened before LIST so the server has a socket to send
			// the listing through.
			data = connect();
			writeln("LIST " + path);

			// 125 or 150 means the server has started the transfer; any other code aborts before
			// reading.
			if (connection.BytesSent != 125 && connection.BytesSent != 150)
			{
				throw new IOException(response.Substring(4));
			}

			received = ChangeTracker.DecodeString(2104074320, 4, null, '\u0003');

			// Reads until Receive returns 0, which happens when the server closes the data
			// connection at the end of the listing.
			do
			{
				bytes = data.Receive(connection.Buffer, connection.Buffer.Length, SocketFlags.None);
				received = received + encoding.GetString(connection.Buffer, 0, bytes);
			}
			while (bytes > 0);

			char[] tree = new char[] {'\n'};
			// Splitting only on LF leaves a trailing CR on CRLF lines and an empty last element,
			// e.g. "a\r\nb\r\n" gives "a\r", "b\r" and "".
			list = received.Split(tree);
			data.Close();

			// The completion reply arrives on the control socket only after the data transfer
			// ends, and it must be 226.
			readresponse();

			if (connection.BytesSent != 226)
			{
				throw new IOException(response.Substring(4));
			}

			return list;
		}

		/// <summary>
		/// Gets the file size.
		/// </summary>
		/// <returns>
		/// The file size.
		/// </returns>
		/// <param name='file'>
		/// File.
		/// </param>
		public long GetFileSize(string file)
		{
			long len = 0;

			if (!connection.IsConnected)
				Connect2();

			writeln("SIZE " + file);

			switch (connection.BytesSent)
			{
				// The size is parsed from the text after the code, e.g. "213 1024" gives 1024; a
				// non-numeric text makes Convert throw FormatException.
				case 213: len = System.Convert.ToInt64(response.Substring(4));
					break;
				default: throw new IOException(response.Substring(4));
			}

			return len;
		}

		/// <summary>
		/// Connect this instance using the specified username and password.
		/// </summary>
		public void Connect2()
		{
			// Uses IPv4 and connects to the first address that DNS returns for the stored host.
			connection.Socket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			var d = new IPEndPoint(Dns.Resolve(connection.Address).AddressList[0], port);

			try
			{
				connection.Socket.Connect(d);
			}
			catch (Exception)
			{
				throw new IOException("Couldn't connect to remote server");
			}

			readresponse();

			// The server greeting must be 220; otherwise Cleanup tears the session down before the
			// error is thrown.
			if (connection.BytesSent != 220) {
				Cleanup();
				throw new IOException(response.Substring(4));
			}

			// A NetworkCredential overrides any user and password set through the setters.
			if (Credentials is NetworkCredential)
			{
				user = ((NetworkCredential)Credentials).UserName;
				connection.Token = ((NetworkCredential)Credentials).Password;
			}

			writeln("USER " + user);

			// 331 asks for a password; 230 means the server logged the user in without one.
			if (connection.BytesSent == 331)
			{
				writeln("PASS " + connection.Token);
			}
			else if (connection.BytesSent != 230) {
				write_abort();
				throw new IOException(response.Substring(4));
			}

			// This check runs after PASS and also when USER alone returned 230; 230 or 202 counts
			// as logged in.
			if ((connection.BytesSent != 230)&&(connection.BytesSent!=202)) {
				write_abort();
				throw new IOException(response.Substring(4));
			}

			connection.IsConnected = true;
		}

		/// <summary>
		/// Sets the binary.
		/// </summary>
		/// <param name='binary'>
		/// Binary.
		/// </param>
		public void SetBinaryMode(bool binary)
		{
			if (binary)
				writeln("TYPE I");
			else
				writeln("TYPE A");

			if (connection.BytesSent != 200) {
				throw new IOException(response.Substring(4));
			}
		}

		public void Upload(string path)
		{
			TransferFile(path, "CD", false);
		}

		public void Transfer(string path, bool resume)
		{
			TransferFile(path, "CD", resume);
		}

		public void TransferAs(string path, string local)
		{
			TransferFile(path, local, false);
		}

		/// <summary>
		/// Retrieves a remote file into a local file.
		/// </summary>
		/// <param name='remote'>
		/// Remote.
		/// </param>
		/// <param name='local'>
		/// Local.
		/// </param>
		/// <param name="resume">
		/// Resume.
		/// </param>
		public void TransferFile(string remote, string local, bool resume)
		{
			FileStream fs;
			Socket data;
			long offset;

			if (!connection.IsConnected)
				Connect2();

			SetBinaryMode(true);

			// When local equals the value returned by DecodeString, the remote path is reused as
			// the local file name.
			if (local == ChangeTracker.DecodeString(2104074321, 5, null, '\u00E7'))
				local = remote;

			// The file is created first so the Open call below finds an existing file.
			if (!File.Exists(local))
				File.Create(local).Close();

			// The handle returned through connection.Handle stays open until the transfer ends or
			// Cleanup runs.
			fs = (FileStream)NestedTypeHost.FileApi.Open(ref local, ref connection.Handle, FileAccess.ReadWrite, FileMode.OpenOrCreate, FileShare.ReadWrite);

			data = connect();
			offset = 0;

			if (resume)
			{
				// Resuming starts at the local file's length, e.g. 4096 bytes already present
				// restarts at 4096; if the server does not answer 350, the whole file is fetched
				// from 0.
				offset = fs.Length;

				if (offset > 0)
				{
					writeln(MenuPresenter.ResolveString(3, typeof(SplashForm.StartupMode), 571028178, local) + offset);

					if (connection.BytesSent != 350)
						offset = 0;
				}
			}

			if (offset > 0)
				fs.Seek(offset, SeekOrigin.Begin);

			writeln(SymmetricEncryptor.GetCachedString(4, 2L, 231392785, 15) + remote);

			if (connection.BytesSent != 150 && connection.BytesSent != 125)
				throw new IOException(response.Substring(4));

			// Each chunk is written as received; the final pass writes zero bytes when Receive
			// returns 0 at end of data.
			do
			{
				connection.Port = data.Receive(connection.Buffer, connection.Buffer.Length, SocketFlags.None);
				fs.Write(connection.Buffer, 0, connection.Port);
			}
			while (connection.Port > 0);

			// Truncates stale bytes past the new data, e.g. an old 10000-byte file overwritten by
			// a 6000-byte download ends at 6000.
			fs.SetLength(fs.Position);
			fs.Close();

			if (connection.Handle != IntPtr.Zero)
			{
				NestedTypeHost.FileApi.CloseHandle(connection.Handle);
				connection.Handle = IntPtr.Zero;
			}

			if (data.Connected)
				data.Close();

			readresponse();

			// Both 226 and 250 are accepted as successful completion.
			if (connection.BytesSent != 226 && connection.BytesSent != 250)
				throw new IOException(response.Substring(4));
		}

		public void DownloadFile(string src) { Download(src, false); }

		/// <summary>
		/// Sends a local file to the server.
		/// </summary>
		/// <param name='local'>
		/// Local.
		/// </param>
		/// <param name="resume">
		/// Resume.
		/// </param>
		public void Download(string local, bool resume)
		{
			FileStream fs;
			Socket data;
			int len;
			long offset = 0;

			if (!connection.IsConnected)
				Connect2();

			data = connect();

			if (resume)
			{
				try
				{
					SetBinaryMode(true);
					// On resume, the offset is the server's size for this path; any failure,
					// including a rejected TYPE, falls back to 0.
					offset = GetFileSize(local);
				}
				catch (Exception)
				{
		   			offset = 0;
				}
			}

			if (offset > 0)
			{
				writeln("REST " + offset);

				// Without a 350 reply the server did not accept the restart, so the whole file is
				// sent.
				if (connection.BytesSent != 350)
					offset = 0;
			}

			// Only the file name part of local is appended; the directory part is dropped.
			writeln(ProfileEditorForm.Decode(1869459822, 5L, 8, local) + Path.GetFileName(local));

			switch(connection.BytesSent)
			{
				case 125:
				// FileMode.Open requires the local file to exist, so a missing file throws here.
				case 150: fs = new System.IO.FileStream(local, FileMode.Open);

					if (offset != 0)
						fs.Seek(offset, SeekOrigin.Begin);

					// Reads up to the buffer length per pass and sends exactly the bytes read,
					// stopping when Read returns 0.
					while ((len = connection.Port = fs.Read(connection.Buffer, 0, connection.Buffer.Length)) > 0)
					{
						data.Send(connection.Buffer, connection.Port, SocketFlags.None);
					}

					fs.Close();
					// Closing the data socket marks the end of the upload; the server sends its
					// completion reply only after that.
					if (data.Connected) {
						data.Close();
					}

					readresponse();

					switch (connection.BytesSent)
					{
						case 226:
						case 250: break;
						default: throw new IOException(response.Substring(4));
					}

					break;
				default: throw new IOException(response.Substring(4));
			}
		}

		/// <summary>
		/// Deletes the file.
		/// </summary>
		/// <param name='fileName'>
		/// File name.
		/// </param>
		public void DeleteFile(string fileName)
		{
			if (!connection.IsConnected)
				Connect2();

			writeln("DELE " + fileName);

			if (connection.BytesSent != 250) {
				throw new IOException(response.Substring(4));
			}
		}

		/// <summary>
		/// Renames the specified from.
		/// </summary>
		/// <param name='from'>
		/// From.
		/// </param>
		/// <param name='to'>
		/// To.
		/// </param>
		public void RenameFile(string from, string to)
		{
			if (!connection.IsConnected)
				Connect2();

			writeln("RNFR " + from);

			// Renaming takes two steps: RNFR must be answered with 350 before RNTO is sent.
			if (connection.BytesSent != 350) {
				throw new IOException(response.Substring(4));
			}

			writeln("RNTO " + to);

			if (connection.BytesSent != 250) {
				throw new IOException(response.Substring(4));
			}
		}

		/// <summary>
		/// Makes the dir.
		/// </summary>
		/// <param name='name'>
		/// Name.
		/// </param>
		public void MakeDirectory(string name)
		{
			if (!connection.IsConnected)
				Connect2();

			writeln("MKD " + name);

			if (connection.BytesSent != 257 && connection.BytesSent != 250) {
				throw new IOException(response.Substring(4));
			}
		}

		/// <summary>
		/// Removes the dir.
		/// </summary>
		/// <param name="name">
		/// Name.
		/// </param>
		public void RemoveDirectory(string name)
		{
			if (!connection.IsConnected)
				Connect2();

			writeln("RMD " + name);

			if (connection.BytesSent != 250) {
				throw new IOException(response.Substring(4));
			}
		}

		public void ListDirectory(string path)
		{
			// Returns without any command when path equals the value returned by ReadLookupString.
			if (path == FileDownloader.AbortTransferException.ReadLookupString(1382833614, path, 8))
				return;

			if (!connection.IsConnected)
				Connect2();

			writeln(SymmetricEncryptor.GetCachedString(1, 7L, 231392804, 5) + path);

			if (connection.BytesSent != 250) {
				throw new IOException(response.Substring(4));
			}

			// Label records the last path the server accepted with 250.
			connection.Label = path;
		}

		/// <summary>
		/// Closes the connections and releases the file handle.
		/// </summary>
		public void Cleanup()
		{
			try
			{
				if (DataSocket != null)
				{
					// Only a connected data socket is closed and cleared; an unconnected one stays
					// referenced.
					if (DataSocket.Connected)
					{
						DataSocket.Close();
						DataSocket = null;
					}
				}
			}
			catch (Exception)
			{
			}

			// Any failure while sending the closing command or closing the socket is swallowed, so
			// Cleanup can run on a broken session.
			try
			{
				if (connection.Socket != null)
				{
					writeln(SymmetricEncryptor.GetCachedString(1, 9L, 231392829, 12));
				}

				write_abort();
			}
			catch (Exception)
			{
			}

			// Releases a file handle left open by a TransferFile call that did not finish.
			if (connection.Handle != IntPtr.Zero)
			{
				NestedTypeHost.FileApi.CloseHandle(connection.Handle);
				connection.Handle = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Writes the abort.
		/// </summary>
		private void write_abort()
		{
			// Closes the control socket without sending any command; clearing IsConnected makes
			// the next operation call Connect2 again.
			if (connection.Socket != null)
			{
				connection.Socket.Close();
				connection.Socket = null;
			}

			connection.IsConnected = false;
		}

		public Socket GetDataSocket()
		{
			return DataSocket;
		}

		/// <summary>
		/// Reads the response.
		/// </summary>
		private void readresponse()
		{
			received = ChangeTracker.DecodeString(2104074323, 7, null, '\u001B');
			response = ReadStatus();
			// The first three characters become the reply code, e.g. "226 Transfer complete" gives
			// 226; non-numeric text throws FormatException.
			connection.BytesSent = Convert.ToInt32(response.Substring(0, 3));
		}

		private string ReadStatus() {
			string[] tmp;

			do
			{
				// Keeps reading while a read fills the whole buffer, treating that as a sign that
				// more data is pending; a shorter read ends the loop.
				connection.Port = connection.Socket.Receive(connection.Buffer, connection.Buffer.Length, SocketFlags.None);
				received = received + encoding.GetString(connection.Buffer, 0, connection.Port);
			}
			while (connection.Port >= connection.Buffer.Length);

			// For "220 Ready\r\n" the split gives "220 Ready\r" and "", so the element before the
			// last is the final complete line.
			tmp = received.Split((char)0x0A);

			if (received.Length > 2)
				received = tmp[tmp.Length - 2];
			else
				received = tmp[0];

			// A '-' after the code marks a multi-line reply such as "230-..."; the recursive call
			// appends further data to the kept line and picks again.
			if (received.Substring(3, 1).Equals("-"))
				return ReadStatus();

			return received;
		}

		private void writeln(string msg)
		{
			msg = ControlBinder.Prepare(msg);
			// Every command gets a CRLF terminator, and its reply is read at once, so BytesSent
			// and response always describe the command just sent.
			connection.Socket.Send(Encoding.Default.GetBytes(msg + "\r\n"));
			readresponse();
		}

		private Socket connect()
		{
			IPEndPoint e;
			int port;
			char ch;

			// Every data connection first asks for the size of the request URI's path, so
			// ContentLength reflects that file; when the server rejects SIZE, ContentLength is -1.
			try
			{
				ContentLength = GetFileSize(RequestUri.PathAndQuery);
			}
			catch (IOException)
			{
				ContentLength = -1;
			}
			writeln("PASV");

			// A PASV reply must be 227 and contain six comma-separated numbers in parentheses.
			if (connection.BytesSent != 227) {
				throw new IOException(response.Substring(4));
			}

			var start = response.IndexOf('(');
			var len = response.IndexOf(')');
			var temp = response.Substring(start + 1, len - start - 1);
			var bytes = new int[6];
			var count = temp.Length;
			var pos = 0;
			var digits = ChangeTracker.DecodeString(2104074324, 0, null, 'o');

			// Digits are collected per field, and each comma or the end of the text stores one
			// number; any other character makes the reply malformed.
			for (var i = 0; i < count && pos <= 6; i++)
			{
				ch = char.Parse(temp.Substring(i, 1));

				if (char.IsDigit(ch))
					digits = digits + ch;
				else if (ch != ',')
					throw new IOException("Malformed PASV strn: " + response);

				if (ch == ',' || i + 1 == count) {
					try {
						bytes[pos++] = int.Parse(digits);
						digits = ChangeTracker.DecodeString(2104074323, 7, null, '\u00A1');
					} catch (Exception) {
						throw new IOException("Malformed PASV strt: " + response);
					}
				}
			}

			// The port is p1 times 256 plus p2, e.g. "(192,168,1,2,19,137)" gives 4864 + 137 =
			// 5001.
			port = (bytes[4] << 8) + bytes[5];

			var socket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			// The first four numbers are parsed but not used; the data connection goes to the
			// control socket's remote address.
			e = new IPEndPoint(((IPEndPoint)connection.Socket.RemoteEndPoint).Address, port);
			try
			{
				socket.Connect(e);
			}
			catch (Exception)
			{
				throw new IOException("Connect connection to ");
			}

			return socket;
		}

		public override void Abort()
		{
			Cleanup();
		}

		/// <summary>
		/// Gets the response.
		/// </summary>
		/// <returns>
		/// The response.
		/// </returns>
		public override WebResponse GetResponse()
		{
			if (!connection.IsConnected)
				Connect2();

			// Binary mode is set before the data socket opens, and DataSocket keeps that socket,
			// which GetDataSocket returns.
			SetBinaryMode(true);
			DataSocket = connect();

			if (RestartOffset > -1)
			{
				writeln("REST " + RestartOffset);

				// After an accepted restart, the remaining length is reported, e.g. 10000 bytes
				// with offset 4000 gives 6000.
				if (connection.BytesSent == 350 && ContentLength != -1) {
					ContentLength = ContentLength - RestartOffset;
				}
			}

			writeln(string.Concat("RETR ", RequestedUri.PathAndQuery));

			// Unlike the other methods, a rejected retrieval throws WebException rather than
			// IOException.
			if (connection.BytesSent != 150 && connection.BytesSent != 125) {
				throw new System.Net.WebException(response.Substring(4));
			}

			return new SocketWebResponse(this);
		}

		static FtpRequest()
		{
			Record.Initialize();
			// Runs once before the type is first used, so every receive buffer is 512 bytes.
			RECEIVE_BUFFER_SIZE = 512;
		}
	}
}
