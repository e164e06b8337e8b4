using System;
using System.Net.Sockets;

namespace Helpers
{
    public partial class SettingsStore2
    {
        /// <summary>
        /// FtpRequest's control-connection state: host, remote file, password, last reply code,
        /// receive buffer and the local file handle.
        /// </summary>
        public class ClientConnection
        {
            public string Address;
            public string Label;
            public string Token;
            public int Port;
            public int BytesSent;
            public bool IsConnected;
            public byte[] Buffer;
            public Socket Socket;
            public IntPtr Handle;
        }
    }
}
