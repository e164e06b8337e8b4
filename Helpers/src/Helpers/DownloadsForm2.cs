/*
 * Coordinates download items held in the main form's settings store, moving them between states,
 * starting them under a parallel limit, processing them and clearing finished ones. Every member
 * reaches the form through the shared context holder, which the constructor fills and which must
 * be set before any other instance call. Notify routes the form's menu or control events by sender
 * identity to the same handlers the public methods use. Starting always funnels through
 * RemoveEntriesRecursive, which starts the first part of a list and re-queues the rest.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Helpers {
	public class DownloadsForm2 : IChangeListener {
		public const string ConfirmRemoveMessage = "Remove all finished downloads?";

		/// <summary>
		/// Holds the MainForm in its Data property; all instance methods dereference it without a
		/// null check.
		/// </summary>
		private GraphicsHelper.ContextHolder context = new GraphicsHelper.ContextHolder();

		/// <summary>Exit is allowed only while no download is running or waiting to finish.</summary>
		public bool CanExit() {
			return !context.Data.GetSettingsStore().HasModifications();
		}

		/// <summary>Auto-start: downloads cut off by the last exit (loaded as Failed) are restarted.</summary>
		public void Start() {
			FilterFinishedDownloads();
		}

		/// <summary>Starts queued downloads, only up to the parallel limit when withinLimit is true.</summary>
		public void Refresh(bool withinLimit) {
			RemoveEntriesRecursive(context.Data.GetSettingsStore().GetItemsInState(DownloadItem.DownloadState.Queued), context.Data, !withinLimit);
		}

		public void ShowQueue() {
			RefreshList();
		}

		public DownloadsForm2(MainForm form) {
			DownloadsForm2 self = this;
			object owner = form;
			// The argument is already a MainForm, so the cast keeps the same reference.
			self.context.Data = owner as MainForm;
		}

		public void Notify(object sender, EventArgs e) {
			// Matches on reference identity, so a sender that equals none of these five is
			// ignored.
			if (sender == context.Data.ႠႳ) {
				ProcessFinishedDownloads();
			}
			
			else if (sender == context.Data.ႠႰ) {
				FilterFinishedDownloads();
			}
			
			else if (sender == context.Data.ႠႼ) {
				this.ClearFinishedDownloads(false);
			}
			
			else if (sender == context.Data.ScheduleMenuItem) {
				RefreshList();
			}
			
			else if (sender == context.Data.ႥႣ) {
				ProcessSelected();
			}
		}

		/// <summary>
		/// A null collection returns true without refreshing the display. Otherwise every item is
		/// handed to ProcessItem even after one fails, and the result is false if any of them
		/// failed.
		/// </summary>
		protected bool ProcessDownloads(ICollection items) {
			if (items == null) {
				return true;
			}

			bool result = true;

			foreach (DownloadItem item in items) {
				if (!DownloadMenuForm.ProcessItem(item, context.Data)) {
					result = false;

					continue;
				}
			}

			this.context.Data.RefreshDisplay();

			return result;
		}

		public bool ProcessFinishedDownloads() {
			object items = context.Data.GetSettingsStore().GetItemsInState(DownloadItem.DownloadState.Queued);

			// This result is overwritten below, so only the pass over running items decides the return value.
			bool result = ProcessDownloads((ArrayList)items);

			items = context.Data.GetSettingsStore().GetItemsInState(DownloadItem.DownloadState.Paused);

			result = ProcessDownloads((ArrayList)items);

			return result;
		}


		internal static void RemoveEntries(IList items, MainForm form) {
			RemoveEntriesRecursive(items, form, false);
		}


		/// <summary>
		/// Starts at most startCount items from the front of the list and puts the rest back to
		/// Queued. Example: 5 items, MaxDownloads 3 and 1 Paused item give startCount 2, so items
		/// 4, 3 and 2 are queued and items 0 and 1 are started.
		/// </summary>
		internal static void RemoveEntriesRecursive(IList items, MainForm form, bool startAll) {
			if (items == null || items.Count == 0) {
				return;
			}

			int index;
		
			int startIndex;

			int startCount;

			if (startAll) {
				startCount = items.Count;
			}
			
			else {
				// This can be zero or negative when Paused items fill the limit; then the loop
				// below queues every item and none is started.
				startCount = form.GetNotifyStore().Scheduler.MaxDownloads - form.GetSettingsStore().CountInState(DownloadItem.DownloadState.Paused);
			}

			if (startCount > items.Count) {
				startCount = items.Count;
			}
 
			// Walks from the end of the list down to startCount, so only the leading items remain
			// to be started.
			index = items.Count - 1;

			while (index > -1 && index >= startCount) {
				form.GetSettingsStore().Transition(items[index] as DownloadItem, DownloadItem.DownloadState.Queued);
				index--;
			}

			for (startIndex = 0; startIndex < startCount; startIndex++) {
				DownloadMenuForm.StartItem(items[startIndex] as DownloadItem, form, startAll);
			}

			form.RefreshDisplay();
		}

		/// <summary>
		/// Collects the Failed items that are not verified and starts them through RemoveEntries,
		/// which applies the parallel limit.
		/// </summary>
		public void FilterFinishedDownloads() {
			object items = context.Data.GetSettingsStore().GetItemsInState(DownloadItem.DownloadState.Failed);

			ArrayList retryItems = new ArrayList();

			foreach (DownloadItem item in (ArrayList)items) {
				// Only stopped items not marked verified are restarted; they go through the
				// parallel-limit restart.
				if (!item.IsVerified) {
					retryItems.Add(item);
				}
			}

			RemoveEntries(retryItems, context.Data);
		}

		public void ClearFinishedDownloads(bool skipConfirmation) {
			// The dialog is shown only when the caller does not skip it and the ConfirmRemove
			// prompt setting is on; Cancel leaves everything unchanged.
			if (!skipConfirmation && this.context.Data.GetNotifyStore().Prompts.ConfirmRemove && DialogResult.Cancel == MessageDialog.CreateDialog(this.context.Data, MessageDialog.MessageKind.All, null).ShowDialog(this.context.Data)) {
				return;
			}

			// Finished downloads are Stopped (7), as the engine sets them.
			object items = this.context.Data.GetSettingsStore().GetItemsInState(DownloadItem.DownloadState.Stopped);

			foreach (DownloadItem item in (ArrayList)items) {
				item.ClearSavedRecord();
			}

			// Saved records are cleared item by item before the store resets the state, while the
			// items are still reachable by state.
			this.context.Data.GetSettingsStore().ResetState(DownloadItem.DownloadState.Stopped);

			// Reloads the visible list with the store's items filtered by the kind and data
			// currently selected in the image store.
			this.context.Data.GetStatusStore().LoadItems(this.context.Data.GetSettingsStore().GetFiltered(this.context.Data.GetImageStore().GetSelectedKind(), this.context.Data.GetImageStore().GetSelectedData()));

			this.context.Data.RefreshDisplay();
		}

		public void OnRemoveClick(object sender, EventArgs e) {
			this.RefreshList();
		}


		public void RefreshList() {
			// The sound plays only if it is configured and enabled; newly added items are then
			// started within the parallel limit.
			if (this.context.Data.GetNotifyStore().Formatter.CompleteSound != null && this.context.Data.GetNotifyStore().Formatter.CompleteSound.Enabled) {
				SoundPlayer.PlaySoundFile(this.context.Data.GetNotifyStore().Formatter.CompleteSound.FilePath);
			}

			RemoveEntries(this.context.Data.GetSettingsStore().GetAdded(), this.context.Data);
		}

		public void OnProcessClick(object sender, EventArgs e) {
			if (this.context.Data.GetNotifyStore().Formatter.FailureSound != null && this.context.Data.GetNotifyStore().Formatter.FailureSound.Enabled) {
				SoundPlayer.PlaySoundFile(this.context.Data.GetNotifyStore().Formatter.FailureSound.FilePath);
			}

			ProcessSelected();
		}

		public void ProcessSelected() {
			// Runs ProcessDownloads over every item in the store, whatever its state.
			this.ProcessDownloads(this.context.Data.GetSettingsStore().GetAllItems());
		}

		/// <summary>
		/// Runs once, before the first use of this type.
		/// </summary>
		static DownloadsForm2() {
			Record.Initialize();
		}

		internal static void UpdateListView<T0>(T0 listView, short key, short seed) where T0 : ListView {
			listView.BeginUpdate();
		}

		internal static DialogResult ShowModalForm<T0, T1>(T1 form, T0 owner, char key, char seed)
			where T0 : IWin32Window where T1 : Form {
			return form.ShowDialog(owner);
		}

		internal static Process StartProcess<T0>(T0 target, short key, short seed) where T0 : class {
			// The target is cast to string, so any other reference type throws
			// InvalidCastException.
			return Process.Start((string)(object)target);
		}

		internal static Size GetClientSize<T0>(T0 control, int key, char seed) where T0 : Control {
			return control.ClientSize;
		}

		internal sealed class FormControls {
			internal Control[] controls;

			internal TreeView treeView;

			internal Button actionButton;

			internal System.ComponentModel.IContainer components;

			internal ResourceHost resourceHost;

			internal MainForm mainForm;
		}
	}
}
