/*
 * Restores and saves the main window's position, size, window state, topmost flag, media-type
 * checkboxes, source selection and list column widths in the registry key from
 * MainForm.SettingsKey. LoadWindowState reads each value with a default, clamps position and size
 * through NormalizeSizePair, and applies them to the form. SaveWindowState writes the same value
 * names back. Both methods swallow every exception, so a failure silently skips the remaining
 * steps. The class also holds small generic helpers that each forward to one framework member.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MediaGrabber
{
	public class LayoutPersistence
	{
		/// <summary>
		/// Pairs a MainForm with a Socket; LayoutKind.Auto lets the runtime choose the field
		/// layout.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		internal struct LayoutState
		{
			internal MainForm Window;

			internal Socket Connection;
		}

		/// <summary>
		/// Runs once, before the first use of any member of this class, to call
		/// OptionsPanel.RegisterResourceResolver.
		/// </summary>
		static LayoutPersistence()
		{
			OptionsPanel.RegisterResourceResolver();
		}

		/// <summary>
		/// Checks each value on its own against the inclusive range -7000 to 7000 and replaces only
		/// the value that falls outside it. For example, first = 9000 and second = 50 become
		/// firstDefault and 50, while 7000 is kept.
		/// </summary>
		public static void NormalizeSizePair(ref int first, ref int second, int firstDefault, int secondDefault)
		{
			if (first > 7000 || first < -7000)
			{
				first = firstDefault;
			}
			if (second > 7000 || second < -7000)
			{
				second = secondDefault;
			}
		}

		public static void LoadWindowState(MainForm form)
		{
			try
			{
				RegistryKey key = MainForm.SettingsKey;

				// GetValue returns an object, so the cast to int throws if the value is stored as
				// anything other than a DWORD. The catch block then skips every setting after this
				// one.
				int left = (int)key.GetValue(OptionsPanel2.DecodeString(26, 7, 129426921, 15L), 300);
				int top = (int)key.GetValue(RegistrySettings.Entry.DecodeString(1996846835, '\u009B', 3, typeof(NumericInput)), 100);
				NormalizeSizePair(ref left, ref top, 300, 100);
				form.Location = new Point(left, top);

				form.WindowState = (FormWindowState)(int)key.GetValue(RegistrySettings.Entry.DecodeString(1996846841, 'J', 5, typeof(PathUtility)), FormWindowState.Normal);
				form.TopMost = (int)key.GetValue(RegistrySettings.Entry.DecodeString(1996846818, '5', 8, typeof(MemoryLabelKey)), 0) != 0;

				// Bit 1 is video, bit 2 is images and bit 4 is documents. The default 3 checks
				// video and images only.
				int filters = (int)key.GetValue(RegistrySettings.Entry.DecodeString(1996846872, 'µ', 5, typeof(DownloadQueue)), 3);
				form.CheckVideo.Checked = (filters & 1) != 0;
				form.CheckImages.Checked = (filters & 2) != 0;
				form.CheckDocuments.Checked = (filters & 4) != 0;

				form.SourceBox.SelectedIndex = (int)key.GetValue(OptionsPanel2.DecodeString(26, 3, 129425936, 6L), 1);

				// Widths are split on spaces, and part i sets column i. If there are more parts
				// than columns, the indexer throws, and the catch leaves the window size
				// unrestored.
				string widths = (string)key.GetValue(RegistrySettings.Entry.DecodeString(1996846896, '"', 2, typeof(EventWatcherHost)), null);
				if (widths != null)
				{
					string[] parts = widths.Split(new char[] { ' ' });
					for (int i = 0; i < parts.Length; i++)
					{
						form.MediaList.Columns[i].Width = ResourceLocator.ParseShortValue(parts[i], 'W', 98);
					}
				}

				// Width and height use the same clamp as the position, with 470 x 250 as their
				// defaults.
				int width = (int)key.GetValue(RegistrySettings.Entry.DecodeString(1996846937, '8', 8, typeof(RegistryHelpers)), 470);
				int height = (int)key.GetValue(OptionsPanel2.DecodeString(4, 5, 129425927, 7L), 250);
				NormalizeSizePair(ref width, ref height, 470, 250);
				form.Width = width;
				form.Height = height;
			}
			catch (Exception)
			{
			}
		}

		public static void SaveWindowState(MainForm form)
		{
			try
			{
				RegistryKey key = MainForm.SettingsKey;

				// Bounds are written only while the window is not maximized. This keeps the stored
				// values at the normal-state bounds instead of the maximized ones.
				if (form.WindowState != FormWindowState.Maximized)
				{
					Point location = form.Location;
					key.SetValue(OptionsPanel2.DecodeString(26, 7, 129426921, 15L), OptionsForm.GetCoordinate(ref location, 'ů', 338));
					location = form.Location;
					key.SetValue(RegistrySettings.Entry.DecodeString(1996846835, '\u009B', 3, typeof(NumericInput)), OptionsForm.GetCoordinate(ref location, 'ː', 750));
					key.SetValue(RegistrySettings.Entry.DecodeString(1996846937, '8', 8, typeof(RegistryHelpers)), form.Width);
					key.SetValue(OptionsPanel2.DecodeString(4, 5, 129425927, 7L), form.Height);
				}

				key.SetValue(RegistrySettings.Entry.DecodeString(1996846841, 'J', 5, typeof(PathUtility)), (int)form.WindowState);
				key.SetValue(RegistrySettings.Entry.DecodeString(1996846818, '5', 8, typeof(MemoryLabelKey)), form.TopMost ? 1 : 0);

				int filters = 0;
				if (form.CheckVideo.Checked)
				{
					filters |= 1;
				}
				if (form.CheckImages.Checked)
				{
					filters |= 2;
				}
				if (form.CheckDocuments.Checked)
				{
					filters |= 4;
				}
				key.SetValue(RegistrySettings.Entry.DecodeString(1996846872, 'µ', 5, typeof(DownloadQueue)), filters);

				key.SetValue(OptionsPanel2.DecodeString(26, 3, 129425936, 6L), form.SourceBox.SelectedIndex);

				// Starts from a decoded prefix and appends each column width followed by a decoded
				// separator. TrimEnd with an empty array removes trailing whitespace before the
				// string is stored.
				string widths = OptionsPanel2.DecodeString(6, 1, 129427112, 10L);
				foreach (ColumnHeader column in form.MediaList.Columns)
				{
					widths = string.Concat(widths, column.Width, OptionsPanel2.DecodeString(28, 7, 129425976, 5L));
				}
				key.SetValue(RegistrySettings.Entry.DecodeString(1996846896, '"', 2, typeof(EventWatcherHost)), widths.TrimEnd(new char[0]));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Assigns the tab index and returns nothing.
		/// </summary>
		internal static void SetTabIndex<T0>(T0 control, int tabIndex, short check, char key) where T0 : Control
		{
			control.TabIndex = tabIndex;
		}

		internal static ListView GetListView<T0>(T0 item, int check, char key) where T0 : ListViewItem
		{
			return item.ListView;
		}

		internal static void SetClientSize<T0>(T0 form, Size size, int check, char key) where T0 : Form
		{
			form.ClientSize = size;
		}

		internal static void ClearList<T0>(T0 list, short check, int key) where T0 : ArrayList
		{
			list.Clear();
		}

		internal static void SetVisible<T0>(T0 control, bool visible, char key, short check) where T0 : Control
		{
			control.Visible = visible;
		}

		internal static void CloseStream<T0>(T0 stream, int check, short key) where T0 : Stream
		{
			stream.Close();
		}

		/// <summary>
		/// Puts the socket into listening state with the given backlog. The socket must already be
		/// bound, or Listen throws.
		/// </summary>
		internal static void StartListening<T0>(T0 socket, int backlog, char check, char key) where T0 : Socket
		{
			socket.Listen(backlog);
		}

		internal static string ConcatToString<T0, T1>(T0 first, T1 second, int check, short key)
		{
			return string.Concat(first, second);
		}

		internal static AppDomain GetCurrentDomain(int check, short key)
		{
			return AppDomain.CurrentDomain;
		}

		/// <summary>
		/// The address is cast to string, so any other reference type throws InvalidCastException
		/// before WebRequest.Create runs.
		/// </summary>
		internal static WebRequest CreateWebRequest<T0>(T0 address, int check, short key) where T0 : class
		{
			return WebRequest.Create((string)(object)address);
		}

		/// <summary>
		/// Shows the menu at a position relative to the given control's client area.
		/// </summary>
		internal static void ShowContextMenu<T0, T1>(T0 menu, T1 control, Point position, int check, char key) where T0 : ContextMenu where T1 : Control
		{
			menu.Show(control, position);
		}

		internal static void SetHeaderStyle<T0>(T0 listView, ColumnHeaderStyle style, short check, int key) where T0 : ListView
		{
			listView.HeaderStyle = style;
		}

		internal static int GetLabelItem<T0>(T0 args, short check, short key) where T0 : LabelEditEventArgs
		{
			return args.Item;
		}
	}
}
