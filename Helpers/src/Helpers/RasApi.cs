/*
 * Wraps the Windows Remote Access Service API to dial a phone-book entry and to list the entries
 * in the default phone book. Dial fills a RasDialParams record and passes it to RasDial.
 * GetEntryNames calls RasEnumEntries once to learn the entry count, then calls it again with a
 * larger array when more than one entry exists. Both rely on each record's Size field being set
 * before the native call. The remaining helpers pass straight through to a socket, control,
 * marshalling or cursor member.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Helpers
{
	public class RasApi
	{
		[DllImport("rasapi32.dll", EntryPoint = "RasDial", CharSet = CharSet.Auto)]
		public static extern int RasDial(IntPtr extensions, string phoneBook, ref RasApi.RasDialParams dialParams, int notifierType, IntPtr notifier, ref IntPtr connection);

		[DllImport("rasapi32.dll", EntryPoint = "RasHangUp", CharSet = CharSet.Auto)]
		public static extern uint RasHangUp(IntPtr connection);

		[DllImport("rasapi32.dll", EntryPoint = "RasEnumEntries", CharSet = CharSet.Auto)]
		public static extern uint RasEnumEntries(string reserved, string phoneBook, [In][Out] RasApi.RasEntryName[] entries, ref int bufferSize, out int entryCount);

		/// <summary>
		/// Returns the RasDial result code. When a handle is obtained, connection receives it, and
		/// that handle can be passed to RasHangUp.
		/// </summary>
		public static int Dial(string entryName, string userName, string password, ref IntPtr connection)
		{
			RasApi.RasDialParams dialParams = default(RasApi.RasDialParams);
			// RAS compares this structure size with the version it expects, so it must be set
			// before dialing.
			dialParams.Size = RegistryUtil.GetMarshalSize(typeof(RasApi.RasDialParams), 591, 617);
			dialParams.EntryName = entryName;
			dialParams.PhoneNumber = ChangeTracker.DecodeString(2104074324, 0, null, '~');
			dialParams.CallbackNumber = ChangeTracker.DecodeString(2104074332, 8, null, '\u000F');
			dialParams.UserName = userName;
			dialParams.Password = password;
			dialParams.Domain = ChangeTracker.DecodeString(2104074323, 7, null, '_');
			IntPtr value = IntPtr.Zero;
			// A null phone book selects the default one, and with a null notifier RasDial blocks
			// until the dial completes or fails.
			return RasApi.RasDial(IntPtr.Zero, null, ref dialParams, -1, value, ref connection);
		}

		public static string[] GetEntryNames()
		{
			int i;
			int count = 1;
			int entrySize = 0;
			int bufferSize = 0;
			RasApi.RasEntryName[] array = null;
			// Every record's Size must carry this marshalled size, or RAS rejects the buffer.
			entrySize = RegistryUtil.GetMarshalSize(typeof(RasApi.RasEntryName), 510, 472);
			bufferSize = count * entrySize;
			array = new RasApi.RasEntryName[count];
			array[0].Size = entrySize;
			// The first pass offers room for one entry. count comes back as the number of entries
			// and bufferSize as the bytes they need.
			RasApi.RasEnumEntries(null, null, array, ref bufferSize, out count);
			if (count > 1)
			{
				// With three entries, for example, a three-record array is built and the call
				// repeats with the grown bufferSize.
				array = new RasApi.RasEntryName[count];
				for (i = 0; i < array.Length; i++)
				{
					array[i].Size = entrySize;
				}
				RasApi.RasEnumEntries(null, null, array, ref bufferSize, out count);
			}
			if (array.Length < 1)
			{
				return null;
			}
			string[] names = new string[array.Length];
			// Names are copied only when the enumeration reported at least one entry.
			if (count > 0)
			{
				for (i = 0; i < array.Length; i++)
				{
					names[i] = array[i].Name;
				}
			}
			return names;
		}

		internal static int ReceiveData<T>(T socket, byte[] buffer, int size, SocketFlags socketFlags, int marker, int seed) where T : Socket
		{
			return socket.Receive(buffer, size, socketFlags);
		}

		internal static int GetControlHeight<T>(T control, char marker, int seed) where T : Control
		{
			return control.Height;
		}

		internal static string ReadAnsiString(IntPtr pointer, int seed, char marker)
		{
			return Marshal.PtrToStringAnsi(pointer);
		}

		internal static Cursor GetHandCursor(int seed, short marker)
		{
			return Cursors.Hand;
		}

		public RasApi()
		{
		}

		static RasApi()
		{
			Record.Initialize();
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 4)]
		public struct RasDialParams
		{
			static RasDialParams()
			{
				Record.Initialize();
			}

			public int Size;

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
			static RasEntryName()
			{
				Record.Initialize();
			}

			public int Size;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
			public string Name;
		}

		internal sealed class StateHolder
		{
			internal StateHolder()
			{
			}

			internal DownloadItem Instance;
		}
	}
}
