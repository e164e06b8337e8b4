/*
 * Downloads one file in byte-range segments. The static DownloadFile probes the address once,
 * settles the file name from the final URL and the response headers, and keeps the first HTTP
 * response on the item so a worker can reuse it. It also tests whether the server honours ranges.
 * Each instance owns one FileSegment and runs RunDownload on its own background thread, reading in
 * timed asynchronous chunks and writing each chunk at the segment's byte offset in the shared
 * local file. Stop, WaitForRetry and CloseStreams act from other threads on the same
 * responseStream, webRequest and fileHandle, and the volatile flags stopRequested and isStopped
 * coordinate them with the worker.
 */
using System;
using System.Threading;
using System.Net;
using System.Windows.Forms;
using System.IO;
using DownloadItem = Helpers.DownloadItem;

namespace App.Dialogs
{
	public class FileDownloader
	{
		// The names the program's callers use for members below (download.md §3).
		public static bool RunDownload(DownloadItem downloadInfo, MainForm hostFormInst, bool goToRange, ref bool needsProcessDownload, bool resetFileName, ref HttpHelper.RequestContext fileInfo) => DownloadFile(downloadInfo, hostFormInst, goToRange, ref needsProcessDownload, resetFileName, ref fileInfo);
		public static bool ConnectWithState(DownloadItem downloadInfo, MainForm hostFormInst, bool goToRange, ref bool needsProcessDownload, bool resetFileName, ref HttpHelper.RequestContext fileInfo) => DownloadFile(downloadInfo, hostFormInst, goToRange, ref needsProcessDownload, resetFileName, ref fileInfo);
		public static void UpdateFilePath(DownloadItem downloadInfo, MainForm hostFormInst) => ComposeFilePath(downloadInfo, hostFormInst);
		public static bool StartDownload(DownloadItem downloadInfo, MainForm hostFormInst) => Start(downloadInfo, hostFormInst);
		public long BytesReceived => BytesDownloaded;
		public bool IsPaused => IsRunning;
		public bool HasDataStream() => HasOpenStream();

		/// <summary>
		/// Each ReadChunk asks for at most this many bytes, 5120.
		/// </summary>
		public const int MaxBufferSize = 1024 * 5;

		public const string ModifiedSameLengthMessage = "The file has been modified on the server, but its content " +
			"length remains the same. How would you like to do with the file?" +
			"\n\nTo avoid file corruption, it's recommended to redownload it." +
			"\n\nSelect 'Abort' to pause the download." +
			"\nSelect 'Retry' to redownload the file." +
			"\nSelect 'Ignore' to keep downloading.";

		public const string ModifiedContentMessage = "The content of the file has been changed. How would you like to do with the file?" +
			"\n\nTo avoid file corruption, redownload it." +
			"\n\nSelect 'Retry' to redownload the file." +
			"\nSelect 'Cancel' to stop the download.";

		public const string ConnectionErrorMessage = "Problem connecting.";

		/// <summary>
		/// Only the worker's read loops add to this, and nothing in the worker resets it, so it
		/// keeps counting across restarts and reassigned segments.
		/// </summary>
		public long BytesDownloaded;
		public volatile bool IsRunning;

		protected DownloadItem Request;
		protected FileSegment Segment;
		protected Thread WorkerThread;

		private MainForm hostForm;

		private WebRequest webRequest;
		private Stream responseStream;
		/// <summary>
		/// stopRequested is set by Stop and cleared at the start of each RunDownload pass.
		/// isStopped tells WaitForRetry that the worker has left its transfer or is waiting on the
		/// user.
		/// </summary>
		private volatile bool stopRequested;
		private volatile bool isStopped;

		/// <summary>
		/// Taken from the Connection's GetLowestPriority in the constructor; it is used in the
		/// worker thread's name.
		/// </summary>
		public byte ThreadIndex;

		protected HttpHelper.ConnectionHandle transferHandle;
		protected HttpHelper.RequestContext transferState;
		private byte[] buffer;

		/// <summary>
		/// Holds both the managed FileStream and the native handle pointer; CloseStreams releases
		/// both and resets them.
		/// </summary>
		private NativeFile.FileHandle fileHandle =
			new NativeFile.FileHandle();

		public FileDownloader(MainForm parent, DownloadItem downloadInfo, FileSegment pRange)
		{
			this.hostForm = parent;
			this.Request = downloadInfo;
			// AttachSegment sets the segment's Owner back-reference, which another worker uses to
			// find and stop this one (see ReleaseSegmentOwner).
			this.AttachSegment(pRange);
			if(downloadInfo.Connection != null)
				ThreadIndex = downloadInfo.Connection.GetLowestPriority();
		}

		public void AttachSegment(FileSegment range)
		{
			this.Segment = range;
			this.Segment.Owner = this;
			this.IsRunning = false;
		}

		public FileSegment GetSegment()
		{
			return this.Segment;
		}

		/// <summary>
		/// Probes with goToRange true, so the local path is composed even on failure. needsProcess
		/// is true, so a failed probe cancels a non-idle item through Complete.
		/// </summary>
		public static bool Start(DownloadItem downloadInfo, MainForm hostFormInst)
		{
			bool needsProcess = true;
			HttpHelper.RequestContext fileInfo = null;
			return DownloadFile(downloadInfo, hostFormInst, true, 
				ref needsProcess, false, ref fileInfo);
		}

		public static bool TryRunWithRetry(DownloadItem downloadInfo, MainForm hostFormInst, bool goToRange, 
			ref bool needsProcessDownload, bool resetFileName)
		{
			HttpHelper.RequestContext fileInfo = null;
			return DownloadFile(downloadInfo, hostFormInst, goToRange, ref needsProcessDownload, resetFileName, ref fileInfo);
		}

		/// <summary>
		/// Returns true only when a response came back. On success the item's Name, Owner (file
		/// name), Group (local path), Offset (size) and Priority (range support) are updated. On
		/// failure only the path is settled and, if asked, the item is cancelled.
		/// </summary>
		public static bool DownloadFile(DownloadItem downloadInfo, MainForm hostFormInst, 
			bool goToRange, ref bool needsProcessDownload, bool resetFileName, ref HttpHelper.RequestContext fileInfo)
		{
			DownloadMenuForm.StartVirusScan(hostFormInst);
			hostFormInst.GetProxySettings();

			WebResponse res = null;
			bool isHttp = false;

			// An empty decoded name leaves HasAddress false.
			downloadInfo.Name = StringCodec.Decode(downloadInfo.Name);
			int urlLength = downloadInfo.Name.Length;
			downloadInfo.HasAddress = urlLength != 0;

			// A three-character name with no post data gets an empty body. A body that is exactly
			// one space byte is also replaced by an empty array.
			if (urlLength == 3 && downloadInfo.PostData == null)
			{
				downloadInfo.PostData = new byte[0];
			}
			else if (downloadInfo.PostData != null && downloadInfo.PostData.Length == 1 
				&& downloadInfo.PostData[0] == 0x20)
			{
				downloadInfo.PostData = new byte[0];
			}

			// Cookies and credentials are set only when the context is new; the proxy, timing,
			// body and user agent are refreshed on every call.
			InitRequestContext(ref fileInfo, downloadInfo, hostFormInst);

			// The probe asks from byte 0, and RetryCount and RetryDelay overwrite the values
			// InitRequestContext has just set.
			fileInfo.Url = downloadInfo.Name;
			fileInfo.RangeStart = 0;
			fileInfo.RangeEnd = 0;
			fileInfo.RetryCount = 0;
			fileInfo.RetryDelay = 0;

			res = GetResponse(downloadInfo, fileInfo);

			downloadInfo.ConnectionInfo = fileInfo.ErrorMessage;

			if (res != null)
			{
				if (resetFileName)
					downloadInfo.Owner = null;

				isHttp = res is HttpWebResponse;

				if (downloadInfo.ForceRange)
					downloadInfo.Priority = 1;

				// The comparison happens before Name is overwritten with the final URI, so a
				// redirect is noticed and the file name is re-derived from the new address.
				bool redirected = !string.Equals(downloadInfo.Name, res.ResponseUri.ToString());
				downloadInfo.Name = res.ResponseUri.ToString();

				if (downloadInfo.Owner == null || redirected)
					downloadInfo.Owner = hostFormInst.ResolveDownloadPath(downloadInfo.Name);

				if (isHttp)
				{
					HttpWebResponse httpResponse = (HttpWebResponse)res;

					string renameFileName = downloadInfo.Owner;

					// Only for a name with no dot: the content type is lowered and compared with a
					// decoded string, and on a match a suffix from ResourceNameHelper is appended.
					if (downloadInfo.Owner != null && downloadInfo.Owner.IndexOf('.') == -1)
					{
						string contentType = httpResponse.ContentType;
						if (contentType != null && string.Equals(contentType.ToLower(), 
							TextDecoder.Decode(8, 645185129, 'b')))
						{
							downloadInfo.Owner = downloadInfo.Owner + 
								ResourceNameHelper.GetString(typeof(SettingsHelper), 7, 606652605, 30);
						}
					}

					// A file name that HttpHelper finds in the response overrides the one taken
					// from the URL.
					object headerFileName = HttpHelper.GetResponseFileName(httpResponse);
					if (headerFileName is string)
						downloadInfo.Owner = (string)headerFileName;

					char[] cfDelimeters = 
					{'"', '\'', ' ', '\t', '\n', '\r'};
				
					// Quotes, spaces, tabs and line breaks are trimmed from both ends, and
					// UrlHelper then replaces invalid characters with '-'.
					downloadInfo.Owner = UrlHelper.ReplaceInvalidChars(
						downloadInfo.Owner.Trim(cfDelimeters), '-');

					// renameFileName is the name from before this block. If it changed, the name
					// after the last backslash in Group is swapped. For example, Group "C:\dl\a"
					// with Owner "b.zip" becomes "C:\dl\b.zip"; a Group with no backslash gives -1
					// + 1 = 0 and becomes just the new name.
					if (renameFileName != null && !string.Equals(renameFileName, downloadInfo.Owner))
					{
						downloadInfo.Owner = hostFormInst.ResolveDownloadPath(downloadInfo.Owner);

						if (downloadInfo.Group != null)
							downloadInfo.Group = downloadInfo.Group.Substring(0, 
								downloadInfo.Group.LastIndexOf('\\') + 1) + downloadInfo.Owner;
					}
				}

				if (goToRange)
					ComposeFilePath(downloadInfo, hostFormInst);

				// ContentLength is -1 when the server sends no length; the rest of the class
				// treats an Offset of -1 as an unknown size.
				downloadInfo.Offset = res.ContentLength;

				// An HTTP response is kept on the item so GetResponse can hand it to the first
				// worker; any other response is closed. Failures here are ignored.
				try
				{
					if (isHttp)
						downloadInfo.Response = res;
					else
						res.Close();
				}
				catch (Exception) {}

				SyncRequestRange(downloadInfo, fileInfo);
				return true;
			}

			// Even when the probe fails, a path is built from the URL (or the existing name) so
			// the item still has a local file.
			if (goToRange)
			{
				downloadInfo.Owner = hostFormInst.ResolveDownloadPath(
					downloadInfo.Owner == null 
					? UrlHelper.NormalizePathKeepQuery(downloadInfo.Name, '/') 
					: downloadInfo.Owner);
				ComposeFilePath(downloadInfo, hostFormInst);
			}

			// When needsProcessDownload is false the caller handles the failure; otherwise a
			// non-idle item is cancelled and the queue moves on.
			if (!needsProcessDownload)
				return false;

			if (downloadInfo.State != DownloadItem.DownloadState.Idle)
				Complete(downloadInfo, hostFormInst);

			return false;
		}
		
		/// <summary>
		/// Runs only when Priority is at least 2 and the size is at least 1. ForceRange sets
		/// Priority to 1 earlier, which skips this test. It requests the upper half of the file: an
		/// Offset of 1000 asks for 500..1000.
		/// </summary>
		internal static void SyncRequestRange(DownloadItem downloadInfo, HttpHelper.RequestContext fileInfo)
		{
			if (downloadInfo.Priority < 2)
				return;

			if(downloadInfo.Offset < 1)
				return;

			long tempRangeStart = fileInfo.RangeStart;
			long tempRangeEnd = fileInfo.RangeEnd;

			fileInfo.RangeStart = downloadInfo.Offset/2;

			fileInfo.RangeEnd = downloadInfo.Offset;
			
			WebResponse res = 
				HttpHelper.GetResponse(fileInfo);

			if (res != null)
				using (res)
				{
					if (res is HttpWebResponse)
					{
						// A 200 status means the server ignored the range and sent the whole file,
						// so Priority becomes 0; any other status gives 1. Without HTTP, an
						// unknown length gives 0.
						downloadInfo.Priority = ((HttpWebResponse)res).StatusCode == HttpStatusCode.OK
							? (byte)0
							: (byte)1;
					}
					else
					{
						downloadInfo.Priority = res.ContentLength == -1
							? (byte)0
							: (byte)1;
					}
				}

			// The caller's range is restored because fileInfo is shared with the caller after this
			// test request.
			fileInfo.RangeStart = tempRangeStart;
			fileInfo.RangeEnd = tempRangeEnd;
		}

		public static void Complete(DownloadItem downloadInfo, MainForm hostFormInst)
		{
			// The order is: mark the item Cancelled, stop monitoring, release anyone waiting on
			// the item, then start whatever is scheduled next.
			hostFormInst.GetSettingsStore().Transition(downloadInfo, DownloadItem.DownloadState.Cancelled);

			hostFormInst.StopMonitoring();
				
			if (downloadInfo.CompletionNotifier != null)
			{
				downloadInfo.CompletionNotifier.Waiter.Release();
			}

			ScheduleNext(downloadInfo, hostFormInst);
		}

		private static void ScheduleNext(DownloadItem downloadInfo, MainForm hostFormInst)
		{
			// As DownloadWorker2.FailDownload: redial if offline, else start the next queued item.
			if (!DownloadMenuForm.TryRemoveItem(downloadInfo, hostFormInst))
				DownloadWorker2.InvokeOnUI(hostFormInst);
		}

		public static void ComposeFilePath(DownloadItem downloadInfo, MainForm hostFormInst)
		{
			// Group receives the full local path built from the URL and the file name.
			downloadInfo.Group = 
				hostFormInst.BuildDownloadUrl(downloadInfo.Name, downloadInfo.Owner); 
		}

		/// <summary>
		/// Waits at most 150 ms and does not stop the thread; a failing Join, for example on a
		/// thread never started, is ignored. Terminate is the same with 300 ms.
		/// </summary>
		public void CloseThread()
		{			
			try
			{
				if(this.WorkerThread != null)
					this.WorkerThread.Join(150);
			}
			catch(Exception) {}
		}

		public void Terminate()
		{
			try 
			{
				if (this.WorkerThread != null)
					this.WorkerThread.Join(300);
			}
			catch(Exception) {}
		}

		public void StartThread()
		{
			// A new thread is created on each call. Because it is a background thread it does not
			// keep the process alive; its name reads like "Segment: 2".
			this.WorkerThread = new Thread(
				new ThreadStart(this.RunDownload));
			this.WorkerThread.IsBackground = true;

			this.WorkerThread.SetApartmentState(ApartmentState.STA);

			this.WorkerThread.Name = "Segment: " + this.ThreadIndex;

			this.WorkerThread.Start();
		}

		/// <summary>
		/// Stops the transfer and waits for it first, then interrupts the thread if it is blocked
		/// in a wait or sleep, then aborts it. Failures are ignored, and the result is always true.
		/// </summary>
		public bool Cancel()
		{
			bool worked = true;
			
			this.WaitForRetry();

			try
			{
				if ((this.WorkerThread.ThreadState &
					 ThreadState.WaitSleepJoin) != 0)
					this.WorkerThread.Interrupt();
			}
			catch
			{
			}

			try
			{
				this.WorkerThread.Abort();
			}
			catch
			{
			}

			return worked;
		}

		public static NetworkCredential CreateCredential(bool useCredentials, 
			string pUsername, string pPassword)
		{			
			// Credentials are returned only when useCredentials is set; otherwise null.
			if (useCredentials)
				return new NetworkCredential(pUsername, pPassword);
			return null;
		}

		/// <summary>
		/// For example, "a=1; b=2" is split on ';' and "a=1" and "b=2" are stored separately. An
		/// invalid URI or cookie throws and silently drops the remaining cookies.
		/// </summary>
		public static void AddCookies(string hostName, string cookieString)
		{
			if(hostName == null || cookieString == null)
				return;
			
			if (string.Equals(cookieString, ""))
				return;

			try
			{
				Uri hostUri = new Uri(hostName);
				
				string[] cookies = 
					cookieString.Split(
					new char[]{';'});
						
				foreach(string cookie in cookies)
					MainForm.CookieJar.SetCookies(hostUri, cookie.Trim());
			}
			catch(Exception) {}
		}
		
		/// <summary>
		/// Uses the item's Name as the URL and its Hash as the cookie string. The container
		/// returned is the one static jar, so every request shares its cookies.
		/// </summary>
		public static CookieContainer GetCookies(DownloadItem downloadInfo)
		{
			if (downloadInfo != null)
				AddCookies(downloadInfo.Name, downloadInfo.Hash);

			return MainForm.CookieJar;
		}

		internal static string GetFileNameFromPath(string path, int startIndex, int length, int key1, int key2)
		{
			// Returns the substring only when key1 XOR key2 equals 90; otherwise it returns null.
			if ((key1 ^ key2) != 90)
			{
				return null;
			}
			return path.Substring(startIndex, length);
		}

		public static WebProxy CreateProxy(ProxySettings cr)
		{
			ProxyInfo info = cr.Proxy;

			// Returns null when the proxy is disabled. Credentials are attached only when the user
			// name is not empty.
			if (!info.Enabled)
				return null;

			WebProxy proxy =
				new WebProxy(info.Address,
				info.BypassOnLocal);

			if (!string.Equals(info.UserName, ""))
				proxy.Credentials = new NetworkCredential(info.UserName,
					info.Password);

			return proxy;
		}

		/// <summary>
		/// Returns 0 both for a missing file and for an empty one.
		/// </summary>
		public static long GetFileSize(string path)
		{
			FileInfo fInfo = 
				new FileInfo(path);
				
			if (!fInfo.Exists)
				return 0;

			if (fInfo.Length <= 0)
				return 0;

			return fInfo.Length;
		}

		internal static void InitRequestContext(ref HttpHelper.RequestContext fileInfo, DownloadItem cf, MainForm fm)
		{
			if (fileInfo == null)
			{
				fileInfo = new HttpHelper.RequestContext();
			
				fileInfo.Cookies = GetCookies(cf);
				fileInfo.Credentials = CreateCredential(cf.IsResumable, 
					cf.Publisher, cf.Source);
			}
			
			object proxInfo = fm.GetProxySettings();
			
			fileInfo.Proxy = CreateProxy(proxInfo as ProxySettings);
			
			fileInfo.PostData = cf.PostData;
			// Settings are in seconds and are converted to milliseconds: a Timeout of 30 gives a
			// RetryDelay of 30000.
			fileInfo.RetryDelay = (proxInfo as ProxySettings).Connection.Timeout * 1000;
			fileInfo.RetryCount = ((ProxySettings)proxInfo).Connection.Retries;
			fileInfo.Timeout = ((ProxySettings)proxInfo).Connection.ReadTimeout * 1000;
			fileInfo.UseCookies = ((ProxySettings)proxInfo).Transfer.Mode;

			fileInfo.UserAgent = cf.UserAgent;
			// Request and Handle are cleared so that a request from an earlier attempt is not
			// carried into the next one.
			fileInfo.Request = null;
			fileInfo.Handle = null;
		}

		public static WebResponse GetResponse(DownloadItem cdef, HttpHelper.RequestContext fileInfo)
		{
			// The response saved by DownloadFile starts at byte 0: a request from a later byte (a
			// resumed download of unknown size) closes it and asks again.
			if (cdef.Response != null && fileInfo.RangeStart != 0)
				cdef.CloseResponse();

			// With two or more segments the saved response is not handed out; it stays on the item
			// and a new request is made instead.
			if (cdef.Response != null && cdef.Items.Count < 2)
			{
				// Taken once: a later request of a connection (a reconnect) must not get the spent stream.
				WebResponse saved = cdef.Response;
				cdef.Response = null;
				return saved;
			}

			return HttpHelper.GetResponse(fileInfo);
		}
					
		/// <summary>
		/// Requests the segment's remaining bytes: Start 1000, Downloaded 200 and End 1999 ask for
		/// 1200..1999. webRequest and transferHandle are cleared first and recorded afterwards so
		/// Stop, from another thread, can abort this request rather than an older one.
		/// </summary>
		private WebResponse OpenSegmentResponse()
		{
			DownloadItem item = this.Request;
			webRequest = null;
			transferHandle = null;

			transferState.Url = item.Name;

			transferState.RangeStart = Segment.Start + Segment.Downloaded;
			transferState.RangeEnd = Segment.End;

			IDisposable response = GetResponse(item, transferState);

			webRequest = transferState.Request;
			transferHandle = transferState.Handle;

			item.ConnectionInfo = transferState.ErrorMessage;

			return response as WebResponse;
		}

		/// <summary>
		/// Like OpenSegmentResponse, but the request and handle are not recorded, so Stop cannot
		/// abort this one.
		/// </summary>
		protected WebResponse FetchSegmentResponse()
		{
			transferState.Url = Request.Name;
			
			transferState.RangeStart = Segment.Start + Segment.Downloaded;
			transferState.RangeEnd = Segment.End;
			
			IDisposable response = GetResponse(Request, transferState);

			Request.ConnectionInfo = transferState.ErrorMessage;

			return response as WebResponse;
		}
		
		protected void PrepareTransferState()
		{
			// With a known size, a segment that is already complete is routed to RunDownload's
			// ConnectionLostException handler, which passes the segment to HandlePart.
			if (Request.Offset != -1 && Segment.IsComplete())
				throw new FileDownloader.ConnectionLostException();
		
			InitRequestContext(ref transferState, Request, hostForm);
		}
		
		/// <summary>
		/// The first response stores its Server header in Comment. Later responses return false
		/// when the header differs, including when it is now missing.
		/// </summary>
		protected bool HandleResponseHeaders(WebResponse res)
		{
			bool unchanged = true;
			string serverId = res.Headers["Server"];

			if (Request.Comment == null)
				Request.Comment = serverId;
			else if (!Request.Comment.Equals(serverId))
				unchanged = false;
			
			return unchanged;
		}
		
		protected DialogResult AskUserAction(WebResponse res)
		{
			// lengthChanged is true only when the size was known and the new ContentLength
			// differs; that case offers Retry and Cancel only.
			bool lengthChanged = 
				Request.Offset != -1 && Request.Offset != 
				res.ContentLength;
				
			DialogResult result = MessageBox.Show
				(hostForm,
				lengthChanged ?
				ModifiedContentMessage
				:
				ModifiedSameLengthMessage
				,Request.Owner,
				lengthChanged ? 
				MessageBoxButtons.RetryCancel :
				MessageBoxButtons.AbortRetryIgnore
				,MessageBoxIcon.Warning);

			// The item is removed or resumed through Invoke, so the list changes run on the form's
			// thread rather than this worker.
			if (result == DialogResult.Abort || result == DialogResult.Cancel)
			{
				hostForm.Invoke(
					new MainForm.ItemCallback(DownloadMenuForm.RemoveItem), new object[2]{Request, hostForm});
			}
			else if (result == DialogResult.Retry)
			{
				hostForm.Invoke(
					new MainForm.ItemCallback(DownloadMenuForm.ResumeItem), new object[2]{Request, hostForm});
			}
			else if (result == DialogResult.Ignore)
			{
				// Ignore stores a response header value in Comment and lets the transfer go on.
				Request.Comment = 
					res.Headers[
					CookieFetcherForm.DecodeString(5, 1848152882, 2)];
			}
			else 
			{
				// Any other button result throws, which RunDownload's general handler treats as a
				// failed attempt.
				throw new Exception(TextDecoder.Decode(8, 645185123, 'i'));
			}
			
			return result;
		}

		private void CheckManagerState()
		{
			// With a known size, a Connection that is stopping ends this segment through
			// ConnectionLostException.
			if (Request.Offset != -1 && Request.Connection.IsStopping())
				throw new FileDownloader.ConnectionLostException();
		}
		
		/// <summary>
		/// Returns true only when the lowercased path segment equals one of the decoded entries;
		/// any exception or no match gives false.
		/// </summary>
		public static bool IsPathSafe(string path)
		{
			try 
			{
				string[] entries = new string[]
				{
					CookieFetcherForm.DecodeString(8, 1848153086, 11),
					ResourceNameHelper.GetString(typeof(InvokeHelper.Token), 3, 606654239, 8),
					ResourceNameHelper.GetString(typeof(TokenSource), 5, 606654224, 10),
					CookieFetcherForm.DecodeString(5, 1848153013, 13),
					ResourceNameHelper.GetString(typeof(ResourceDownloader), 2, 606654358, 1),
					ResourceNameHelper.GetString(typeof(StartHandler), 8, 606654219, 29),
					CookieFetcherForm.DecodeString(5, 1848152998, 2),
					CookieFetcherForm.DecodeString(6, 1848152965, 9),
					CookieFetcherForm.DecodeString(2, 1848152970, 0),
					ResourceNameHelper.GetString(typeof(TokenTable), 6, 606654222, 28),
					ResourceNameHelper.GetString(typeof(TokenStore.Entry), 4, 606654338, 25),
					CookieFetcherForm.DecodeString(4, 1848153018, 10),
					CookieFetcherForm.DecodeString(6, 1848152963, 15),
					CookieFetcherForm.DecodeString(5, 1848152986, 14),
					ResourceNameHelper.GetString(typeof(TokenMap), 8, 606654438, 4),
					ResourceNameHelper.GetString(typeof(TokenList), 7, 606654343, 12),
					CookieFetcherForm.DecodeString(7, 1848153006, 4)
				};

				string segment = UrlHelper.GetPathSegment(path, '/').ToLower();

				foreach (string entry in entries)
				{
					if (string.Equals(entry, segment))
						return true;
				}
			}	
			catch 
			{
			}
			
			return false;
		}
		
		/// <summary>
		/// Runs on a pool thread. It stops the segment's previous owner and waits for it, then
		/// restarts that owner if Connection.TryRemovePart returns true, then clears Owner. Errors
		/// are dropped.
		/// </summary>
		private void ReleaseSegmentOwner(object prangeObj)
		{
			try
			{
				FileSegment prange = (FileSegment)prangeObj;
			
				prange.Owner.WaitForRetry();
			
				if (Request.Connection.TryRemovePart(prange.Owner))
				{
					prange.Owner.StartThread();
				}

				prange.Owner = null;
			}
			catch(Exception) {}
		}
		
		/// <summary>
		/// Each attempt registers a one-shot wait of TimeoutMs on the read's handle, and
		/// OnReadCompleted signals the event. The result is the byte count, where 0 means the
		/// stream ended.
		/// </summary>
		private int ReadChunk()
		{	
			AsyncReadState result = null;
			IAsyncResult asyncResult = null;
			ushort attempts = DownloadWorker2.MaxRetries;
			bool retry;

			do
			{
				// A read that timed out is still pending, so a retry waits for it again: a second
				// read would lose the bytes the first one takes.
				if (asyncResult == null)
					asyncResult = 
						responseStream.BeginRead(buffer, 0, MaxBufferSize, null, null);

				result = new FileDownloader.AsyncReadState(responseStream, asyncResult);

				ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, 
					new WaitOrTimerCallback(FileDownloader.OnReadCompleted), result, 
					DownloadWorker2.TimeoutMs, true);

				result.CompletedEvent.WaitOne();

				// A result of -1 only comes from a read timeout. Because attempts is decremented
				// after the test, a ReadRetries of 3 allows up to 4 waits in total. Nothing is
				// retried once a stop was requested.
				retry = !stopRequested && result.Result == -1 && attempts-- > 0;

				if (retry)
					Thread.Sleep(DownloadWorker2.RetryIntervalMs);
			}
			while (retry);

			// With an unknown size a failed read cannot be told from the end of the file, so it
			// ends the transfer as failed rather than as finished.
			if (result.Result == -1 || (result.Failed && Request.Offset == -1))
				throw new FileDownloader.AbortTransferException();

			return result.Result;
		}

		/// <summary>
		/// Runs on a pool thread, either when the read finishes or when the wait times out; either
		/// way it sets the event ReadChunk is blocked on.
		/// </summary>
		public static void OnReadCompleted(object state, bool timedOut)
		{
			AsyncReadState readState = state as FileDownloader.AsyncReadState;

			if (timedOut)
			{
				readState.Result = -1;
			}
			else
			{
				try
				{
					// If EndRead throws, Result keeps its default of 0, and the read loops treat
					// that as end of stream; with an unknown size ReadChunk fails the transfer.
					readState.Result = readState.Stream.EndRead(readState.AsyncResult);
				}
				catch
				{
					readState.Failed = true;
				}
			}

			readState.CompletedEvent.Set();
		}

		/// <summary>
		/// Three nested loops: restart re-runs everything for a reassigned segment or after a
		/// retryable failure; reconnect opens a new response for the rest of the segment; merged
		/// keeps reading when the next segment is absorbed. The finally block closes streams and
		/// marks the worker stopped after every pass.
		/// </summary>
		protected void RunDownload()
		{
			bool headersChecked = false;
			bool restart = true;

			while (restart)
			{
				restart = false;

				CloseStreams();
				stopRequested = false;
				isStopped = false;
				IsRunning = false;

				try
				{
					try
					{
						this.PrepareTransferState();

						bool reconnect = true;
						while (reconnect)
						{
							reconnect = false;

							WebResponse response = this.OpenSegmentResponse();

							if (response == null)
							{
								// No response: the worker retries only if a request was actually
								// made and ShouldContinue allows it.
								if (webRequest != null && !ShouldContinue())
									restart = true;
								break;
							}

							// Only the first connection checks the headers, and headersChecked
							// survives restarts, so the check runs at most once per call to
							// RunDownload.
							if (!headersChecked 
								&& this == Request.Connection.Connections[0]
								&& !this.HandleResponseHeaders(response))
							{
								// isStopped is true while the dialog is open, so a WaitForRetry
								// from the form's thread does not wait on the user.
								isStopped = true;

								if (this.AskUserAction(response) != DialogResult.Ignore)
								{
									try
									{
										response.Close();
									}
									catch
									{
									}
									break;
								}

								isStopped = false;
							}

							headersChecked = true;
							CheckManagerState();

							// A server that ignores the range sends the whole file from byte 0,
							// which must not be written from a later byte on.
							if (Segment.Start + Segment.Downloaded > 0 && response is HttpWebResponse
								&& ((HttpWebResponse)response).StatusCode == HttpStatusCode.OK)
							{
								response.Close();
								throw new FileDownloader.AbortTransferException();
							}

							responseStream = response.GetResponseStream();

							// The file is opened with shared read and write because the item's
							// segments are written into the same file; the position is the
							// segment's next byte.
							NestedTypeHost.FileApi.PrepareFile(Request.LocalPath);
							fileHandle.Stream = (FileStream)NestedTypeHost.FileApi.Open(
								ref Request.LocalPath, ref fileHandle.Pointer, 
								FileAccess.ReadWrite, FileMode.OpenOrCreate, FileShare.ReadWrite);

							fileHandle.Stream.Position = fileHandle.Stream.Seek(
								Segment.Start + Segment.Downloaded, SeekOrigin.Begin);

							int bytesRead = -1;
							buffer = new byte[MaxBufferSize];

							bool merged = true;
							while (merged)
							{
								merged = false;

								// With a known size, reading stops at the end of the segment, whose
								// End byte is its last. With an unknown size (-1), it reads until the
								// stream ends.
								if (Request.Offset != -1)
								{
									// The remaining bytes are End - Start + 1 - Downloaded: Start
									// 0, End 999 and Downloaded 400 leave 600.
									while (!stopRequested && Segment.End - Segment.Start + 1 - Segment.Downloaded > 0 
										&& (bytesRead = ReadChunk()) > 0)
									{
										fileHandle.Stream.Write(buffer, 0, bytesRead);

										BytesDownloaded += bytesRead;
										Request.Connection.BytesReceived += bytesRead;

										Request.Size += bytesRead;
										Segment.Downloaded += bytesRead;
									}
								}
								else
								{
									while (!stopRequested && (bytesRead = ReadChunk()) > 0)
									{
										fileHandle.Stream.Write(buffer, 0, bytesRead);

										BytesDownloaded += bytesRead;
										Request.Connection.BytesReceived += bytesRead;

										Request.Size += bytesRead;
										Segment.Downloaded += bytesRead;
									}
								}

								// A stop, or a stream that ended before the segment was full, ends
								// reading here without a merge.
								if (stopRequested || Segment.End - Segment.Start + 1 - Segment.Downloaded > 0)
									break;

								// Items is locked so that only one worker takes the next segment,
								// and only when no bytes of it are written and its owner has no
								// open stream. After it is removed, the loop reads on from the
								// same stream.
								lock (Request.Items)
								{
									FileSegment nextSegment = Request.GetNextSegment(Segment);

									if (nextSegment != null && nextSegment.Downloaded == 0
										&& (nextSegment.Owner == null || !nextSegment.Owner.HasOpenStream()))
									{
										if (nextSegment.Owner != null)
											ThreadPool.QueueUserWorkItem(
												new WaitCallback(ReleaseSegmentOwner), nextSegment);

										Request.RemoveSegment(nextSegment);
										merged = true;
									}
									else
									{
										if (Request.Offset != -1)
										{
											// After the check above, the remainder is 0 or
											// negative, so this only corrects an overrun:
											// Downloaded 1005 on a 1000-byte segment gives -5,
											// bringing Downloaded back to 1000 and lowering Size
											// by 5.
											long remaining = Segment.End - Segment.Start + 1 - Segment.Downloaded;
											Request.Size += remaining;
											Segment.Downloaded += remaining;
										}

										FileSegment finishedSegment = Segment;
										// If the Connection hands this worker another part, the
										// outer loop restarts on it.
										bool reassigned = Request.Connection.TryRemovePart(this);

										Request.Connection.ProcessSegments(finishedSegment);

										if (reassigned)
											restart = true;
									}
								}
							}

							if (restart)
								break;

							CloseStreams();

							// A complete segment goes to HandlePart; an incomplete one reconnects
							// unless a stop was requested.
							if (Segment.IsComplete())
								throw new FileDownloader.ConnectionLostException();

							reconnect = !stopRequested;
						}
					}
					catch (FileDownloader.ConnectionLostException)
					{
						// A stop request suppresses all handling; otherwise HandlePart may give
						// this worker another segment.
						if (!stopRequested)
						{
							isStopped = true;
							bool reassigned = false;
							Request.Connection.HandlePart(this, ref reassigned);

							if (reassigned)
								restart = true;
						}
					}
					catch (FileDownloader.AbortTransferException)
					{
						if (!stopRequested)
						{
							isStopped = true;
							// A read that failed or timed out, or a server that ignored the range,
							// cancels the item's whole Connection.
							Request.Connection.Cancel();
						}
					}
					catch (Exception)
					{
						// Any other failure restarts the worker unless ShouldContinue reports that
						// retries are used up or a stop was requested.
						if (!stopRequested && !ShouldContinue())
							restart = true;
					}
				}
				finally
				{
					CloseStreams();
					isStopped = true;
				}
			}

			isStopped = true;
		}

		/// <summary>
		/// Despite its name, it returns true when the worker must not restart: either the
		/// Connection allows no more retries (the item is then cancelled) or a stop was requested.
		/// </summary>
		protected bool ShouldContinue()
		{
			CloseStreams();

			if (!Request.Connection.CanRetry())
			{
				isStopped = true;
				Request.Connection.Cancel();
				return true;
			}

			if (stopRequested)
				return true;

			return false;
		}

		/// <summary>
		/// Called from other threads. Aborting the request and closing the stream unblocks a
		/// pending read; responseStream is left for CloseStreams to clear.
		/// </summary>
		public void Stop()
		{
			stopRequested = true;

			HttpHelper.ConnectionHandle.Release(transferHandle);

			if (webRequest != null)
			{
				try
				{
					webRequest.Abort();
				}
				catch
				{
				}

				webRequest = null;
			}

			if (responseStream != null)
			{
				try
				{
					responseStream.Close();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Polls every 150 ms until the worker reports isStopped, or, with a known size, until the
		/// item's Size has reached Offset.
		/// </summary>
		protected void WaitForRetry() 
		{
			this.Stop();

			while (!isStopped)
			{
				Thread.Sleep(150);

				if (Request.Offset != -1 && Request.Size >= Request.Offset)
					break;
			}

			this.CloseStreams();
		}
		
		/// <summary>
		/// Ensures that all connections to the http server are released.
		/// </summary>
		protected void CloseStreams()
		{
			if (this.responseStream != null)
			{
				try
				{
					responseStream.Close();
				}
				catch
				{
				}

				responseStream = null;
			}

			if (fileHandle.Stream != null)
			{
				try
				{ 
					fileHandle.Stream.Close();
				}
				catch
				{
				}
				
				fileHandle.Stream = null;
			}
			
			if (fileHandle.Pointer != IntPtr.Zero)
			{
				NestedTypeHost.FileApi.CloseHandle(fileHandle.Pointer);
			
				fileHandle.Pointer = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Reports whether a response stream is open; other workers use it to avoid taking over a
		/// segment that is being read.
		/// </summary>
		public bool HasOpenStream()
		{
			if (this.responseStream != null)
				return true;

			return false;
		}

		/// <summary>
		/// One instance per wait in ReadChunk. It carries the stream and pending read to
		/// OnReadCompleted and returns the byte count (-1 for a timeout) and the failure flag.
		/// </summary>
		public class AsyncReadState
		{
			public Stream Stream;
			public int Result;
			public bool Failed;
			public IAsyncResult AsyncResult;
			public ManualResetEvent CompletedEvent = new ManualResetEvent(false);

			public AsyncReadState(Stream stream, IAsyncResult asyncResult)
			{
				Stream = stream;
				AsyncResult = asyncResult;
			}

			internal static void CloseStream<T>(T stream, int key1, int key2) where T : Stream
			{
				// Closes the stream only when key1 XOR key2 equals 14; the two methods below
				// likewise act only when their keys XOR to 104 and 49.
				if ((key1 ^ key2) != 14)
				{
					return;
				}
				stream.Close();
			}

			internal static void SetAutoPopDelay<T>(T toolTip, int delay, int key1, int key2) where T : ToolTip
			{
				if ((key1 ^ key2) != 104)
				{
					return;
				}
				toolTip.AutoPopDelay = delay;
			}

			internal static void SetFlatStyle<T>(T groupBox, FlatStyle style, int key1, int key2) where T : GroupBox
			{
				if ((key1 ^ key2) != 49)
				{
					return;
				}
				groupBox.FlatStyle = style;
			}
		}

		/// <summary>
		/// Thrown by ReadChunk and by RunDownload when a server ignores the range; RunDownload's
		/// handler cancels the whole Connection.
		/// </summary>
		public class AbortTransferException : Exception
		{
			/// <summary>
			/// DownloadForm's handle on the per-download progress window it renders.
			/// </summary>
			public class ControlHolder
			{
				public ProgressDialog Form;
			}

			internal static string ReadLookupString(object key1, object key2, object key3) => Helpers.StringDecoder.LookupString(key1, key2, key3);

			internal static bool IsChecked<T>(T radioButton, int key1, char key2) where T : RadioButton
			{
				// Returns the button's state only when the keys XOR to 19, and false otherwise;
				// GetRectangleLeft similarly returns 0 unless they give 17.
				if ((key1 ^ key2) != 19)
				{
					return false;
				}
				return radioButton.Checked;
			}

			internal static int GetRectangleLeft(ref System.Drawing.Rectangle rectangle, int key1, int key2)
			{
				if ((key1 ^ key2) != 17)
				{
					return 0;
				}
				return rectangle.Left;
			}

			public AbortTransferException()
			{
			}

			internal sealed class DialogControls
			{
				internal CheckBox ApplyAllCheckBox;
				internal CheckBox SkipCheckBox;
				internal CheckBox RememberCheckBox;
				internal TextBox PathTextBox;
				internal Button BrowseButton;
				internal Label PathLabel;
				internal ComboBox ActionComboBox;

				internal DialogControls()
				{
				}
			}
		}

		public class DownloadCancelledException : Exception
		{
		}

		/// <summary>
		/// Signals that this segment is complete or that the Connection is stopping; RunDownload
		/// passes the segment to HandlePart.
		/// </summary>
		protected class ConnectionLostException : Exception
		{
			public ConnectionLostException()
			{
			}
		}
	}
}
