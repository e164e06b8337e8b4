/*
 * Stateless event data class that also hosts static wrappers over string, type, control and
 * collection operations, with string arguments cast via "as".
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Helpers
{
	public class TextEventArgs : EventArgs
	{
		public TextEventArgs()
		{
		}

		internal static string ConcatStrings<T0, T1>(T1 first, T0 second, short check1, int check2) where T0 : class where T1 : class
		{
			// Concat treats null as empty, so "ab" joined with a non-string value gives "ab".
			return string.Concat(first as string, second as string);
		}

		internal static string ToStringValue<T0>(T0 value, int check1, char check2)
		{
			// A null value throws here, since ToString is called directly.
			return value.ToString();
		}

		internal static string ReplaceText<T0, T1, T2>(T2 text, T1 oldValue, T0 newValue, short check1, char check2) where T0 : class where T1 : class where T2 : class
		{
			// A non-string text throws NullReferenceException, a null oldValue makes Replace throw
			// ArgumentNullException, and a null newValue deletes each match.
			return (text as string).Replace(oldValue as string, newValue as string);
		}

		internal static bool IsValueType<T0>(T0 type, short check1, short check2) where T0 : Type
		{
			return type.IsValueType;
		}

		internal static int GetControlWidth<T0>(T0 control, short check1, char check2) where T0 : Control
		{
			return control.Width;
		}

		internal static void InsertItem<T0, T1>(T0 list, int index, T1 item, int check1, short check2) where T0 : ArrayList
		{
			// An index equal to Count appends; a larger or negative index throws
			// ArgumentOutOfRangeException.
			list.Insert(index, item);
		}

		internal static void ClearList<T0>(T0 listView, int check1, char check2) where T0 : ListView
		{
			listView.Clear();
		}
	}
}
