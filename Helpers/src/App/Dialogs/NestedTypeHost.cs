using System;
using System.Collections;
using System.IO;

namespace App.Dialogs
{
    public partial class NestedTypeHost
    {
        public class Inner
        {
        }

        /// <summary>
        /// Opens the one temporary file that every connection of a download writes into at its own
        /// offset. No native CreateFile is needed: a FileStream shared for read and write does the
        /// job, and the handle given back is a key into the open streams.
        /// </summary>
        public static class FileApi
        {
            private static readonly Hashtable streams = new Hashtable();
            private static long lastHandle;

            /// <summary>
            /// Creates the folder of the file so that Open can create the file itself.
            /// </summary>
            public static void PrepareFile(string path)
            {
                string folder = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
            }

            public static Stream Open(ref string path, ref IntPtr handle, FileAccess access, FileMode mode, FileShare share)
            {
                // No buffer of its own (size 1), as the native handle it stands in for: a byte a
                // connection counts as written is in the file for the one that completes the download.
                FileStream stream = new FileStream(path, mode, access, share, 1);
                lock (streams)
                {
                    handle = new IntPtr(++lastHandle);
                    streams[handle] = stream;
                }
                return stream;
            }

            public static void CloseHandle(IntPtr handle)
            {
                FileStream stream;
                lock (streams)
                {
                    stream = streams[handle] as FileStream;
                    streams.Remove(handle);
                }
                if (stream != null)
                    stream.Close();
            }
        }
    }
}
