using System;
using System.Collections;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Management;
using System.Security.Cryptography;

namespace Helpers
{
    /// <summary>
    /// Represents the response of an FTP data transfer.
    /// </summary>
    public class SocketWebResponse : WebResponse
    {
        internal static string DecodeString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

        /// <summary>
        /// The property of the <see cref="WebResponse.ContentLength"/> for the
        /// FTP response.
        /// </summary>
        protected long ContentLengthValue = -1;

        /// <summary>
        /// The property of the <see cref="WebResponse.ContentType"/> for the
        /// FTP response.
        /// </summary>
        protected string ContentTypeValue = "";

        /// <summary>
        /// The property of the <see cref="WebResponse.Headers"/> for this FTP 
        /// response.
        /// </summary>
        protected WebHeaderCollection ResponseHeaders = new WebHeaderCollection();

        /// <summary>
        /// The property of the <see cref="WebResponse.ResponseUri"/> for the
        /// FTP response.
        /// </summary>
        protected Uri RequestUri;

        /// <summary>
        /// The request this response reads from; Close calls its Cleanup.
        /// </summary>
        protected FtpRequest Connection;

        /// <summary>
        /// The property of the <see cref="WebResponse.ContentLength"/> for the
        /// FTP response.
        /// </summary>
        public override long ContentLength
        {
            // Reads the size reported by the request, not the value held by the setter.
            get { return Connection.ContentLength; }
            set { ContentLengthValue = value; }
        }

        /// <summary>
        /// The property of the <see cref="WebResponse.ContentType"/> for the
        /// FTP response.
        /// </summary>
        public override string ContentType
        {
            get { return ContentTypeValue; }
            set { ContentTypeValue = value; }
        }

        /// <summary>
        /// The property of the <see cref="WebResponse.Headers"/> for this FTP
        /// response.
        /// </summary>
        public override WebHeaderCollection Headers
        {
            get { return ResponseHeaders; }
        }

        /// <summary>
        /// The property of the <see cref="WebResponse.ResponseUri"/> for the
        /// FTP response.
        /// </summary>
        public override Uri ResponseUri
        {
            // The address is taken from the request that produced this response.
            get { return Connection.RequestUri; }
        }

        /// <summary>
        /// Creates an instance of this class
        /// </summary>
        /// <param name="ftpWebRequest">
        /// An instance of the <see cref="FtpRequest"/> used to retrieve this
        /// response.
        /// </param>
        public SocketWebResponse(FtpRequest ftpWebRequest)
        {
            this.Connection = ftpWebRequest;
        }

        /// <summary>
        /// Closes the stream holding response data.
        /// </summary>
        public override void Close()
        {
            // Cleans up the request before closing the stream. Either may be null: the stream
            // stays unset until GetResponseStream is called.
            if (Connection != null)
                Connection.Cleanup();
            if (ResponseStream != null)
                ResponseStream.Close();
        }

        /// <summary>
        /// Returns a stream for reading response data.
        /// </summary>
        /// <returns>
        /// The stream containing response data.
        /// </returns>
        public override Stream GetResponseStream()
        {
            // Each call wraps the request's data socket in a new stream and replaces the stored
            // one, so Close only closes the stream from the latest call.
            ResponseStream = new System.Net.Sockets.NetworkStream(Connection.GetDataSocket());
            return ResponseStream;
        }

        protected NetworkStream ResponseStream;

        internal static Encoding GetEncoding<T0>(T0 encodingName, char key, short salt) where T0 : class
        {
            // The name must be a string at run time, or the cast throws InvalidCastException.
            // Unknown names make Encoding.GetEncoding throw.
            return Encoding.GetEncoding((string)(object)encodingName);
        }

        internal static object ReadManagementProperty<T0, T1>(T1 source, T0 propertyName, int key, short salt)
            where T0 : class
            where T1 : ManagementBaseObject
        {
            // The property name must be a string at run time, or the cast throws
            // InvalidCastException.
            return ((ManagementBaseObject)source)[(string)(object)propertyName];
        }

        internal static void SetCipherKey<T0>(T0 algorithm, byte[] keyBytes, int key, short salt) where T0 : SymmetricAlgorithm
        {
            // The key length must be one the algorithm accepts, or the Key setter throws a
            // CryptographicException.
            algorithm.Key = keyBytes;
        }

        /// <summary>
        /// The index must lie from 0 to Count - 1, or the ArrayList indexer throws
        /// ArgumentOutOfRangeException. This replaces an existing item and never adds one.
        /// </summary>
        internal static void SetListItem<T0, T1>(T0 list, int index, T1 value, char key, int salt) where T0 : ArrayList
        {
            ((ArrayList)list)[index] = value;
        }
    }
}
