using System;
using System.Runtime.InteropServices;

namespace Helpers
{
	/// <summary>
	/// The user32 calls that hand a page to a running copy of the program or bring its window forward.
	/// </summary>
	public partial class DateLookup
	{
		// Raised by the timer every fifth minute.
		public static readonly Flag Notifier = new Flag();

		// The number of connections .NET may open to one server.
		public static readonly ConnectionLimit ConnectionSettings = new ConnectionLimit();

		// The date the registration re-check is stamped with.
		public static DateTime GetCurrent()
		{
			return DateTime.Now;
		}

		[DllImport("user32.dll", EntryPoint = "ShowWindow")]
		public static extern bool SendWindowCommand(int window, int command);

		public class Flag
		{
			public volatile bool IsSet;

			public void Set(bool value)
			{
				IsSet = value;
			}
		}

		public class ConnectionLimit
		{
			internal void SetLimit(int limit, char key1, char key2)
			{
				if ((key1 ^ key2) != 37)
				{
					return;
				}
				System.Net.ServicePointManager.DefaultConnectionLimit = limit;
			}
		}

		// A type used only as a key of the hidden-string lookups.
		public class Entries
		{
		}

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
