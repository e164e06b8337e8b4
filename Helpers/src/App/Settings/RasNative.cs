/*
 * Wraps the Windows Remote Access Service API in rasapi32.dll to dial a phonebook entry and to
 * list entry names, using structs laid out to match the native ones. DialEntry fills a
 * RasDialParams and dials. The connection handle comes back through the ref argument, and the
 * return value is the native error code, which is zero on success. EnumEntryNames calls
 * RasEnumEntries up to twice, first with room for a single entry. The class also holds small
 * generic helpers that each forward to one WinForms or file-system member.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App.Settings
{
	public class RasNative
	{
		[DllImport("rasapi32.dll", EntryPoint = "RasDial", CharSet = CharSet.Auto)]
		public static extern int RasDial(nint extensions, string phonebook, ref RasDialParams dialParams, int notifierType, nint notifier, ref nint connection);

		[DllImport("rasapi32.dll", EntryPoint = "RasHangUp", CharSet = CharSet.Auto)]
		public static extern uint RasHangUp(nint connection);

		[DllImport("rasapi32.dll", EntryPoint = "RasEnumEntries", CharSet = CharSet.Auto)]
		public static extern uint RasEnumEntries(string reserved, string phonebook, [In][Out] RasEntryName[] entries, ref int bufferSize, out int entryCount);

		public static int DialEntry(string entryName, string userName, string password, ref nint connection)
		{
			RasDialParams p;
			// RAS reads Size to check which struct version the caller passes, so it must be set
			// before the call.
			p.Size = Marshal.SizeOf(typeof(RasDialParams));
			p.EntryName = entryName;
			p.PhoneNumber = UrlFetchForm.DecodeString(4, 1848154105, 6);
			p.UserName = userName;
			p.Password = password;
			p.Domain = UrlFetchForm.DecodeString(0, 1848154109, 12);
			p.CallbackNumber = UrlFetchForm.DecodeString(0, 1848154109, 12);
			nint notifier = IntPtr.Zero;
			// A null phonebook selects the default phonebook, and a zero notifier makes RasDial
			// block until the dial succeeds or fails.
			return RasDial(IntPtr.Zero, null, ref p, -1, notifier, ref connection);
		}

		public static string[] EnumEntryNames()
		{
			int count = 1;
			int entrySize = Marshal.SizeOf(typeof(RasEntryName));
			int bufferSize = count * entrySize;
			int i;
			string[] result;
			RasEntryName[] entries = new RasEntryName[count];
			entries[0].Size = entrySize;
			// The count written back picks the path: below one returns null, and above one
			// triggers a second call. bufferSize is passed by reference, so that second call uses
			// the size the first call wrote back.
			RasEnumEntries(null, null, entries, ref bufferSize, out count);
			if (count < 1)
			{
				return null;
			}
			if (count > 1)
			{
				entries = new RasEntryName[count];
				for (i = 0; i < entries.Length; i++)
				{
					entries[i].Size = entrySize;
				}
				RasEnumEntries(null, null, entries, ref bufferSize, out count);
			}
			if (entries.Length < 1)
			{
				return null;
			}
			result = new string[entries.Length];
			// If the second call reports zero entries, an array of null names is returned. With a
			// count of 3, the three entry names fill a three-slot result.
			if (count > 0)
			{
				for (i = 0; i < entries.Length; i++)
				{
					result[i] = entries[i].Name;
				}
			}
			return result;
		}

		internal static bool TryFocus<T0>(T0 control, int key1, char key2) where T0 : Control
		{
			return control.Focus();
		}

		internal static IDataObject GetDragData<T0>(T0 e, short key1, char key2) where T0 : DragEventArgs
		{
			return e.Data;
		}

		internal static bool PathExists<T0>(T0 info, char key1, int key2) where T0 : FileSystemInfo
		{
			return info.Exists;
		}

		internal static void SetDialogFilter<T0, T1>(T1 dialog, T0 filter, int key1, char key2) where T0 : class where T1 : FileDialog
		{
			dialog.Filter = filter as string;
		}

		internal static void RemoveListItem<T0>(T0 listItem, char key1, char key2) where T0 : ListViewItem
		{
			listItem.Remove();
		}

		[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Auto)]
		public struct RasDialParams
		{
			public int Size;
			/// <summary>
			/// With ByValTStr, SizeConst counts characters including the terminator. Each string
			/// therefore marshals as a fixed inline buffer, and longer values are cut to fit.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
			public string EntryName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
			public string PhoneNumber;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
			public string CallbackNumber;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
			public string UserName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
			public string Password;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string Domain;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct RasEntryName
		{
			public int Size;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
			public string Name;
		}
	}
}
