/*
 * Thin static wrappers forward single calls to Windows Forms, socket and web request members, and
 * two nested classes only hold references to dialog controls. The static constructor runs
 * Record.Initialize once before any member of this class is first used.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;

namespace Helpers
{
	internal sealed class WinFormsHelpers
	{
		public string Title;
		public AccessorCache.ValueGetter Provider;
		public Type ItemType;

		/// <summary>
		/// Runs once, before the first instance or static member access, so Record.Initialize
		/// precedes every wrapper call.
		/// </summary>
		static WinFormsHelpers()
		{
			Record.Initialize();
		}

		internal static DialogResult ShowMessageBox<TCaption, TOwner, TText>(TOwner owner, TText text, TCaption caption, MessageBoxButtons buttons, short check1, int check2)
			where TCaption : class
			where TOwner : IWin32Window
			where TText : class
		{
			// Casting through object lets generic class arguments reach the string parameters; a
			// non-string argument throws InvalidCastException, while null passes as null.
			return MessageBox.Show(owner, (string)(object)text, (string)(object)caption, buttons);
		}

		internal static int GetMinute(ref DateTime value, char check1, int check2)
		{
			// value is passed by reference but only read; the result is 0 to 59.
			return value.Minute;
		}

		internal static DialogResult ShowFormDialog<TForm>(TForm form, int check1, int check2)
			where TForm : Form
		{
			return form.ShowDialog();
		}

		internal static bool IsSocketConnected<TSocket>(TSocket socket, int check1, int check2)
			where TSocket : Socket
		{
			return socket.Connected;
		}

		internal static int IndexOfChar<TText>(TText text, char value, int startIndex, short check1, char check2)
			where TText : class
		{
			// Same cast rule as ShowMessageBox; IndexOf returns -1 when value is absent and throws
			// if startIndex exceeds the string length.
			return ((string)(object)text).IndexOf(value, startIndex);
		}

		internal static void SetCredentials<TCredentials, TRequest>(TRequest request, TCredentials credentials, short check1, char check2)
			where TRequest : WebRequest
			where TCredentials : ICredentials
		{
			request.Credentials = credentials;
		}

		internal static void ClickButton<TButton>(TButton button, short check1, char check2)
			where TButton : System.Windows.Forms.Button
		{
			button.PerformClick();
		}

		internal static void SetListViewAlignment<TListView>(TListView listView, ListViewAlignment alignment, int check1, char check2)
			where TListView : ListView
		{
			listView.Alignment = alignment;
		}

		/// <summary>
		/// Only holds references to an options dialog's controls; nothing here creates or lays them
		/// out.
		/// </summary>
		internal sealed class OptionsForm
		{
			internal FlatGroupBox Model;
			internal System.Windows.Forms.TextBox HostTextBox, ValueTextBox;
			internal System.Windows.Forms.Label TitleLabel, DescriptionLabel, StatusLabel;
			internal System.Windows.Forms.ComboBox ItemComboBox;
			internal System.Windows.Forms.NumericUpDown CountUpDown;
			internal TreePickerForm Options;
			internal System.ComponentModel.Container Components;
		}

		internal sealed class AboutPanel
		{
			internal string Caption;
			internal System.Windows.Forms.Panel ContentPanel;
			internal System.Windows.Forms.Label MessageLabel;
			internal System.Windows.Forms.PictureBox IconBox;
		}
	}
}
