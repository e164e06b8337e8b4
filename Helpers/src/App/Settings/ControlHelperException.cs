using System;
using System.Collections;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// the program's own exception type; also holds small helpers for controls, requests and text.
	/// </summary>
	public class ControlHelperException : Exception
	{
		/// <summary>
		/// Exception constructor without paramters
		/// </summary>
		public ControlHelperException()
			: base()
		{
		}

		/// <summary>
		/// Exception constructor with parameters
		/// </summary>
		/// <param name="message">message string</param>
		public ControlHelperException(string message) : base(message)
		{
		}

		/// <summary>
		/// Runs once, before the first instance is built or any static member is used, so the
		/// resolver hook is in place before any helper here runs.
		/// </summary>
		static ControlHelperException()
		{
			OptionsPanel.EnsureResolverHooked();
		}

		/// <summary>
		/// tells whether the control is visible
		/// </summary>
		internal static bool IsControlVisible<T0>(T0 control, int flags, char tag) where T0 : Control
		{
			return control.Visible;
		}

		/// <summary>
		/// matches the input text against the pattern
		/// </summary>
		internal static Match MatchPattern<T0, T1>(T0 input, T1 pattern, int flags, char tag) where T0 : class where T1 : class
		{
			// Both arguments are cast to string, so passing anything else throws
			// InvalidCastException; a null input or pattern makes Regex.Match throw.
			return Regex.Match((string)(object)input, (string)(object)pattern);
		}

		/// <summary>
		/// gets the x coordinate of the point
		/// </summary>
		internal static int GetPointX(ref Point point, int flags, char tag)
		{
			return point.X;
		}

		/// <summary>
		/// formats the text with three arguments
		/// </summary>
		internal static string FormatText<T0, T1, T2, T3>(T3 format, T0 first, T2 second, T1 third, int flags, short tag) where T3 : class
		{
			// The values are passed in parameter order, whatever their type names: "{0}-{1}-{2}"
			// with 1, 2, 3 gives "1-2-3". An index above 2 in the format throws FormatException.
			return string.Format((string)(object)format, first, second, third);
		}

		/// <summary>
		/// removes the item at the given index from the list
		/// </summary>
		internal static void RemoveItemAt<T0>(T0 list, int index, int flags, int tag) where T0 : ArrayList
		{
			// Throws ArgumentOutOfRangeException when index is negative or not below Count; later
			// items shift down by one.
			list.RemoveAt(index);
		}

		/// <summary>
		/// gets the tool bar button that was clicked
		/// </summary>
		internal static ToolBarButton ExtractButton<T0>(T0 e, char tag, short flags) where T0 : ToolBarButtonClickEventArgs
		{
			return e.Button;
		}

		/// <summary>
		/// gets the items of the combo box
		/// </summary>
		internal static ComboBox.ObjectCollection GetComboItems<T0>(T0 comboBox, short flags, char tag) where T0 : ComboBox
		{
			return comboBox.Items;
		}

		/// <summary>
		/// gets the system color for tool tips
		/// </summary>
		internal static Color GetInfoColor(char tag, int flags)
		{
			return SystemColors.Info;
		}

		/// <summary>
		/// sets the cookie container of the request
		/// </summary>
		internal static void SetCookieContainer<T0, T1>(T0 request, T1 cookies, char tag, int flags) where T0 : HttpWebRequest where T1 : CookieContainer
		{
			request.CookieContainer = cookies;
		}

		/// <summary>
		/// gets the first index of any of the given characters in the text
		/// </summary>
		internal static int FindFirstIndexOfAny<T0>(T0 text, char[] anyOf, char tag, short flags) where T0 : class
		{
			// Returns -1 when none of the characters occur.
			return ((string)(object)text).IndexOfAny(anyOf);
		}

		/// <summary>
		/// gets the parent of the control
		/// </summary>
		internal static Control GetParentControl<T0>(T0 control, char tag, int flags) where T0 : Control
		{
			// Null for a top-level control.
			return control.Parent;
		}

		/// <summary>
		/// Auto layout lets the runtime reorder the fields, so this struct cannot be marshalled to
		/// native code.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		internal struct ColumnLayout
		{
			internal ColumnHeader HeaderFirst;
			internal ColumnHeader HeaderSecond;
			internal ColumnHeader HeaderThird;
			internal System.ComponentModel.Container Components;
		}
	}
}
