/*
 * Carries out the download list's menu commands for a MainForm, acting on the selected
 * DownloadItem or items that the form returns. The commands stop, restart or requeue items through
 * their DownloadWorker2 connection and the form's settings store, delete an item's files, open
 * files and folders with Process.Start or the shell, run the configured scanner program, copy item
 * text to the clipboard, and reorder list view rows in step with the store's Added list. The
 * static helpers take the MainForm as a parameter, while the instance methods use the m_mainForm
 * given to the constructor. The short public wrappers at the top forward to these methods under
 * other names.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// Performs the operations that the download list menu of the main form asks for.
	/// </summary>
	public class DownloadMenuForm : BaseForm
	{
		// The program's callers (the old DownloadsForm) use these names for the actions below.
		public void Notify(object sender, EventArgs e) { OnMenuClick(sender, e); }

		public static bool ProcessItem(DownloadItem item, MainForm form) { return RemoveItem(item, form); }

		/// <summary>
		/// Returns CanOpenItem's result, which is true only when StartVirusScan succeeds and the
		/// item is handed to SplashForm.
		/// </summary>
		public static bool TryRemoveItem(DownloadItem item, MainForm form) { return CanOpenItem(item, form); }

		public static bool StartItem(DownloadItem item, MainForm form, bool start) { return RefreshItemState(item, form, start); }

		public static bool ShouldStartItem(DownloadItem item, MainForm form) { return CanCancelItem(item, form); }

		public static void OpenFileLocation(Form form, string fileName) { OpenFolder(form, fileName); }

		public static void PromptOpenLink(MainForm form, string fileName, string tempFileName) { ConfirmAndStart(form, fileName, tempFileName); }

		public void ShowItemDialog() { ConfirmRemove(); }

		public void AddDownload() { new MenuActionHandler(m_mainForm).ShowAddUrlDialog(); }

		public void StopDownload() { ProcessSelection(); }

		public void Start() { StartDownload(); }

		/// <summary>
		/// Each selected item goes through CanCancelItem, which picks the start flag and calls
		/// RefreshItemState; the returned values are ignored.
		/// </summary>
		public void StartDownload()
		{
			foreach (DownloadItem item in GetSelectedItems())
			{
				CanCancelItem(item, m_mainForm);
			}
		}

		public const string RemoveSelectedPrompt = "Remove selected download(s) from DAM?";
		public const string RemoveIncompletePrompt = "The selected download(s) is not complete. Are you sure you want to remove it from DAM?";
		public const string NoScannerPrompt = "Can't scan for virus because no scanner program is selected. Do you want to select a scanner program?";
		public const string FileNotFoundMessage = "Sorry, the file is not found in its save location.";

		/// <summary>
		/// Set once by the constructor; every instance method reads the selection, settings and
		/// list view through it.
		/// </summary>
		private MainForm m_mainForm;

		/// <summary>
		/// Runs once, before the type is first used, so OptionsPanel's hook is in place before any
		/// menu action runs.
		/// </summary>
		static DownloadMenuForm()
		{
			OptionsPanel.EnsureResolverHooked();
		}

		public DownloadMenuForm(MainForm mainForm)
		{
			m_mainForm = mainForm;
		}

		/// <summary>
		/// Takes care of all menu events of the download list.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnMenuClick(object sender, EventArgs e)
		{
			// Sender is compared by reference with each menu item of the form and the first match
			// wins; a sender that matches none of them does nothing.
			if( sender == m_mainForm.processSelectionMenuItem )
			{
				ProcessSelection();
			}
			else if( sender == m_mainForm.openItemsMenuItem )
			{
				OpenItems();
			}
			else if( sender == m_mainForm.openSelectedFolderMenuItem )
			{
				OpenSelectedFolder();
			}
			else if( sender == m_mainForm.scanSelectedItemMenuItem )
			{
				ScanSelectedItem();
			}
			else if( sender == m_mainForm.showFileLocationMenuItem )
			{
				ShowFileLocation();
			}
			else if( sender == m_mainForm.selectAllMenuItem )
			{
				OnSelectAll();
			}
			else if( sender == m_mainForm.deselectAllMenuItem )
			{
				OnDeselectAll();
			}
			else if( sender == m_mainForm.confirmRemoveMenuItem )
			{
				ConfirmRemove();
			}
			else if( sender == m_mainForm.openFolderItemsMenuItem )
			{
				OpenFolderItems();
			}
			else if( sender == m_mainForm.reprocessItemsMenuItem )
			{
				ReprocessItems();
			}
			else if( sender == m_mainForm.removeSelectedFilesMenuItem )
			{
				RemoveSelectedFiles();
			}
			else if( sender == m_mainForm.toggleItemFlagMenuItem )
			{
				ToggleItemFlag();
			}
			else if( sender == m_mainForm.copyInfoMenuItem )
			{
				// The three copy commands share RunAction and differ only in the ActionKind they
				// pass.
				RunAction(ItemActions.ActionKind.Info);
			}
			else if( sender == m_mainForm.copyUrlMenuItem )
			{
				RunAction(ItemActions.ActionKind.Url);
			}
			else if( sender == m_mainForm.copySavePathMenuItem )
			{
				RunAction(ItemActions.ActionKind.SavePath);
			}
			else if( sender == m_mainForm.settingsMenuItem )
			{
				ShowSettingsDialog();
			}
		}

		protected DownloadItem GetSelectedItem()
		{
			return m_mainForm.GetSelectedDownload();
		}

		protected DownloadItem[] GetSelectedItems()
		{
			return m_mainForm.GetDownloadItems();
		}

		/// <summary>
		/// Copies information about the selected download item to clipboard.
		/// </summary>
		internal void RunAction(ItemActions.ActionKind kind)
		{
			DownloadItem item = GetSelectedItem();
			// With no selected item there is nothing to copy, and no message is shown.
			if (item == null)
			{
				return;
			}

			// The text is built from the item's Group path, so a missing file there shows a
			// message and stops before any text is built.
			if (!File.Exists(item.Group))
			{
				MessageDialog.ShowMessageDialog(m_mainForm, null,
					StringTable.DecodeString(typeof(MenuStateSynchronizer), 2, 606653378, 7),
					ExceptionMessages.Decode(15L, 315538605, 3),
					null, true, true);
				return;
			}

			string text = ItemActions.GetText(kind, default(ItemActions.TextFormat), item.Group);
			// The clipboard is changed only when the user answers Yes; any other answer returns.
			if (DialogResult.Yes != MessageDialog.ShowMessageBox(m_mainForm, null,
				ItemActions.GetTitle(kind) + ExceptionMessages.Decode(6L, 315538577, 4),
				text, null,
				RegistryBackup.LookupString(2036988077, '&', 4, typeof(MainForm.ListEntry)),
				StringLookup.Decode(null, 5, 1524087340, null),
				true, 0, false, null))
			{
				return;
			}

			// The false argument means the data is not kept on the clipboard after the application
			// exits.
			Clipboard.SetDataObject(text, false);
		}

		public static bool RemoveItem(DownloadItem item, MainForm form)
		{
			bool result = true;
			// The status is read before Cancel and Stop run, so the folder notification depends on
			// the state the item had when called. A finished item (Stopped) is left as it is.
			bool isFolder = item.State == DownloadItem.DownloadState.Paused;

			// With a live connection on an unfinished item, the connection's RunAndCollect(false)
			// result becomes the return value; otherwise the result stays true.
			if (item.Connection != null && item.State != DownloadItem.DownloadState.Stopped)
			{
				result = item.Connection.RunAndCollect(false);
			}
			else if (item.State != default(DownloadItem.DownloadState) && item.State != DownloadItem.DownloadState.Stopped)
			{
				form.GetSettingsStore().Transition(item, DownloadItem.DownloadState.Failed);
			}

			// The worker is stopped and the row refreshed on every path, including for items that
			// were already Stopped.
			item.StopWorker();
			form.UpdateDownload(item);

			if (isFolder)
			{
				DownloadWorker2.InvokeOnUI(form);
			}
			return result;
		}

		public void ProcessSelection()
		{
			// The array is fetched once, so both passes walk the same items and read each State
			// again.
			DownloadItem[] items = GetSelectedItems();

			// Queued downloads are handled in a first pass, then all the others.
			foreach (DownloadItem item in items)
			{
				if (item.State == DownloadItem.DownloadState.Queued)
				{
					RemoveItem(item, m_mainForm);
				}
			}

			foreach (DownloadItem item in items)
			{
				if (item.State != DownloadItem.DownloadState.Queued)
				{
					RemoveItem(item, m_mainForm);
				}
			}
		}

		public static long GetTotalSize(DownloadItem item)
		{
			// A null item or segment list gives 0; otherwise the result is the sum of Downloaded,
			// e.g. segments of 100 and 250 give 350.
			if (item == null || item.Items == null)
			{
				return 0L;
			}

			long total = 0L;
			foreach (FileSegment chunk in item.Items)
			{
				total += chunk.Downloaded;
			}
			return total;
		}

		public static bool StartVirusScan(MainForm form)
		{
			int flags = -1;
			int reserved = -1;

			// Returns false when the validator is disabled or when the connection check reports
			// true; only then is the splash left alone.
			if (!form.GetSettingsObject().Validator.Enabled)
			{
				return false;
			}

			if (NetworkHelper.IsInternetConnected(ref flags, ref reserved))
			{
				return false;
			}

			// IsRunning is set before the Invoke, so a later call while the splash runs skips the
			// Invoke but still returns true.
			if (!SplashForm.IsRunning)
			{
				SplashForm.IsRunning = true;
				// Invoke runs SplashForm.GetInstance on the form's UI thread, in Update mode with
				// the form as owner.
				form.Invoke(new MainForm.ShowSplashHandler(SplashForm.GetInstance),
					new object[] { SplashForm.StartupMode.Update, null, form });
			}
			return true;
		}

		public static bool CanOpenItem(DownloadItem item, MainForm form)
		{
			if (!StartVirusScan(form))
			{
				return false;
			}

			// The item is added to SplashForm only after StartVirusScan returned true.
			SplashForm.AddItem(item);
			return true;
		}

		private static bool TryQueueItem(DownloadItem item, MainForm form)
		{
			return CanOpenItem(item, form);
		}

		public static bool CanCancelItem(DownloadItem item, MainForm form)
		{
			// The start flag is true when the item is stopping or has Priority 0; e.g. Priority 3
			// and not stopping gives false.
			bool start = item.IsStopping || item.Priority == 0;
			return RefreshItemState(item, form, start);
		}

		public static bool RefreshItemState(DownloadItem item, MainForm form, bool start)
		{
			// Returns false only when a start is asked for and the item has already finished.
			if (start && item.State == DownloadItem.DownloadState.Stopped)
			{
				return false;
			}

			// A connection is created on first use, so StartDownload below always has one.
			if (item.Connection == null)
			{
				item.Connection = new DownloadWorker2(item, form);
			}

			// When the item was handed to SplashForm, the connection is not started here; both
			// ways return true.
			if (TryQueueItem(item, form))
			{
				return true;
			}

			item.Connection.StartDownload(start);
			return true;
		}

		public void OpenItems()
		{
			// OpenItems and OpenFolderItems make the same call and differ only in the final flag.
			ControlLocator.ApplyToItems(GetSelectedItems(), m_mainForm, false);
		}

		public void OpenFolderItems()
		{
			ControlLocator.ApplyToItems(GetSelectedItems(), m_mainForm, true);
		}

		public void ConfirmRemove()
		{
			DownloadItem[] items = GetSelectedItems();
			if (items == null || items.Length == 0)
			{
				return;
			}

			MessageDialog dialog = null;
			// The prompt appears only when the ConfirmRemove setting is on; Cancel returns before
			// any item is changed.
			if (m_mainForm.GetSettingsObject().Prompts.ConfirmRemove)
			{
				dialog = MessageDialog.CreateDialog(m_mainForm, MessageDialog.ResolveDialogMode(items), items[0]);
				if (DialogResult.Cancel == dialog.ShowDialog(m_mainForm))
				{
					return;
				}
			}

			foreach (DownloadItem item in items)
			{
				// Without a prompt both options are false, so only LocalPath is deleted and the
				// Group file is kept; with a prompt every item gets the same two choices.
				bool deleteFiles = dialog != null ? dialog.IsDetailsOptionChecked() : false;
				bool useRecycleBin = dialog != null ? dialog.IsOptionChecked() : false;
				ApplyItemState(item, m_mainForm, deleteFiles, useRecycleBin);
			}

			// The whole list is reloaded once, after all items are removed.
			m_mainForm.ReloadDownloads();
		}

		public static void ApplyItemDefaults(DownloadItem item, MainForm form)
		{
			ApplyItemState(item, form, false, false);
		}

		public static void ApplyItemState(DownloadItem item, MainForm form, bool deleteFiles, bool useRecycleBin)
		{
			// The work queue, registry keys and store state are cleared before any file is
			// touched, so the item is dropped even if a file cannot be deleted.
			if (item.WorkQueue != null)
			{
				item.WorkQueue.Dispose();
			}

			item.DeleteRegistryKeys();
			form.GetSettingsStore().MarkUnchanged(item);

			// Errors while deleting are swallowed, so a locked or missing file does not stop the
			// removal.
			try
			{
				if (File.Exists(item.LocalPath))
				{
					if (useRecycleBin)
					{
						ProgressHelper.SendToRecycleBin(item.LocalPath, 1);
					}
					else
					{
						File.Delete(item.LocalPath);
					}
				}
			}
			catch
			{
			}

			// The Group file is deleted only when deleteFiles is set, to the recycle bin or
			// directly by the same choice as above.
			if (deleteFiles)
			{
				try
				{
					if (File.Exists(item.Group))
					{
						if (useRecycleBin)
						{
							ProgressHelper.SendToRecycleBin(item.Group, 1);
						}
						else
						{
							File.Delete(item.Group);
						}
					}
				}
				catch
				{
				}
			}
		}

		public void ReprocessItems()
		{
			DownloadItem[] items = GetSelectedItems();

			for (int i = 0; i < items.Length; i++)
			{
				DownloadItem item = items[i];
				// UpdateItem gets notify false, so the rows are refreshed here instead.
				UpdateItem(item, false, m_mainForm);

				// With exactly one item only its row is updated and the full reload is skipped;
				// with several, or none, the list is reloaded once after the loop.
				if (items.Length == 1)
				{
					m_mainForm.UpdateDownload(item);
					return;
				}
			}

			m_mainForm.ReloadDownloads();
		}

		internal static int GetWindowMessage(ref Message message, int key1, int key2)
		{
			// Returns message.Msg only when key1 XOR key2 is 74; any other pair gives 0.
			if ((key1 ^ key2) != 74)
			{
				return 0;
			}
			return message.Msg;
		}

		internal static void UpdateItem(DownloadItem item, bool notify, MainForm form)
		{
			// An existing connection is run with RunAndCollect(true) and its speed reset; an item
			// without one gets a new DownloadWorker2.
			if (item.Connection != null)
			{
				item.Connection.RunAndCollect(true);
				item.Connection.SpeedMegabytes = 0d;
			}
			else
			{
				item.Connection = new DownloadWorker2(item, form);
			}

			item.ResetState();
			// The Group file is deleted outside any try, so a deletion error is passed to the
			// caller before the item is restarted.
			if (File.Exists(item.Group))
			{
				File.Delete(item.Group);
			}

			// The restart goes through CanCancelItem, then SaveFields stores the reset state.
			CanCancelItem(item, form);
			item.SaveFields();

			if (notify)
			{
				form.UpdateDownload(item);
			}
		}

		internal static bool ResumeItem(DownloadItem item, MainForm form)
		{
			// Always returns true, since UpdateItem returns nothing to check.
			UpdateItem(item, true, form);
			return true;
		}

		/// <summary>
		/// Builds the scanner arguments for the given file.
		/// </summary>
		public static string ResolveFileName(string template, string fileName)
		{
			// A null fileName throws here, because Trim is called on it.
			fileName = fileName.Trim();

			// When the name contains a certain text it is wrapped between a fixed prefix and
			// suffix.
			if (fileName.Contains(StringTable.DecodeString(typeof(ChartControl), 7, 606653352, 13)))
			{
				fileName = StringTable.DecodeString(typeof(MainForm.MenuAction), 5, 606653354, 25)
					+ fileName
					+ StringTable.DecodeString(typeof(ColumnSortEventArgs), 3, 606653356, 22);
			}

			// A null template, or one equal to a fixed value, yields the file name alone;
			// otherwise the file name replaces a placeholder in the template.
			if (template == null || template == UrlFetchForm.DecodeString(8, 1848154101, 4))
			{
				return fileName;
			}

			return template.Replace(SettingsControl.DecryptString(4, 645185074, '®'), fileName);
		}

		/// <summary>
		/// Runs the scanner program on the given file.
		/// </summary>
		public void TryMoveFile(string programPath, string arguments, string fileName)
		{
			try
			{
				int exitCode = -1;
				// programPath is split at '\\' into the two parts RunProcess takes, and the
				// arguments come from ResolveFileName.
				MainForm.RunProcess(UriPathHelper.SubstringBefore(programPath, '\\'),
					UriPathHelper.NormalizeLeading(programPath, '\\'),
					ResolveFileName(arguments, fileName), false, out exitCode);
			}
			catch (Exception ex)
			{
				// A null or fixed-value program path is treated as no scanner chosen, which picks
				// the message text.
				bool noProgram = programPath == null
					|| programPath == UrlFetchForm.DecodeString(8, 1848154101, 3);

				string message = noProgram
					? TimedWebClient.DecodeString(22, 183006998, 1)
					: StringTable.DecodeString(typeof(ScanHelper), 4, 606653597, 12) + ex.Message;

				// Only a Yes answer in the no-program case opens a file picker, which writes the
				// chosen path into Scanner.ProgramPath through ref; errors from the picker are
				// ignored.
				if (DialogResult.Yes == MessageDialog.ShowMessageBox(m_mainForm, null,
					ExceptionMessages.Decode(9L, 315538022, 4),
					message, null,
					StringTable.DecodeString(typeof(RegistryHelper), 2, 606653666, 24),
					StringLookup.Decode(null, 5, 1524087340, null),
					true, 0, false, null) && noProgram)
				{
					try
					{
						DateAdder.SelectFile(ref m_mainForm.GetSettingsObject().Scanner.ProgramPath,
							m_mainForm.GetSettingsObject().Scanner.ProgramPath);
					}
					catch
					{
					}
				}
			}
		}

		public void RemoveSelectedFiles()
		{
			DownloadItem[] items = GetSelectedItems();

			// The scanner runs once per selected item on its Group path, and each failure shows
			// its own dialog.
			foreach (DownloadItem item in items)
			{
				TryMoveFile(m_mainForm.GetSettingsObject().Scanner.ProgramPath,
					m_mainForm.GetSettingsObject().Scanner.Arguments,
					item.Group);
			}
		}

		public void OpenSelectedFolder()
		{
			DownloadItem item = GetSelectedItem();

			// A Stopped item missing its Group file but having its LocalPath file goes through
			// TryRetryPart first, using the connection's StateLock when there is one.
			if (item.State == DownloadItem.DownloadState.Stopped)
			{
				// For a finished download whose final file does not exist yet but whose temporary
				// file does, the transfer is prepared first.
				if (!File.Exists(item.Group) && File.Exists(item.LocalPath))
				{
					object state = item.Connection != null ? item.Connection.StateLock : null;
					bool done = false;
					FileDownloader worker = null;
					DownloadWorker2.TryRetryPart(item, null, ref state, ref done, ref worker);
				}
			}
			else if (item.LocalPath != null)
			{
				// An item that is not Stopped and has a LocalPath is saved before the file is
				// opened.
				item.SaveItem();
			}

			ConfirmAndStart(m_mainForm, item.Group, item.LocalPath);
		}

		public void ScanSelectedItem()
		{
			// Shell errors are shown in a message box by OpenFile rather than thrown.
			OpenFile(GetSelectedItem().Group);
		}

		public void ShowFileLocation()
		{
			OpenFolder(m_mainForm, GetSelectedItem().Group);
		}

		public static void OpenFile(string fileName)
		{
			try
			{
				LayoutPositioner.ShellLauncher.Open(fileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(StringLookup.Decode(null, 4, 1524088386, null) + ex.Message);
			}
		}

		public static void ConfirmAndStart(MainForm form, string fileName, string tempFileName)
		{
			try
			{
				// An existing file is started directly; only when it is missing is the associated
				// program for its suffix used, started with tempFileName between two fixed
				// strings.
				if (File.Exists(fileName))
				{
					Process.Start(fileName);
					return;
				}

				string program = ControlsNamespace.SizeSetter.GetAssociatedProgram(UriPathHelper.GetLowerSuffix(fileName, '\\'));
				if (program != null)
				{
					Process.Start(program,
						StringTable.DecodeString(typeof(Shared), 1, 606653358, 1)
						+ tempFileName
						+ StringTable.DecodeString(typeof(PathQuoting), 0, 606653359, 1));
					return;
				}

				// With no associated program the user is asked, and only a Yes starts the fixed
				// target; all errors in this method are swallowed.
				if (DialogResult.Yes == MessageBox.Show(form,
					TimedWebClient.DecodeString(7, 183007085, 2),
					StringTable.DecodeString(typeof(DialogForm), 7, 606653383, 30),
					MessageBoxButtons.YesNo, MessageBoxIcon.Hand))
				{
					try
					{
						Process.Start(TimedWebClient.DecodeString(8, 183007205, 2));
					}
					catch
					{
					}
				}
			}
			catch (Exception)
			{
			}
		}

		public static void OpenFolder(Form form, string fileName)
		{
			try
			{
				string folder = UriPathHelper.SubstringBefore(fileName, '\\');
				// When ConfirmCreateFolder returns false nothing is opened.
				if (!CategoryForm.ConfirmCreateFolder(form, folder))
				{
					return;
				}

				// A name without '=' that exists is passed with a fixed prefix to a program; any
				// other name opens just the folder.
				if (fileName.IndexOf('=') == -1 && File.Exists(fileName))
				{
					Process.Start(StringTable.DecodeString(typeof(FolderBrowserControl), 6, 606653641, 4),
						UrlFetchForm.DecodeString(0, 1848152537, 15) + fileName);
				}
				else
				{
					Process.Start(StringTable.DecodeString(typeof(LinkExtractor), 0, 606653647, 12), folder);
				}
			}
			catch (Exception)
			{
			}
		}

		public void SelectItems(bool toEnd)
		{
			// SelectItems and DeselectItems differ only in the toTop flag passed to
			// RefreshSelection.
			RefreshSelection(true, toEnd);
		}

		public void DeselectItems(bool toEnd)
		{
			RefreshSelection(false, toEnd);
		}

		/// <summary>
		/// Moves the selected downloads up or down in the queue.
		/// </summary>
		public void RefreshSelection(bool toTop, bool toEnd)
		{
			ListView.SelectedIndexCollection selected = m_mainForm.GetTrayIconObject().GetSelectedIndices();
			ListView listView = m_mainForm.GetTrayIconObject().GetListView();

			int selectedCount = selected.Count;
			int[] indices = new int[selectedCount];
			// When moving up the indices stay in the collection's order; only the move down sorts
			// them.
			selected.CopyTo(indices, 0);
			// Moving down handles the rows from the bottom up, so a moved row is not moved again.
			if (!toTop)
			{
				Array.Sort(indices);
				Array.Reverse(indices);
			}
			listView.BeginUpdate();

			foreach (int index in indices)
			{
				// The store moves the entry and returns its new index, which drives the row move
				// below.
				int newIndex = toTop
					? m_mainForm.GetSettingsStore().InsertAddedAt(index, toEnd)
					: m_mainForm.GetSettingsStore().ReplaceAddedAt(index, toEnd);

				// With toEnd the rows are not moved one by one; the list is rebuilt from the store
				// after the loop.
				if (toEnd)
				{
					continue;
				}

				if (toTop)
				{
					MoveListItem(listView, newIndex, index);
				}
				else
				{
					MoveListItem(listView, index, newIndex);
				}
				listView.Items[newIndex].Selected = true;
			}

			listView.EndUpdate();

			if (toEnd)
			{
				m_mainForm.GetTrayIconObject().ReloadItems(m_mainForm.GetSettingsStore().Added);
				m_mainForm.GetTrayIconObject().GetListView().Refresh();

				// Selects the moved block at the end it went to: with 10 entries and 3 selected,
				// toTop selects rows 0 to 2 and moving down selects rows 7 to 9.
				int first = toTop ? 0 : m_mainForm.GetSettingsStore().Added.Count - selectedCount;
				int last = toTop ? selectedCount : m_mainForm.GetSettingsStore().Added.Count;

				for (int i = first; i < last; i++)
				{
					listView.Items[i].Selected = true;
				}
			}

			listView.Select();
			listView.Refresh();
		}

		/// <summary>
		/// Swaps two rows: the indices are ordered, the higher row is removed and put in the lower
		/// slot, then the old lower row is inserted at the higher index; e.g. [A,B,C,D,E] with 1
		/// and 4 becomes [A,E,C,D,B].
		/// </summary>
		public static void MoveListItem(ListView listView, int first, int second)
		{
			if (first == second)
			{
				return;
			}

			if (first > second)
			{
				int temp = first;
				first = second;
				second = temp;
			}

			ListViewItem firstItem = listView.Items[first];
			ListViewItem secondItem = listView.Items[second];

			listView.Items.RemoveAt(second);
			listView.Items[first] = secondItem;
			listView.Items.Insert(second, firstItem);
		}

		public void OnSelectAll()
		{
			// Select all and deselect all move the selection to the top or bottom end of the queue
			// through RefreshSelection.
			SelectItems(true);
		}

		public void OnDeselectAll()
		{
			DeselectItems(true);
		}

		public void ToggleItemFlag()
		{
			DownloadItem[] items = GetSelectedItems();
			if (items == null)
			{
				return;
			}

			foreach (DownloadItem item in items)
			{
				// Only Failed or Cancelled items have IsVerified flipped; other items stay
				// unchanged, and the list is reloaded afterwards.
				if (item.State == DownloadItem.DownloadState.Failed ||
					item.State == DownloadItem.DownloadState.Cancelled)
				{
					item.IsVerified = !item.IsVerified;
				}
			}

			m_mainForm.ReloadDownloads();
		}

		public void ShowSettingsDialog()
		{
			// Opens ExportForm modally for the selected download, owned by the main form.
			new ExportForm(m_mainForm.GetSelectedDownload(), m_mainForm).ShowDialog(m_mainForm);
		}

		internal static DialogResult ShowMessageBox<T0, T1, T2>(T2 owner, T1 text, T0 caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, int key, short salt)
			where T0 : class
			where T1 : class
			where T2 : IWin32Window
		{
			// text and caption are cast with as string, so a value that is not a string is shown
			// as null.
			return MessageBox.Show(owner, text as string, caption as string, buttons, icon, defaultButton);
		}

		internal static long GetStreamLength<T0>(T0 stream, short key, short salt) where T0 : Stream
		{
			return stream.Length;
		}

		internal static void RefreshAndShow<T0>(T0 control, char key, short salt) where T0 : Control
		{
			// Only calls Show on the control.
			control.Show();
		}
	}
}
