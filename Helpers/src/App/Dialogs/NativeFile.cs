using System;
using System.IO;

namespace App.Dialogs
{
    public partial class NativeFile
    {
        /// <summary>
        /// A worker's view of the shared temporary file: the stream it writes through and the
        /// handle NestedTypeHost.FileApi opened it with.
        /// </summary>
        public class FileHandle
        {
            public FileStream Stream;
            public IntPtr Pointer;
        }
    }
}
