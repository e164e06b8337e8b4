/*
 * Opens web responses with retries, redirects, byte ranges, cookies, credentials and an enforced
 * timeout, and supplies helpers for parsing user-entered header text and reading a file name from
 * a response header. A RequestContext carries the settings and per-request state into GetResponse.
 * GetResponse loops, building a fresh request each time and following redirects itself. For HTTP
 * requests it waits on a ConnectionHandle that the thread-pool callback OnResponseReady fills and
 * signals. Abort releases that same handle from another thread to cancel the wait. Reflection
 * reaches non-public runtime members in SetHttpSettingFlag and through addHeaderMethod, and
 * failures in SetHttpSettingFlag are swallowed.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Helpers
{
    public class HttpHelper
    {
        /// <summary>
        /// Only forwards to SetHttpSettingFlag, so it shares that method's silent handling of
        /// failures.
        /// </summary>
        public static void Configure(bool value) => SetHttpSettingFlag(value);

        /// <summary>
        /// A non-public instance method of WebHeaderCollection, resolved once by name; AddRange
        /// invokes it with a header name and value so ranges whose start exceeds int.MaxValue can
        /// be written instead of going through HttpWebRequest.AddRange(int).
        /// </summary>
        private static MethodInfo addHeaderMethod = typeof(WebHeaderCollection).GetMethod(StringDecoder.LookupString(242928448, 2, typeof(MainForm.MenuCommand), 8L), BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Input settings plus the live request and handle for one GetResponse call; Abort and
        /// GetResponse may touch it from different threads.
        /// </summary>
        public class RequestContext
        {
            // The worker zeroes these two before a probe (FileDownloader.DownloadFile does the same
            // with RetryCount and RetryDelay).
            public ushort Retries { get { return RetryCount; } set { RetryCount = value; } }
            public int Redirects { get { return RetryDelay; } set { RetryDelay = value; } }

            public WebRequest Request;
            /// <summary>
            /// Replaced on every attempt inside GetResponse; Abort releases whichever handle is
            /// current.
            /// </summary>
            public HttpHelper.ConnectionHandle Handle;
            public string Url;
            public NetworkCredential Credentials;
            public WebProxy Proxy;
            /// <summary>
            /// A range is applied only when both RangeStart and RangeEnd are nonzero; a negative
            /// start is clamped to 0 first, and RangeEnd is not sent.
            /// </summary>
            public long RangeStart;
            public long RangeEnd;
            /// <summary>
            /// Milliseconds given to the wait registration; a value of 0 or less makes GetResponse
            /// return null without making any request.
            /// </summary>
            public int Timeout;
            /// <summary>
            /// Number of extra attempts after a failure; 0 means the first failure ends
            /// GetResponse.
            /// </summary>
            public ushort RetryCount;
            /// <summary>
            /// Milliseconds slept between failed attempts; ignored when 0 or less.
            /// </summary>
            public int RetryDelay;
            public bool UseCookies;
            public CookieContainer Cookies;
            public string ErrorMessage;
            /// <summary>
            /// When set on an HTTP request, the body is written before the response is requested,
            /// and the method, content type and length are changed to match.
            /// </summary>
            public byte[] PostData;
            private string userAgent;

            public string UserAgent
            {
                get
                {
                    return userAgent;
                }
                // null becomes a looked-up default string, a value equal to a looked-up marker
                // string becomes null (no agent header), and anything else is kept as given.
                set
                {
                    if (value == null)
                    {
                        userAgent = ProfileEditorForm.Decode(1869461345, 4L, 1, value);
                    }
                    else if (string.Equals(value, ChangeTracker.DecodeString(2104074324, 0, null, 'g')))
                    {
                        userAgent = null;
                    }
                    else
                    {
                        userAgent = value;
                    }
                }
            }

            /// <summary>
            /// Cancels a GetResponse running on another thread.
            /// </summary>
            public static void Abort(HttpHelper.RequestContext context)
            {
                if (context == null)
                {
                    return;
                }

                // Signalling the handle first wakes the waiting GetResponse, which then finds no
                // response and returns null; the request is aborted afterwards, with any failure
                // ignored.
                HttpHelper.ConnectionHandle.Release(context.Handle);

                try
                {
                    if (context.Request != null)
                    {
                        context.Request.Abort();
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Validates newline-separated header lines, refills headers with the accepted ones and
            /// rewrites text with only those lines joined by a looked-up separator. Empty or null
            /// text returns null and leaves both arguments untouched.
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
                string errors = ChangeTracker.DecodeString(2104074320, 4, null, 'ý');

                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Trim();
                    if (string.Equals(line, string.Empty))
                    {
                        continue;
                    }

                    // A line with more than one colon, such as one whose value holds a URL with a
                    // scheme, splits into more than two parts and is reported as an error rather
                    // than added.
                    string[] parts = line.Split(':');
                    if (parts.Length != 2)
                    {
                        errors = errors + string.Format(MenuPresenter.ResolveString(8, typeof(PropertyInfoLookup), 571029990, null), i + 1, line);
                        continue;
                    }

                    // The name and value are re-joined after trimming each, so "  Name :  value "
                    // is normalised before being added.
                    string header = string.Concat(parts[0].Trim(), SymmetricEncryptor.GetCachedString(6, 6L, 231391401, 5), parts[1].Trim());
                    try
                    {
                        headers.Add(header);
                    }
                    catch (Exception ex)
                    {
                        // A header the collection rejects is reported with its 1-based line
                        // number, so a bad third line is reported as 3, then skipped without
                        // reaching the rebuilt text.
                        string message = ex.Message.Replace(SocketWebResponse.DecodeString(18, 26, 0, 1544756299), StringDecoder.LookupString(242928793, 7, typeof(MessageLookup), 1L));
                        errors = errors + string.Format(ImageResources.DecryptString(2, 875232680, '#'), i + 1, message, line);
                        continue;
                    }

                    builder.Append(header);
                    builder.Append(SocketWebResponse.DecodeString(30, 4, 3, 1544756296));
                }

                // Assigned even when every line failed, in which case the caller's text becomes
                // empty.
                text = builder.ToString();

                // null is returned when the accumulated error text matches this looked-up string;
                // otherwise the caller gets the error text.
                if (errors.Equals(ChangeTracker.DecodeString(2104074327, 3, null, 'ý')))
                {
                    return null;
                }

                return errors;
            }
        }

        /// <summary>
        /// Rendezvous between GetResponse, which waits on Completed, and OnResponseReady or
        /// Release, which set it.
        /// </summary>
        public class ConnectionHandle
        {
            public WebRequest Request;
            public WebResponse Response;
            public Exception Error;
            public IAsyncResult AsyncResult;
            /// <summary>
            /// Starts unsignalled; it may be set twice, once by the callback and once by Release,
            /// which does no harm to a manual-reset event.
            /// </summary>
            public ManualResetEvent Completed = new ManualResetEvent(false);

            public ConnectionHandle(WebRequest request, IAsyncResult asyncResult)
            {
                Request = request;
                this.AsyncResult = asyncResult;
            }

            /// <summary>
            /// Accepts null and ignores any exception from setting the event.
            /// </summary>
            public static void Release(HttpHelper.ConnectionHandle handle)
            {
                try
                {
                    if (handle != null && handle.Completed != null)
                    {
                        handle.Completed.Set();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Reads a header from an HTTP response and returns a file name from the first part that
        /// yields one, or null for non-HTTP responses, a missing header or no matching part.
        /// </summary>
        public static string GetResponseFileName(WebResponse response)
        {
            HttpWebResponse httpResponse = response as HttpWebResponse;
            if (httpResponse == null)
            {
                return null;
            }

            string header = httpResponse.Headers[ProfileEditorForm.Decode(1869461205, 0L, 1, null)];
            if (header == null)
            {
                return null;
            }

            // Parts are tried in order and the method returns at the first one that produces a
            // name, so later parts are never considered.
            string[] parts = header.Split(';');
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                if (part == null)
                {
                    continue;
                }

                part = part.Trim();
                string fileName = null;

                // First form: at least 10 characters, with the name starting at index 9 unless
                // that character is '='; in that case the second form below is tried instead.
                if (part.StartsWith(StringDecoder.LookupString(242928394, 4, typeof(EventCallback), 14L)))
                {
                    if (part.Length <= 9)
                    {
                        continue;
                    }

                    if (part[9] != '=')
                    {
                        fileName = part.Substring(9);
                    }
                }

                if (fileName == null)
                {
                    // Second form: the name starts at index 10.
                    if (!part.StartsWith(ProfileEditorForm.Decode(1869461050, 8L, 0, null)))
                    {
                        continue;
                    }

                    fileName = part.Substring(10);
                    int quote = fileName.IndexOf('\'');
                    // Drops an encoding prefix that ends in two adjacent quotes; for example
                    // "abc''report.pdf" has a quote at 3, so the name becomes "report.pdf".
                    if (quote != -1 && quote + 2 < fileName.Length && fileName[quote + 1] == '\'')
                    {
                        fileName = fileName.Substring(quote + 2);
                    }
                }

                fileName = fileName.Trim('"', ' ');

                // A name equal to this looked-up string is treated as no name.
                if (fileName.Equals(ChangeTracker.DecodeString(2104074325, 1, null, '(')))
                {
                    return null;
                }

                // The remaining quotes and whitespace are removed, then characters that PathHelper
                // considers invalid are each replaced with '-'.
                return PathHelper.ReplaceInvalidChars(fileName.Trim('"', '\'', ' ', '\t', '\n', '\r'), '-');
            }

            return null;
        }

        /// <summary>
        /// Sets a private flag on a static settings object inside HttpWebRequest via reflection.
        /// Any missing member or failed call is swallowed, so on a runtime without these members
        /// nothing changes.
        /// </summary>
        public static void SetHttpSettingFlag(bool value)
        {
            try
            {
                Type type = typeof(HttpWebRequest);
                FieldInfo settingsField = type.GetField(ResourceHost.DecodeString(null, 1600165116, 'B', 5), BindingFlags.Static | BindingFlags.NonPublic);

                object settings = settingsField.GetValue(type);
                // The settings object may not exist yet, so a private static initializer is
                // invoked and the field is read again.
                if (settings == null)
                {
                    MethodInfo initialize = type.GetMethod(ProfileEditorForm.Decode(1869461001, 2L, 0, null), BindingFlags.Static | BindingFlags.NonPublic);
                    initialize.Invoke(type, null);
                    settings = settingsField.GetValue(type);
                }

                FieldInfo flagField = settings.GetType().GetField(MenuPresenter.ResolveString(2, typeof(FileDownloader.DownloadCancelledException), 571029917, null), BindingFlags.Instance | BindingFlags.NonPublic);
                flagField.SetValue(settings, value);
            }
            catch (Exception)
            {
            }
        }

        public static void AddRange(HttpWebRequest request, long from)
        {
            AddRange(request, from, -1L);
        }

        /// <summary>
        /// Adds a byte range header through addHeaderMethod, accepting 64-bit offsets.
        /// </summary>
        public static void AddRange(HttpWebRequest request, long from, long to)
        {
            if (request == null)
            {
                throw new ArgumentNullException(FileDownloader.AbortTransferException.ReadLookupString(1382831392, null, 0));
            }

            if (from < 0L)
            {
                throw new ArgumentOutOfRangeException(SettingsStore.DecodeString(2119981491, null, 3, 4), StringDecoder.LookupString(242928402, 8, typeof(MainForm.MenuEntry), 8L));
            }

            // An end before the start, including the -1 default from the overload, makes the range
            // open-ended; for example from 3000000000 with to 0 sends the start and the open-end
            // marker.
            if (to < from)
            {
                to = -1L;
            }

            string rangeSpecifier = FileDownloader.AbortTransferException.ReadLookupString(1382831383, null, 4);
            string range = string.Format(SettingsStore.DecodeString(2119981501, null, 12, 2), from, to == -1L ? ChangeTracker.DecodeString(2104074321, 5, null, '\u0093') : to.ToString());

            addHeaderMethod.Invoke(request.Headers, new object[] { rangeSpecifier, range });
        }

        /// <summary>
        /// Returns the first response that is not a followed redirect, or null with ErrorMessage
        /// set when creation fails or retries run out. It also returns null when the timeout is not
        /// positive, the wait is cancelled or redirects are exhausted.
        /// </summary>
        public static WebResponse GetResponse(HttpHelper.RequestContext context)
        {
            // At most 15 responses that name a redirect target are followed before the loop gives
            // up and returns null.
            byte redirectsLeft = 15;
            WebResponse response = null;
            // Shared by all attempts, including those after redirects, so retries are not restored
            // when a new URL is followed.
            short retriesLeft = (short)context.RetryCount;
            string credentialHost = null;

            while (context.Timeout > 0 && redirectsLeft > 0)
            {
                // The previous iteration's redirect response and its request are closed before the
                // next URL is requested.
                if (response != null)
                {
                    if (context.Request != null)
                    {
                        try
                        {
                            context.Request.Abort();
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
                    context.Request = WebRequest.Create(context.Url);
                }
                catch (Exception ex)
                {
                    context.ErrorMessage = ex.Message;
                    return null;
                }

                // Auto-redirect is disabled so the loop itself controls credentials, cookie
                // capture and the redirect count.
                HttpWebRequest httpRequest = context.Request as HttpWebRequest;
                if (httpRequest != null)
                {
                    httpRequest.AllowAutoRedirect = false;
                    httpRequest.Pipelined = true;
                    httpRequest.KeepAlive = true;
                    httpRequest.ProtocolVersion = new Version(1, 1);
                    httpRequest.UserAgent = context.UserAgent;
                    httpRequest.Accept = SettingsStore.DecodeString(2119981397, null, 7, 0);
                    httpRequest.Headers.Add(ChangeTracker.DecodeString(2104076399, 1, null, '¿'), MenuPresenter.ResolveString(7, typeof(Converter), 571029939, null));
                    httpRequest.Headers.Add(SymmetricEncryptor.GetCachedString(6, 9L, 231391417, 6), MenuPresenter.ResolveString(6, typeof(ItemPoller), 571029938, null));
                    httpRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                    if (context.UseCookies)
                    {
                        httpRequest.CookieContainer = context.Cookies;
                    }
                }

                if (context.RangeStart != 0L && context.RangeEnd != 0L)
                {
                    if (context.RangeStart < 0L)
                    {
                        context.RangeStart = 0L;
                    }

                    if (httpRequest != null)
                    {
                        // HttpWebRequest.AddRange(int) cannot take starts above int.MaxValue, so
                        // larger offsets use the reflection-based overload.
                        if (context.RangeStart > int.MaxValue)
                        {
                            AddRange(httpRequest, context.RangeStart, -1L);
                        }
                        else
                        {
                            httpRequest.AddRange((int)context.RangeStart);
                        }
                    }
                    else if (context.Request is FtpRequest || string.Equals(context.Request.GetType().ToString(), ChangeTracker.DecodeString(2104076319, 8, null, '\u0001')))
                    {
                        // Non-HTTP requests of a matching type get the start offset through a
                        // property set by reflection.
                        context.Request.GetType().InvokeMember(FileDownloader.AbortTransferException.ReadLookupString(1382831369, null, 2), BindingFlags.SetProperty, null, context.Request, new object[] { context.RangeStart });
                    }
                }

                // The host of the first URL is remembered, so credentials are attached only to
                // requests for that host and not to a redirect that leads elsewhere.
                if (credentialHost == null)
                {
                    credentialHost = context.Request.RequestUri.Host;
                }

                if (context.Credentials != null && string.Equals(context.Request.RequestUri.Host, credentialHost, StringComparison.OrdinalIgnoreCase))
                {
                    context.Request.Credentials = context.Credentials;
                }

                if (context.Proxy != null)
                {
                    context.Request.Proxy = context.Proxy;
                }

                try
                {
                    // The request body is re-sent on every attempt and every redirect, since each
                    // iteration creates a new request.
                    if (httpRequest != null && context.PostData != null)
                    {
                        httpRequest.Method = ResourceHost.DecodeString(null, 1600163869, 'M', 4);
                        httpRequest.ContentType = ImageResources.DecryptString(2, 875232587, 'ò');
                        httpRequest.ContentLength = context.PostData.Length;

                        Stream requestStream = null;
                        try
                        {
                            requestStream = httpRequest.GetRequestStream();
                            requestStream.Write(context.PostData, 0, context.PostData.Length);
                        }
                        finally
                        {
                            if (requestStream != null)
                            {
                                requestStream.Close();
                            }
                        }
                    }

                    // Only non-HTTP requests on a runtime with major version 1 use the blocking
                    // GetResponse with the request's own timeout; all others use the asynchronous
                    // path.
                    if (httpRequest != null || Environment.Version.Major != 1)
                    {
                        // Mono posts the request's completion to the window's synchronization context, which
                        // the WaitOne below blocks on the window's thread: begin the request without it.
                        SynchronizationContext windowContext = SynchronizationContext.Current;
                        SynchronizationContext.SetSynchronizationContext(null);
                        IAsyncResult asyncResult = context.Request.BeginGetResponse(null, null);
                        SynchronizationContext.SetSynchronizationContext(windowContext);
                        context.Handle = new HttpHelper.ConnectionHandle(context.Request, asyncResult);
                        // The callback runs once, either when the response is ready or after
                        // Timeout milliseconds, and either way it signals Completed.
                        ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, new WaitOrTimerCallback(OnResponseReady), context.Handle, context.Timeout, true);
                        // Blocks until OnResponseReady finishes or Abort releases the handle; a
                        // null response with no error means the wait was cancelled.
                        context.Handle.Completed.WaitOne();
                        response = context.Handle.Response;

                        if (context.Handle.Error != null)
                        {
                            throw context.Handle.Error;
                        }

                        if (response == null)
                        {
                            return null;
                        }
                    }
                    else
                    {
                        context.Request.Timeout = context.Timeout;
                        response = context.Request.GetResponse();
                    }
                }
                catch (Exception ex)
                {
                    // A response attached to a WebException is closed before retrying, so its
                    // connection is not left open.
                    WebException webEx = ex as WebException;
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

                    // After a timeout the callback clears the request, which ends the loop at once
                    // instead of retrying.
                    if (context.Request == null)
                    {
                        return null;
                    }

                    retriesLeft--;
                    // With RetryCount 3, retriesLeft goes 3 → 2 → 1 → 0 → -1, so the fourth
                    // failure stops the loop, giving four attempts in all.
                    if (context.RetryCount <= 0 || retriesLeft <= -1)
                    {
                        context.ErrorMessage = ex.Message;
                        return null;
                    }

                    if (context.RetryDelay > 0)
                    {
                        Thread.Sleep(context.RetryDelay);
                    }

                    continue;
                }

                // Non-HTTP responses are returned without cookie handling or redirect checks.
                if (httpRequest == null)
                {
                    return response;
                }

                HttpWebResponse httpResponse = (HttpWebResponse)response;

                if (context.UseCookies)
                {
                    try
                    {
                        context.Cookies.Add(httpResponse.Cookies);
                    }
                    catch
                    {
                    }
                }

                // Any status of 299 or lower is returned to the caller as is.
                if ((int)httpResponse.StatusCode <= 299)
                {
                    return response;
                }

                // A non-success response without this header, such as an error status, is returned
                // to the caller rather than retried.
                string location = httpResponse.Headers[SocketWebResponse.DecodeString(22, 4, 1, 1544755674)];
                if (location == null)
                {
                    return response;
                }

                // An absolute target is followed unless it is a file URI, in which case the
                // redirect response itself is returned.
                if (PathHelper.HasScheme(location))
                {
                    Uri target;
                    if (Uri.TryCreate(location, UriKind.Absolute, out target) && target.IsFile)
                    {
                        return response;
                    }

                    context.Url = location;
                }
                else
                {
                    // A relative target is resolved against the current URL's folder and last
                    // segment.
                    context.Url = PathHelper.ResolveUrl(PathHelper.EnsureTrailingSlash(context.Url), PathHelper.GetLastSegment(context.Url), location);
                }

                // Only followed redirects count against the limit, not failed attempts.
                redirectsLeft--;
            }

            // Reached when the timeout is not positive or after 15 redirects have been followed.
            return null;
        }

        /// <summary>
        /// Thread-pool callback registered by GetResponse; it fills the handle's response or error
        /// and then wakes the waiting thread.
        /// </summary>
        private static void OnResponseReady(object state, bool timedOut)
        {
            HttpHelper.ConnectionHandle handle = (HttpHelper.ConnectionHandle)state;

            // On timeout the request is aborted and cleared, and a looked-up message becomes the
            // error GetResponse rethrows.
            if (timedOut)
            {
                WebRequest request = handle.Request;
                if (request != null)
                {
                    request.Abort();
                    handle.Request = null;
                }

                handle.Response = null;
                handle.Error = new Exception(FileDownloader.AbortTransferException.ReadLookupString(1382831487, null, 4));
            }
            else
            {
                try
                {
                    // A failed request, such as an HTTP error status, ends up as Error and is
                    // rethrown into GetResponse's retry handling.
                    handle.Response = handle.Request.EndGetResponse(handle.AsyncResult);
                }
                catch (Exception ex)
                {
                    handle.Response = null;
                    handle.Error = ex;
                }
            }

            // Set last, so GetResponse reads Response and Error only after they have been written.
            handle.Completed.Set();
        }
    }
}
