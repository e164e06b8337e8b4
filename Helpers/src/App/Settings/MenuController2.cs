/*
 * Routes main-window menu commands to dialogs that add URLs, export and import URL lists as text
 * files, and shut the application down. Each handler opens a modal dialog owned by the MainForm2
 * given to the constructor, then passes the results back through that form's methods or its
 * download state. Exit goes through CanExit. CanExit refuses while the download queue is busy.
 * Otherwise it saves the window layout, settings and download lists, and only then calls
 * CloseRegistry.
 */
namespace App.Settings
{
	using System;
	using System.IO;
	using System.Collections;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for ControllerWindow.
	/// </summary>
	public class MenuController2 : BaseForm
	{
		public const string IncorrectUrlPrompt = "Found an incorrect URL. Do you want to keep importing the remaining URLs?";
		public const string DownloadingFilesWarning = "Can't exit now because one or more file is downloading.\n\nPause all downloading files and try again.";

		protected MainForm2 MainForm;

		public MenuController2(MainForm2 mainForm)
		{
			MainForm = mainForm;
		}

		// Event Handlers

		public void OnCommandClick(object sender,System.EventArgs e)
		{
			// Senders are matched by reference against the form's menu items, and a sender that
			// matches none of them is ignored.
			if(sender == MainForm.removeUrlMenuItem) {
				ImportUrls();
			}
			else if(sender == MainForm.addUrlListMenuItem) {
				ShowUrlList();
			}
			else if(sender == MainForm.exportUrlsMenuItem) {
				SaveItems();
			}
			else if(sender == MainForm.importUrlsMenuItem) {
				LoadItems();
			}
			else if(sender == MainForm.exitMenuItem) {
				TryExit();
			}
		}

		public void ImportUrls()
		{
			UrlFetchForm dlg = new UrlFetchForm(MainForm);
			// A download starts only when the dialog returns OK, and the dialog is disposed on
			// either result.
			if(DialogResult.OK == dlg.ShowDialog(MainForm)) {
				MainForm.TryStartDownload(dlg.GetRequest());
			}
			dlg.Dispose();
		}

		public void ShowUrlList()
		{
			UriSettingsForm dlg = new UriSettingsForm(MainForm);

			if(DialogResult.OK == dlg.ShowDialog(MainForm)) {

				string[] urls = dlg.GetValues();

				System.Collections.ArrayList list = new System.Collections.ArrayList();

				// Each entered URL becomes a record with a null second value, and an empty result
				// passes an empty list on.
				for(int i = 0;i<urls.Length;i++) {
					list.Add(new ContextTypes.Record(urls[i],null));
				}

				ContextTypes.AddDownloads(ContextTypes.SortOrder2.Ascending,null,null,null,list,MainForm);
			}
			dlg.Close();
			dlg.Dispose();
		}

		public void SaveItems()
		{
			SaveFileDialog saveFileDlg = new System.Windows.Forms.SaveFileDialog();
			saveFileDlg.AddExtension = true;
			saveFileDlg.CheckPathExists = false;
			saveFileDlg.FileName = "urls.txt";
			saveFileDlg.Filter = "Text documents (*.txt)|*.txt";
			saveFileDlg.FilterIndex = 0;
			saveFileDlg.FileName = "urls" + saveFileDlg.DefaultExt;
			saveFileDlg.Title = "Save as";

			if(DialogResult.OK == saveFileDlg.ShowDialog(MainForm)) {
				// Passing false overwrites any existing file instead of appending to it.
				StreamWriter sw = new StreamWriter(saveFileDlg.FileName,false);
				Array items = MainForm.GetDownloadItems();
				// If GetDownloadItems returns anything other than a DownloadItem array, the cast
				// gives null and every active item is written instead. Each title goes on its own
				// line, which is the format LoadItems reads back.
				DownloadItem[] selectedItems = items as DownloadItem[];
				if(selectedItems != null) {
					for(int i = 0;i<selectedItems.Length;i++) {
						DownloadItem dls = selectedItems[i];
						sw.WriteLine(dls.Title);
					}
				}
				else {
					foreach(DownloadItem dls in MainForm.GetDownloadState().GetActiveItems()) {
						sw.WriteLine(dls.Title);
					}
				}
				sw.Close();
			}
		}

		public void LoadItems()
		{
			string caption = "Download Accelerator Manager";

			OpenFileDialog openFileDlg = new OpenFileDialog();
			openFileDlg.AddExtension = true;
			openFileDlg.CheckFileExists = true;
			openFileDlg.CheckPathExists = true;
			openFileDlg.FileName = "urls.txt";
			openFileDlg.Filter = "Text documents (*.txt)|*.txt";
			openFileDlg.FilterIndex = 0;
			openFileDlg.Title = caption;

			if(DialogResult.OK == openFileDlg.ShowDialog(MainForm)) {

				StateBase state = MainForm.GetDownloadState();
				StreamReader sr = new StreamReader(openFileDlg.FileName);
				string line = null;
				// Each line is tested by parsing it as a Uri, so a blank or malformed line throws.
				// Answering Yes skips just that line. Answering No stops the loop, but the reader
				// is still closed and the list reloaded.
				while((line = sr.ReadLine()) != null) {
					try {
						new Uri(line);
					}
					catch(System.Exception) {
						if(DialogResult.No == MessageBox.Show(MainForm,IncorrectUrlPrompt + "\n\n" + line,caption,
							MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation)) {
							break;
						}
						continue;
					}

					DownloadItem item = new DownloadItem();
					item.Title = line;
					bool add = false;
					MainForm2.ValidateNewItem(item,MainForm,true,ref add);
					// Source falls back to the line's text when ValidateNewItem leaves it null.
					item.Source = MainForm.GetDownloadUrl(item.Source == null ? item.Title : item.Source);
					DownloadWorker.Initialize(item,MainForm);
					// The item is queued, shown in the tray, and then persisted with WriteFields.
					state.SetStatus(DownloadItem.DownloadStatus.Queued,item);
					MainForm.GetTrayIconObject().AddItem(item);
					item.WriteFields();
				}
				sr.Close();
				// The list is reloaded once after the loop, not once per line.
				MainForm.ReloadDownloads();
			}
		}

		public bool CanExit()
		{
			// Check whether any download is running
			bool canExit = MainForm.DownloadQueue.IsIdle();

			// Settings are written through SaveWindowState and SaveToRegistry before CloseRegistry
			// runs.
			if(canExit){
				SaveWindowState();
				SaveToRegistry();
				ApplyOptions();
				MainForm.TrayIcon.Visible = false;
				MainForm2.CloseRegistry();
				return true;
			}else{
				MessageBox.Show(MainForm,DownloadingFilesWarning,"Download Accelerator Manager",
					MessageBoxButtons.OK);
				return false;
			}
		}

		public void TryExit()
		{
			if(!CanExit()) {
				return;
			}

			// Continue the shutdown
			Application.Exit();
		}

		internal void ApplyOptions()
		{
			bool state = MainForm.GetSettingsObject().Options.RunAtStartup;
			// With RunAtStartup on, the value is the user agent followed by " /tray". With it off,
			// an empty string is passed together with false.
			RegistryValueSetter.TrySetRegistryValue("Download Accelerator Manager",state ? MainForm2.GetUserAgent() + " /tray" : string.Empty,state);
		}

		internal void SaveWindowState()
		{
			WindowSettings settings = MainForm.GetDownloadList();

			// A minimized window's location and size are not recorded, so the last normal bounds
			// are kept.
			if(MainForm.WindowState != FormWindowState.Minimized) {
				settings.WindowLocation = MainForm.Location;
				settings.WindowSize = MainForm.ClientSize;
			}

			settings.WindowState = MainForm.WindowState;
			settings.RemoveEntryEnabled = MainForm.CanRemoveEntry();
			settings.PauseEntryEnabled = MainForm.CanPauseEntry();
			settings.DisplayMode = MainForm.GetTrayIconObject().GetDisplayMode();
			settings.SelectedMode = MainForm.GetSelectedMode();

			if(MainForm.BrowserWindow != null) {
				settings.BrowserWindowLocation = MainForm.BrowserWindow.Location;
				settings.BrowserWindowVisible = MainForm.BrowserWindow.Visible;
			}

			settings.SelectedFolderKind = MainForm.GetFolderTree().GetSelectedKind();
			settings.SelectedFolderIndex = MainForm.GetFolderTree().GetSelectedIndex();
		}

		public void SaveToRegistry()
		{
			MainForm.GetDownloadList().Save();
			MainForm.GetCookieHolder().Save();
			MainForm.GetSettingsObject().SaveSettings();

			IList activeItems = MainForm.GetDownloadState().GetActiveItems();

			StringBuilder str = new StringBuilder();

			if(activeItems != null) {
				foreach(DownloadItem dls in activeItems) {
					dls.WriteFields();
					// WriteFields runs for every active item, but only pending items are added to
					// the space-separated PendingDownloads list.
					if(dls.IsPending) {
						str.Append(dls.RegistryPath);
						str.Append(' ');
					}
				}

				// An empty char array makes TrimEnd strip trailing whitespace, so paths A and B
				// give "A B". When activeItems is null, PendingDownloads is left unchanged.
				MainForm2.AppRegistryKey.SetValue("PendingDownloads",str.ToString().TrimEnd(new char[0]));
			}

			str = new StringBuilder();
			// Every completed item is listed, with no pending check.
			foreach(DownloadItem dls in MainForm.GetDownloadState().CompletedItems) {
				str.Append(dls.RegistryPath);
				str.Append(' ');
			}

			MainForm2.AppRegistryKey.SetValue("CompletedDownloads",str.ToString().TrimEnd(new char[0]));
		}
	}
}
