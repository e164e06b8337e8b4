/*
 * Reports through WinInet whether the machine has an Internet connection, and exposes native dial
 * and hang-up entry points.
 */
using System;
using System.Runtime.InteropServices;

namespace Helpers
{
	public class WinInet
	{
		[DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState", SetLastError = true)]
		private static extern bool InternetGetConnectedState(out int flags, int reserved);

		[DllImport("wininet.dll", EntryPoint = "InternetAttemptConnect", SetLastError = true)]
		public static extern int InternetAttemptConnect(uint reserved);

		[DllImport("wininet.dll", EntryPoint = "InternetHangUp", CharSet = CharSet.Auto)]
		public static extern int InternetHangUp([MarshalAs(UnmanagedType.U4)] int connection, [MarshalAs(UnmanagedType.U4)] int reserved);

		[DllImport("wininet.dll", EntryPoint = "InternetAutodialHangup", CharSet = CharSet.Auto)]
		public static extern bool InternetAutodialHangup([MarshalAs(UnmanagedType.U4)] int reserved);

		[DllImport("wininet.dll", EntryPoint = "InternetDial", CharSet = CharSet.Auto)]
		public static extern int InternetDial(IntPtr parent, [In] string connectoid, uint flags, ref int connection, uint reserved);

		/// <summary>
		/// Attempts a connection first and then queries the state. flags receives the connection
		/// description bits, and the return value tells whether any connection exists.
		/// </summary>
		public static bool IsInternetConnected(ref int flags, ref int errorCode)
		{
			bool result;
			InternetAttemptConnect(0u);
			// -1 stands for success and is replaced only when the query fails.
			errorCode = -1;
			result = InternetGetConnectedState(out flags, 0);
			if (!result)
			{
				// The error is read right after the failing call, because a later P/Invoke with
				// SetLastError would overwrite it.
				errorCode = TreePickerForm.ReadLastError(822, 875);
			}
			return result;
		}
	}
}
