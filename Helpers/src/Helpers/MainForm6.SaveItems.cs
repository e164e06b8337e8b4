/*
 * Turns the checked rows of the file list into download items, adds each to the settings and
 * status stores, and closes the form with an OK result. The edit mode sets each item's state and
 * verified flag. In Secondary mode it also decides whether each item starts now or stays queued.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Helpers {
	public partial class MainForm6 : System.Windows.Forms.Form {

		private void SaveItems(EditMode mode) {
			bool anyChecked = false;
			foreach (ListViewItem listItem in state.FileList.Items)
			{ if (listItem.Checked)
				anyChecked = true; }

			if (!anyChecked)
			{
				// With no row checked, it returns without saving once the warning box reports OK.
				if (DialogResult.OK == MessageBox.Show(this, MenuPresenter.ResolveString(1, typeof(FtpRequest), 571028977, null), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation))
					return;
			}

			AbortWorkerThread();
			ChangeTracker tracker = state.Settings.GetSettingsStore();
			ArrayList added = new ArrayList();

			foreach (ListViewItem listItem in state.FileList.Items)
			{
				if (!listItem.Checked)
					continue;

				// A row tagged with an item updates that item. Any other tag, including a long
				// offset, gives a new item.
				DownloadItem item = listItem.Tag is DownloadItem ? (DownloadItem)listItem.Tag : new DownloadItem();
				item.Name = listItem.SubItems[3].Text;
				item.Owner = listItem.Text;
				item.Group = listItem.SubItems[4].Text;
				ProfileEditorForm.UpdateFileName(item);
				item.Creator = state.wildcardCheckBox.Checked ? null : listItem.SubItems[5].Text;
				if (!item.IsResumable)
					item.IsResumable = state.showBrowserInfoCheckBox.Checked;
				item.Publisher = detailTextBox.Text;
				item.Source = state.networkAddressTextBox.Text;
				// Summary and Hash are filled only if still null, and stay null when the box text
				// equals the string from DecodeString.
				if (item.Summary == null)
					item.Summary = string.Equals(firstTextBox.Text, ChangeTracker.DecodeString(2104074324, 0, null, '\u001F')) ? null : firstTextBox.Text;
				if (item.Hash == null)
					item.Hash = string.Equals(state.userAgentTextBox.Text, ChangeTracker.DecodeString(2104074332, 8, null, 'ö')) ? null : state.userAgentTextBox.Text;

				item.IsVerified = (mode == EditMode.Tertiary);
				if (listItem.Tag is long)
					item.Offset = (long)listItem.Tag;

				// Secondary mode adds items as Queued; every other mode adds them as Failed.
				tracker.AddToState(mode == EditMode.Secondary ? DownloadItem.DownloadState.Queued : DownloadItem.DownloadState.Failed, item);
				state.Settings.GetStatusStore().AddItem(item);
				added.Add(item);
			}

			if (EditMode.Secondary == mode)
			{
				// Items already running count against the limit. For example, with a limit of 3
				// and 2 running, only the first added item starts and the rest stay queued.
				int running = state.Settings.GetSettingsStore().CountInState(DownloadItem.DownloadState.Paused);
				foreach (DownloadItem item in added)
				{
					// Items under MaxDownloads are started; the rest move to Queued.
					if (running < state.Settings.GetNotifyStore().Scheduler.MaxDownloads)
					{
						DownloadMenuForm.ShouldStartItem(item, state.Settings);
						running++;
					}
					else
						state.Settings.GetSettingsStore().Transition(item, DownloadItem.DownloadState.Queued);
				}
			}

			state.Settings.RefreshDisplay();
			SaveRegistryValues();
			DialogResult = DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing) {
			// Components are released only when disposing is true; the base is disposed in either
			// case.
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}
	}
}
