using System;
using System.Drawing;
using System.Management;
using System.Windows.Forms;

namespace MediaGrabber
{
	public class EventWatcherHost
	{
		// Starts the watcher StartWatching built (the only place that can reach it).
		public void BeginWatching ()
		{
			if (watcher != null)
			{
				watcher.Start();
			}
		}

		public EventHandler Changed;

		public EventHandler Finished;

		ManagementEventWatcher watcher;

		public void DisposeWatcher ()
		{
			if (watcher != null)
			{
				watcher.Stop();
				watcher.Dispose();
			}
		}

		/// <summary>
		/// Stop errors are swallowed so that stopping an idle or already-stopped watcher does not
		/// throw.
		/// </summary>
		public void StopWatching ()
		{
			if (watcher != null)
			{
				try
				{
					watcher.Stop();
				}
				catch (Exception)
				{
				}
			}
		}

		public void CancelWatching ()
		{
			if (watcher != null)
			{
				try
				{
					watcher.Stop();
				}
				catch (Exception)
				{
				}
			}
		}

		public string BuildQueryString (string[] items)
		{
			string source = OptionsPanel2.DecodeString(25, 2, 129426347, 4L);
			string conditions = OptionsPanel2.DecodeString(6, 6, 129427119, 2L);
			for (int k = 0; k < items.Length; k++)
			{
				// Each item is wrapped between two fixed pieces and joined to the next by a
				// separator, so a single item gives no separator and an empty array leaves the
				// initial conditions text unchanged.
				conditions = string.Concat(conditions, RegistrySettings.Entry.DecodeString(1996846279, 'Ú', 1, typeof(NumericInput)), items[k], RegistrySettings.Entry.DecodeString(1996846367, 'j', 1, typeof(ControlHelpers.SmallLayoutBlock)));
				if (k < items.Length - 1)
				{
					conditions = string.Concat(conditions, RegistrySettings.Entry.DecodeString(1996846343, 'Þ', 1, typeof(ControlHelpers.MediumLayoutBlock)));
				}
			}
			// The query is the concatenation of five parts in this order: prefix, source, a middle
			// piece, the conditions, and a suffix.
			string[] result = new string[5];
			result[0] = RegistrySettings.Entry.DecodeString(1996846348, '³', 1, typeof(ByteTable));
			result[1] = source;
			result[2] = RegistrySettings.Entry.DecodeString(1996846429, 'K', 2, typeof(OptionsForm));
			result[3] = conditions;
			result[4] = RegistrySettings.Entry.DecodeString(1996846483, '$', 0, typeof(ThreadSafeList));
			return string.Concat(result);
		}

		public void ApplyQuery (RegistrySettings settings)
		{
			// Before StartWatching has run there is no watcher, so the new item list is silently
			// ignored.
			if (watcher == null)
			{
				return;
			}
			string query = BuildQueryString(settings.SplitItems());
			// Replacing Query keeps the existing EventArrived subscription on the same watcher.
			watcher.Query = new EventQuery(query);
		}

		public void StartWatching (RegistrySettings settings)
		{
			// Any previous watcher is stopped and disposed first, so repeated starts leave only
			// one live watcher subscribed to OnEventArrived.
			DisposeWatcher();
			string scope = OptionsPanel2.DecodeString(19, 4, 129425527, 15L);
			string query = BuildQueryString(settings.SplitItems());
			// The new watcher is only built and subscribed here; events arrive only after Start is
			// called on it elsewhere.
			watcher = new ManagementEventWatcher(scope, query);
			watcher.EventArrived += new EventArrivedEventHandler(OnEventArrived);
		}

		/// <summary>
		/// Runs on a management thread, not the UI thread, so Changed and Finished handlers must
		/// marshal any control updates themselves.
		/// </summary>
		private void OnEventArrived (object sender, EventArrivedEventArgs e)
		{
			// Any failure reading the event, its target or the id drops the event without
			// notifying listeners.
			try
			{
				string className = e.NewEvent.ClassPath.ClassName;
				ManagementBaseObject target = (ManagementBaseObject)OptionsPanel.GetManagementProperty(e.NewEvent, OptionsPanel2.DecodeString(26, 7, 129425511, 12L), 528, '\u0202');
				int id = DownloadQueue.ToInt(OptionsPanel.GetManagementProperty(target, RegistrySettings.Entry.DecodeString(1996846495, 'ì', 8, typeof(ConfirmDialog.ThirdCheckKey)), 83, 'A'), '\u0358', 838);
				if (ControlHelpers.CompareOrIndexOf(className, OptionsPanel2.DecodeString(9, 5, 129425556, 9L), 454, 494) == 0)
				{
					if (Changed != null)
					{
						// The numeric id is passed as the sender argument, not in the event args.
						Changed(id, null);
					}
				}
				else if (className.CompareTo(RegistrySettings.Entry.DecodeString(1996846466, '\u0081', 1, typeof(CharTable))) == 0)
				{
					if (Finished != null)
					{
						Finished(id, null);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		static EventWatcherHost ()
		{
			OptionsPanel.RegisterResourceResolver();
		}

		internal static void SetControlText<T0, T1>(T1 control, T0 text, char key1, short key2) where T0 : class where T1 : Control
		{
			control.Text = (string)(object)text;
		}

		internal static int GetControlHeight<T0>(T0 control, short key1, short key2) where T0 : Control
		{
			return control.Height;
		}

		internal static DialogResult ShowMessage<T0, T1>(T0 text, T1 caption, MessageBoxButtons buttons, int key1, short key2) where T0 : class where T1 : class
		{
			return MessageBox.Show((string)(object)text, (string)(object)caption, buttons);
		}

		internal static void SetDock<T0>(T0 control, DockStyle dock, short key1, short key2) where T0 : Control
		{
			control.Dock = dock;
		}

		internal static int GetImageWidth<T0>(T0 image, int key1, short key2) where T0 : Image
		{
			return image.Width;
		}

		internal static void SetTabIndex<T0>(T0 page, int index, short key1, short key2) where T0 : TabPage
		{
			page.TabIndex = index;
		}

		internal static void CloseForm<T0>(T0 form, short key1, int key2) where T0 : Form
		{
			form.Close();
		}

		internal static void SetListViewMode<T0>(T0 listView, View view, int key1, short key2) where T0 : ListView
		{
			listView.View = view;
		}

		internal sealed class ControlSet
		{

			internal TextBox InputBox;
			internal Label StatusLabel;
			internal CheckBox EnableCheck;

			internal ControlSet ()
			{
			}
		}
	}
}
