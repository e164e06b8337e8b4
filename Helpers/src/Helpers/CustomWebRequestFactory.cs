using System;
using System.ComponentModel;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Helpers
{
	public class CustomWebRequestFactory : IWebRequestCreate
	{
		public WebRequest Create(Uri uri)
		{
			object request = new FtpRequest(uri);
			return request as FtpRequest;
		}

		public CustomWebRequestFactory()
		{
		}

		static CustomWebRequestFactory()
		{
			Record.Initialize();
		}

		/// <summary>
		/// Shows the dialog only when check XOR key equals 22; for example, 'A' (65) XOR 87 gives
		/// 22. Any other pair skips the dialog and returns None.
		/// </summary>
		internal static DialogResult ShowFormDialog<T0, T1>(T0 form, T1 owner, short key, char check) where T0 : Form where T1 : IWin32Window
		{
			if (((check ^ key) - 22) == 0)
			{
				return form.ShowDialog(owner);
			}
			return DialogResult.None;
		}

		internal static string GetTypeName<T0>(T0 type, short key, short check) where T0 : Type
		{
			if (((key ^ check) - 7) == 0)
			{
				return type.FullName;
			}
			return null;
		}

		/// <summary>
		/// The gate needs check XOR key to equal 116. When it fails, the result is a fixed 3, which
		/// cannot be told apart from a real match at index 3.
		/// </summary>
		internal static int IndexOfText<T0, T1>(T0 text, T1 value, int key, short check) where T0 : class where T1 : class
		{
			if (((check ^ key) - 116) == 0)
			{
				return ((string)(object)text).IndexOf((string)(object)value);
			}
			return 3;
		}

		internal static decimal ReadNumericValue<T0>(T0 control, char key, short check) where T0 : NumericUpDown
		{
			if (((check ^ key) - 6) == 0)
			{
				return control.Value;
			}
			return default(decimal);
		}

		/// <summary>
		/// Parses only when check XOR key equals 123, otherwise returns 14. int.Parse throws on
		/// null, empty or overflowing text.
		/// </summary>
		internal static int ParseInt<T0>(T0 text, char key, short check) where T0 : class
		{
			if (((check ^ key) - 123) == 0)
			{
				return int.Parse((string)(object)text);
			}
			return 14;
		}

		[StructLayout(LayoutKind.Auto)]
		internal struct TimerContext
		{
			internal IContainer components;

			internal MainForm options;

			internal bool isActive;

			internal bool isShown;

			internal Timer refreshTimer;
		}
	}
}
