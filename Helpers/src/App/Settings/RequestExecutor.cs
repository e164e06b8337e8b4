/*
 * Builds and sends web requests with manual redirect following, retries, timeouts, byte ranges,
 * credentials and cookies, and pulls a name out of a response header. ExecuteRequest drives
 * everything from a RequestState. It creates and configures each request, then waits for the
 * response through an AsyncOperation that OnResponseWaitCompleted finishes on a thread-pool
 * thread, and loops on redirects. SetRangeHeader uses the reflected headerAddMethod so ranges past
 * the int range can still be written. RequestState also parses user-entered header text, and Reset
 * releases a state's wait handle and request.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;

namespace App.Settings
{
    public class RequestExecutor
    {
		/// <summary>
		/// Non-public instance method of WebHeaderCollection, looked up once in the static
		/// constructor; SetRangeHeader calls it with a name and a value, so the lookup must succeed
		/// for ranges to be written.
		/// </summary>
		private static MethodInfo headerAddMethod;

		static RequestExecutor()
		{
			OptionsPanel.EnsureResolverHooked();
			headerAddMethod = typeof(WebHeaderCollection).GetMethod(ExceptionMessages.DecodeString(4L, 315538799, 8), BindingFlags.Instance | BindingFlags.NonPublic);
		}

		public RequestExecutor()
		{
		}

		public static string ParseHeaderValue(WebResponse response)
		{
			HttpWebResponse httpResponse = response as HttpWebResponse;
			if (httpResponse == null)
			{
				return null;
			}
			// Null is returned for non-HTTP responses or when this header is absent.
			string header = httpResponse.Headers[StringTable.DecodeString(typeof(ToolBarController), 7, 606651153, 24)];
			if (header == null)
			{
				return null;
			}
			// The ';'-separated parts are checked in order, and the first part that yields a value
			// decides the result.
			string[] parts = header.Split(';');
			for (int i = 0; i < parts.Length; i++)
			{
				string part = parts[i].Trim();
				string value = null;
				// A part is read from index 9 only when it starts with the first prefix and its
				// tenth character is not '='; otherwise it is tried against the second prefix and
				// read from index 10.
				if (!part.StartsWith(ExceptionMessages.DecodeString(4L, 315538742, 5)) || (part.Length > 9 && part[9] == '='))
				{
					if (part.StartsWith(StringTable.DecodeString(typeof(MainForm.MenuAction), 0, 606651232, 22)))
					{
						value = part.Substring(10);
						int quote = value.IndexOf('\'');
						// Drops everything up to two adjacent single quotes: for "x''name", quote
						// is 1, value[2] is a quote and 3 < 7, so value becomes "name".
						if (quote != -1 && quote + 2 < value.Length && value[quote + 1] == '\'')
						{
							value = value.Substring(quote + 2);
						}
					}
				}
				else if (part.Length > 9)
				{
					value = part.Substring(9);
				}
				if (value == null)
				{
					continue;
				}
				value = value.Trim('"', ' ');
				// This value ends the search with null rather than trying later parts.
				if (value.Equals(UrlFetchForm.DecodeString(8, 1848154101, 7)))
				{
					return null;
				}
				// Quotes and whitespace are trimmed again before the text goes to SanitizeFileName
				// with '-' as its second argument.
				return UriPathHelper.SanitizeFileName(value.Trim('"', '\'', ' ', '\t', '\n', '\r'), '-');
			}
			return null;
		}

		public static void EnableLenientHeaders(bool enabled)
		{
			try
			{
				Type type = typeof(HttpWebRequest);
				// Sets a non-public flag on an object held in a static non-public field of
				// HttpWebRequest; if that object is null, a static non-public method is invoked
				// first to fill it. Any reflection failure is swallowed, so the call then does
				// nothing.
				FieldInfo sectionField = type.GetField(UrlFetchForm.DecodeString(5, 1848152501, 12), BindingFlags.NonPublic | BindingFlags.Static);
				object section = sectionField.GetValue(null);
				if (section == null)
				{
					type.GetMethod(StringTable.DecodeString(typeof(DynamicAccessorFactory), 5, 606651254, 20), BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
					section = sectionField.GetValue(null);
				}
				FieldInfo flagField = section.GetType().GetField(ToolBarController.DecodeString(2, 1264503625, typeof(CanvasView)), BindingFlags.Instance | BindingFlags.NonPublic);
				flagField.SetValue(section, enabled);
			}
			catch (Exception)
			{
			}
		}

		public static void SetRangeStart(HttpWebRequest request, long from)
		{
			SetRangeHeader(request, from, -1L);
		}

		public static void SetRangeHeader(HttpWebRequest request, long from, long to)
		{
			if (request == null)
			{
				throw new ArgumentNullException(ConfigPanel.DecodeString(366543619, 12L, 4));
			}
			if (from < 0L)
			{
				throw new ArgumentOutOfRangeException(TimedWebClient.DecodeString(19, 183006860, 8), ExceptionMessages.DecodeString(12L, 315538695, 8));
			}
			// A 'to' below 'from' becomes -1, an open-ended range, so SetRangeHeader(r, 100, 50)
			// writes the same header as SetRangeStart(r, 100).
			if (to < from)
			{
				to = -1L;
			}
			string name = ConfigPanel.DecodeString(366543637, 0L, 1);
			string value = string.Format(TimedWebClient.DecodeString(25, 183006911, 3), from, to == -1L ? UrlFetchForm.DecodeString(2, 1848154111, 10) : to.ToString());
			headerAddMethod.Invoke(request.Headers, new object[]
			{
				name,
				value
			}
			);
		}

		public static WebResponse ExecuteRequest(RequestState state)
		{
			// At most 15 redirect hops are followed; if Timeout is zero or negative the loop never
			// runs and null is returned with no ErrorMessage.
			byte redirects = 15;
			WebResponse response = null;
			// With RetryCount 2, failures take retries to 1, 0, then -1, so three attempts are
			// made before the error is reported; the counter is shared by all hops and not reset
			// after a redirect.
			short retries = (short)state.RetryCount;
			string credentialHost = null;
			while (state.Timeout > 0 && redirects > 0)
			{
				// A previous response exists only after a redirect, so the old request is aborted
				// and its response closed before the next hop is created.
				if (response != null)
				{
					if (state.Request != null)
					{
						try
						{
							state.Request.Abort();
						}
						catch
						{
						}
					}
					try
					{
						response.Close();
					}
					catch
					{
					}
				}
				try
				{
					state.Request = WebRequest.Create(state.Url);
				}
				catch (Exception ex)
				{
					state.ErrorMessage = ex.Message;
					return null;
				}
				HttpWebRequest httpRequest = state.Request as HttpWebRequest;
				if (httpRequest != null)
				{
					// Automatic redirects are off so this loop follows them itself, applying the
					// credential host check and the hop limit.
					httpRequest.AllowAutoRedirect = false;
					httpRequest.Pipelined = true;
					httpRequest.KeepAlive = true;
					httpRequest.ProtocolVersion = new Version(1, 1);
					FolderBrowserControl.SetRequestHeaders(httpRequest, state.Accept, 'έ', 953);
					FolderBrowserControl.SetRequestHeaders(httpRequest, UrlFetchForm.DecodeString(6, 1848152601, 9), 'B', 87);
					httpRequest.Headers.Add(Shared.LookupString(1132628763, null, 8), ToolBarController.DecodeString(0, 1264502946, typeof(TextBundle)));
					httpRequest.Headers.Add(SettingsControl.DecryptString(7, 645183733, '8'), ToolBarController.DecodeString(0, 1264502946, typeof(RegistryFlags)));
					httpRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
					// Despite its name, this flag controls only whether state.Cookies is attached
					// here and refilled from the response later.
					if (state.AutomaticDecompression)
					{
						httpRequest.CookieContainer = state.Cookies;
					}
				}
				// Only RangeStart is sent; a nonzero RangeEnd merely counts as requesting a range,
				// and a negative start is clamped to 0.
				if (state.RangeStart != 0L || state.RangeEnd != 0L)
				{
					if (state.RangeStart < 0L)
					{
						state.RangeStart = 0L;
					}
					if (httpRequest != null)
					{
						// AddRange takes an int, so a start above int.MaxValue goes through
						// SetRangeHeader as an open-ended range.
						if (state.RangeStart <= 2147483647L)
						{
							httpRequest.AddRange((int)state.RangeStart);
						}
						else
						{
							SetRangeHeader(httpRequest, state.RangeStart, -1L);
						}
					}
					else if (!(state.Request is FtpRequest) && state.Request.GetType().ToString() == Shared.LookupString(1132628736, null, 4))
					{
						// For one non-HTTP request type, matched by its type name, the start
						// offset is set through a reflected property.
						state.Request.GetType().InvokeMember(ConfigPanel.DecodeString(366543660, 15L, 0), BindingFlags.SetProperty, null, state.Request, new object[] { state.RangeStart });
					}
				}
				// The first request's host is remembered, and credentials are sent only while the
				// host matches it case-insensitively, so a redirect to another host goes without
				// them.
				if (credentialHost == null)
				{
					credentialHost = state.Request.RequestUri.Host;
				}
				if (state.Credentials != null && string.Equals(state.Request.RequestUri.Host, credentialHost, StringComparison.OrdinalIgnoreCase))
				{
					state.Request.Credentials = state.Credentials;
				}
				if (state.Proxy != null)
				{
					state.Request.Proxy = state.Proxy;
				}
				try
				{
					// With a body present, the method and content type are replaced and the whole
					// body is written, with ContentLength set to its exact size.
					if (httpRequest != null && state.RequestBody != null)
					{
						httpRequest.Method = UrlFetchForm.DecodeString(7, 1848154037, 6);
						httpRequest.ContentType = RegistryBackup.LookupString(2036986435, '\u0019', 5, typeof(ResourceAnchor));
						httpRequest.ContentLength = state.RequestBody.Length;
						Stream stream = null;
						try
						{
							stream = httpRequest.GetRequestStream();
							stream.Write(state.RequestBody, 0, state.RequestBody.Length);
						}
						finally
						{
							if (stream != null)
							{
								stream.Close();
							}
						}
					}
					// This path enforces state.Timeout through a registered wait; the synchronous
					// branch is taken only for non-HTTP requests on a runtime with major version
					// 1.
					if (httpRequest != null || Environment.Version.Major != 1)
					{
						IAsyncResult asyncResult = state.Request.BeginGetResponse(null, null);
						state.AsyncResult = new AsyncOperation(state.Request, asyncResult);
						ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, new WaitOrTimerCallback(OnResponseWaitCompleted), state.AsyncResult, state.Timeout, true);
						// Blocks until OnResponseWaitCompleted signals success, failure or
						// timeout; a stored error is rethrown into the retry handling below.
						state.AsyncResult.Completed.WaitOne();
						response = state.AsyncResult.Response;
						if (state.AsyncResult.Error != null)
						{
							throw state.AsyncResult.Error;
						}
					}
					else
					{
						state.Request.Timeout = state.Timeout;
						response = state.Request.GetResponse();
					}
				}
				catch (Exception ex)
				{
					WebException webEx = ex as WebException;
					// The error response is closed so its connection is released before a retry.
					if (webEx != null && webEx.Response != null)
					{
						try
						{
							webEx.Response.Close();
						}
						catch
						{
						}
					}

					if (state.Request == null)
					{
						return null;
					}
					retries--;
					if (state.RetryCount > 0 && retries > -1)
					{
						if (state.RetryDelay > 0)
						{
							// A retry reuses the same URL and uses up no redirect hop.
							Thread.Sleep(state.RetryDelay);
						}
						continue;
					}
					state.ErrorMessage = ex.Message;
					return null;
				}
				// Non-HTTP responses are returned as they are, with no cookie, status or redirect
				// handling.
				if (httpRequest == null)
				{
					return response;
				}
				HttpWebResponse httpResponse = (HttpWebResponse)response;
				if (state.AutomaticDecompression)
				{
					try
					{
						state.Cookies.Add(httpResponse.Cookies);
					}
					catch
					{
					}
				}
				// Any status up to 299 ends the loop with the response; a higher status is
				// followed only if it carries the header read next.
				if ((int)httpResponse.StatusCode <= 299)
				{
					return response;
				}
				string location = httpResponse.Headers[RegistrySubkeyNames.DecodeString(null, 2, 1524088101, null)];
				if (location == null)
				{
					return response;
				}
				if (UriPathHelper.HasScheme(location))
				{
					Uri target;
					// An absolute file URI is not followed; the redirect response itself is
					// returned.
					if (Uri.TryCreate(location, UriKind.Absolute, out target) && target.IsFile)
					{
						return response;
					}
					state.Url = location;
				}
				else
				{
					// A target without a scheme is resolved against the current URL's directory
					// and file name.
					state.Url = UriPathHelper.CombinePath(UriPathHelper.GetDirectory(state.Url), UriPathHelper.ExtractFileName(state.Url), location);
				}
				redirects--;
			}
			// Reached when all 15 hops are used, returning null with no ErrorMessage.
			return null;
		}

		/// <summary>
		/// On timeout, aborts the request, clears operation.Request and stores an error; otherwise
		/// it ends the call and records the response or exception. Completed is set in every case,
		/// releasing ExecuteRequest's wait.
		/// </summary>
		private static void OnResponseWaitCompleted(object state, bool timedOut)
		{
			AsyncOperation operation = (AsyncOperation)state;
			if (timedOut)
			{
				WebRequest request = operation.Request;
				if (request != null)
				{
					request.Abort();
					operation.Request = null;
				}
				operation.Response = null;
				operation.Error = new Exception(ConfigPanel.DecodeString(366543675, 12L, 7));
			}
			else
			{
				try
				{
					operation.Response = operation.Request.EndGetResponse(operation.AsyncState);
				}
				catch (Exception ex)
				{
					operation.Response = null;
					operation.Error = ex;
				}
			}
			operation.Completed.Set();
		}

		/// <summary>
		/// Input and output of ExecuteRequest: the caller fills URL, limits, range, credentials and
		/// body, and ExecuteRequest updates Request, AsyncResult, Url after redirects, and
		/// ErrorMessage on failure.
		/// </summary>
		public class RequestState
		{
			public WebRequest Request;
			public AsyncOperation AsyncResult;
			public string Url;
			public NetworkCredential Credentials;
			public WebProxy Proxy;
			public long RangeStart;
			public long RangeEnd;
			public int Timeout;
			public ushort RetryCount;
			public int RetryDelay;
			public bool AutomaticDecompression;
			public CookieContainer Cookies;
			public string ErrorMessage;
			public byte[] RequestBody;
			private string accept;

			public RequestState()
			{
			}

			static RequestState()
			{
				OptionsPanel.EnsureResolverHooked();
			}

			/// <summary>
			/// The field stays null until the setter runs; null stores a decoded default, the
			/// decoded special value stores null, and anything else is kept.
			/// </summary>
			public string Accept
			{
				get
				{
					return accept;
				}
				set
				{
					if (value == null)
					{
						accept = TimedWebClient.DecodeString(16, 183007674, 3);
					}
					else if (value == UrlFetchForm.DecodeString(3, 1848154110, 4))
					{
						accept = null;
					}
					else
					{
						accept = value;
					}
				}
			}

			/// <summary>
			/// Closes the wait handle, then aborts the request, swallowing abort errors; a null
			/// state is ignored.
			/// </summary>
			public static void Reset(RequestState state)
			{
				if (state == null)
				{
					return;
				}
				AsyncOperation.DisposeCompleted(state.AsyncResult);
				try
				{
					if (state.Request != null)
					{
						state.Request.Abort();
					}
				}
				catch
				{
				}
			}

			/// <summary>
			/// Null or empty text returns null and leaves both arguments untouched; otherwise
			/// headers is replaced by a fresh collection.
			/// </summary>
			public static string ParseHeaders(ref string text, ref WebHeaderCollection headers)
			{
				if (string.IsNullOrEmpty(text))
				{
					return null;
				}
				StringBuilder builder = new StringBuilder();
				headers = new WebHeaderCollection();
				string[] lines = text.Split('\n');
				string errors = UrlFetchForm.DecodeString(8, 1848154101, 4);
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i].Trim();
					if (line == string.Empty)
					{
						continue;
					}
					string[] parts = line.Split(new char[] { ':' }, 2);
					if (parts.Length != 2)
					{
						errors = errors + string.Format(TimedWebClient.DecodeString(13, 183007727, 2), i + 1, line);
						continue;
					}
					string header = string.Concat(parts[0].Trim(), RegistryBackup.LookupString(2036986806, 'k', 0, typeof(ContextTypes.ContextTypeA)), parts[1].Trim());
					try
					{
						// Lines the collection rejects are reported with the exception message and
						// left out of the rebuilt text.
						headers.Add(header);
					}
					catch (Exception ex)
					{
						string message = string.Concat(ex.Message, RegistrySubkeyNames.DecodeString(null, 0, 1524087776, null), SettingsControl.DecryptString(5, 645184966, 'ª'));
						errors = string.Concat(errors, string.Format(ToolBarController.DecodeString(7, 1264503296, typeof(EventBinding.l)), i + 1, message, line));
						continue;
					}
					builder.Append(header);
					builder.Append(RegistrySubkeyNames.DecodeString(null, 5, 1524087781, null));
				}
				// The rebuilt text is written back even when errors are returned.
				text = builder.ToString();
				if (errors.Equals(UrlFetchForm.DecodeString(7, 1848154106, 0)))
				{
					return null;
				}
				return errors;
			}
		}

		/// <summary>
		/// Shared by ExecuteRequest and OnResponseWaitCompleted for one asynchronous call: the
		/// callback fills Response or Error and then sets Completed, which starts unsignalled.
		/// </summary>
		public class AsyncOperation
		{
			public WebRequest Request;
			public WebResponse Response;
			public Exception Error;
			public IAsyncResult AsyncState;
			public ManualResetEvent Completed = new ManualResetEvent(false);

			public AsyncOperation(WebRequest request, IAsyncResult asyncState)
			{
				Request = request;
				AsyncState = asyncState;
			}

			/// <summary>
			/// Closes the Completed event, ignoring a null operation and any error from closing.
			/// </summary>
			public static void DisposeCompleted(AsyncOperation operation)
			{
				try
				{
					if (operation != null && operation.Completed != null)
					{
						operation.Completed.Close();
					}
				}
				catch
				{
				}
			}

			static AsyncOperation()
			{
				OptionsPanel.EnsureResolverHooked();
			}
		}
    }
}
