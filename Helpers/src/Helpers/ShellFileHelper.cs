using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Helpers
{
	public partial class ShellFileHelper
	{
		// Use this structure to receive the result of calling SHGetFileInfo
		[StructLayout(LayoutKind.Sequential)]
		private struct ShellFileInfo
		{
			/// <summary>
			/// Field order and types must match the native SHFILEINFO layout, or the strings below
			/// are read from the wrong offsets.
			/// </summary>
			public IntPtr IconHandle;
			public int IconIndex;
			public uint Attributes;
			/// <summary>
			/// The fixed sizes 260 and 80 are part of that layout; Marshal.SizeOf depends on them.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string DisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)] public string TypeName;
		}

		// The SHGFI_ flags of SHGetFileInfo that this class passes
		[Flags]
		private enum ShellFileInfoFlags : uint
		{
			SmallIcon = 0x1,
			UseFileAttributes = 0x10,
			Icon = 0x100,
			TypeName = 0x400
		}

		// Import the native SHGetFileInfo function
		[DllImport("Shell32.dll", EntryPoint = "SHGetFileInfo")]
		private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, out ShellFileInfo psfi, uint cbfileInfo, ShellFileInfoFlags uFlags);

		/// <summary>
		/// Private constructor: the class is used only through its static members.
		/// </summary>
		private ShellFileHelper()
		{
		}

		// Call this function to get the file type of a file, e.g. GetFileTypeName("mytextfile.txt") would return "Text Document"
		public static string GetFileTypeName(string filename)
		{
			ShellFileInfo shinfo = new ShellFileInfo();
			// With UseFileAttributes the file need not exist; the type is looked up from the name
			// and the attribute value 128 passed here.
			SHGetFileInfo(filename, 128, out shinfo, (uint)Marshal.SizeOf(shinfo), ShellFileInfoFlags.TypeName | ShellFileInfoFlags.UseFileAttributes);
			return shinfo.TypeName;
		}

		// Call this function to get the icon of a file as a Bitmap, e.g. GetFileIcon("C:\Notepad.exe", true) [using the SMALL icon]
		public static Bitmap GetFileIcon(string pFN, bool Small)
		{
			// Use these variables to store the Bitmap and icon handle
			Bitmap resulting_bitmap = null;

			// The Bitmap is copied out before the Icon wrapper is disposed and the native handle
			// destroyed, so it stays valid after both are released.
			Icon microsoft_icon = null;
			
			// Try to get the icon from the file name
			IntPtr icon_handle = GetFileIconHandle(pFN, Small);

			// Get an Icon from the handle
			microsoft_icon = Icon.FromHandle(icon_handle);

			// Convert the Icon to a Bitmap
			resulting_bitmap = microsoft_icon.ToBitmap();

			// Dispose the managed Icon wrapper
			microsoft_icon.Dispose();

			// Destroy the native icon resource
			ControlHelpers.DestroyIcon(icon_handle);

			// Return a Bitmap object
			return resulting_bitmap;
		}

		// Call this function to get the icon of a file, as an IntPtr (rather than an Icon or a Bitmap), e.g. GetFileIconHandle("C:\Notepad.exe", true) [using the SMALL icon]
		public static IntPtr GetFileIconHandle(string pFN, bool Small)
		{
			// Set up the flags in a friendly way to use
			ShellFileInfoFlags flags = ShellFileInfoFlags.Icon | ShellFileInfoFlags.UseFileAttributes;

			// Use the small icon if "Small" is true
			if (Small)
			{
				// The small-icon flag is combined with, not substituted for, the icon flag.
				flags = ShellFileInfoFlags.Icon | ShellFileInfoFlags.SmallIcon | ShellFileInfoFlags.UseFileAttributes;
			}

			// An empty structure
			ShellFileInfo psfi = new ShellFileInfo();
			
			// Call the native function from the API
			SHGetFileInfo(pFN, 256, out psfi, (uint)Marshal.SizeOf(psfi), flags);
			// The caller owns this native handle and must destroy it; it may be zero when the
			// lookup fails.
			return psfi.IconHandle;
		}

		internal static int GetRectangleTop(ref System.Drawing.Rectangle rectangle, int key1, int key2)
		{
			if ((key1 ^ key2) != 98)
			{
				return 0;
			}
			return rectangle.Top;
		}
	}
}
