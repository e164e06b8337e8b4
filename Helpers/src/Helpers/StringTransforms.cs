/*
 * Small helpers: byte/string conversion through an encoding obtained from MainForm4, string
 * reversal, and generic wrappers that each forward to one framework member and ignore their
 * trailing key/salt arguments.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Helpers
{
	public sealed class StringTransforms
	{
		internal sealed class CheckBoxHolder
		{
			internal CheckBox CheckBox;

			internal CheckBoxHolder()
			{
			}
		}

		static StringTransforms()
		{
			Record.Initialize();
		}

		public StringTransforms()
		{
		}

		/// <summary>
		/// Null in gives null out. ToEncodedString passes a different number pair, so the two
		/// round-trip only if both pairs resolve the same encoding.
		/// </summary>
		public static byte[] GetEncodedBytes(string value)
		{
			if (value == null)
			{
				return null;
			}
			return MainForm4.ResolveEncoding(525, 621).GetBytes(value);
		}

		public static string ToEncodedString(byte[] data)
		{
			if (data == null)
			{
				return null;
			}
			return MainForm4.ResolveEncoding(772, 868).GetString(data);
		}

		public static string Reverse(string value)
		{
			// The text is normalized first. Swapping stops at half the length, so an odd middle
			// character stays put: "abc" becomes "cba".
			value = PointMath.NormalizeText(value, 185, '\u009D');
			int half = value.Length / 2;
			char[] chars = value.ToCharArray();
			for (int i = 0; i < half; i++)
			{
				int mirror = chars.Length - i - 1;
				char current = chars[i];
				chars[i] = chars[mirror];
				chars[mirror] = current;
			}
			return new string(chars);
		}

		internal static Assembly GetTypeAssembly<T>(T type, short key, int salt) where T : Type
		{
			return type.Assembly;
		}

		internal static void ApplyConstraintSetting<T>(T dataSet, bool enforce, int key, short salt) where T : DataSet
		{
			dataSet.EnforceConstraints = enforce;
		}

		internal static int QueryInterfacePointer(IntPtr unknown, ref Guid interfaceId, ref IntPtr result, int key, int salt)
		{
			return Marshal.QueryInterface(unknown, ref interfaceId, out result);
		}

		internal static void BeginDataTableLoad<T>(T table, short key, short salt) where T : DataTable
		{
			// The caller must later call EndLoadData and EndInit to end both modes.
			table.BeginInit();
			table.BeginLoadData();
		}

		internal static int GetRectangleWidth(ref Rectangle bounds, char key, short salt)
		{
			return bounds.Width;
		}

		internal static ListViewItem GetTopItem<T>(T listView, char key, short salt) where T : ListView
		{
			return listView.TopItem;
		}
	}
}
