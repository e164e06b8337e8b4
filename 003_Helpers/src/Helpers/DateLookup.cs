using System;
using System.Runtime.InteropServices;

namespace Helpers
{
	/// <summary>
	/// The user32 calls that hand a page to a running copy of the program or bring its window forward.
	/// </summary>
	public partial class DateLookup
	{
		[DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Auto)]
		public static extern IntPtr FindWindow(string className, string windowName);

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr window, uint message, uint wParam, ref CopyDataStruct lParam);

		[DllImport("user32.dll", EntryPoint = "ShowWindow")]
		public static extern bool ShowWindow(int window, int command);

		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
		public static extern bool SetForegroundWindow(IntPtr window);

		[DllImport("user32.dll", EntryPoint = "BringWindowToTop")]
		public static extern bool BringWindowToTop(IntPtr window);

		internal static DateTime GetNow(int key1, char key2)
		{
			if ((key1 ^ key2) != 102)
			{
				return default(DateTime);
			}
			return DateTime.Now;
		}

		/// <summary>
		/// The COPYDATASTRUCT layout that WM_COPYDATA carries.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct CopyDataStruct
		{
			public int DataId;
			public int DataLength;
			public IntPtr DataPointer;
		}
	}
}
