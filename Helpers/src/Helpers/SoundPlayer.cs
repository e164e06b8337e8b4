using System;
using System.Runtime.InteropServices;

namespace Helpers
{
    public sealed class SoundPlayer
    {
        /// <summary>
        /// Plays a sound file without waiting.
        /// </summary>
        public static bool PlayFile(string path)
        {
            return PlaySound(path, IntPtr.Zero, SoundFlags.FileName | SoundFlags.Async | SoundFlags.NoDefault);
        }

        public static bool PlaySoundFile(string path)
        {
            return PlayFile(path);
        }

        internal static char[] Buffer;

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why PlaySound returned false.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "PlaySound", SetLastError = true)]
        public static extern bool PlaySound(string pszSound, IntPtr hmod, SoundFlags fdwSound);

        [Flags]
        public enum SoundFlags
        {
            None = 0,
            Async = 1,
            NoDefault = 2,
            Memory = 4,
            Loop = 8,
            NoStop = 16,
            NoWait = 8192,
            Alias = 65536,
            /// <summary>
            /// AliasId is 0x110000, so it also sets the bit that Alias uses on its own.
            /// </summary>
            AliasId = 1114112,
            FileName = 131072,
            Resource = 262148,
        }
    }
}
