/*
 * Routes main-window menu clicks to actions that start downloads from a dialog, turn typed URLs
 * into a list for MainForm6, export item names to a text file, import a line-per-URL file and shut
 * the program down. Every action works through the MainForm passed to the constructor, reading its
 * stores and dialogs; the handler keeps no state of its own. Exit goes through ConfirmExit first.
 * It stops while the queue manager reports it can't exit. Otherwise it saves window state, then
 * settings and item lists to the registry, updates the monitor value, hides the tray icon and
 * closes the registry, in that order, before Application.Exit.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Helpers
{
	public class MenuActionHandler: IChangeListener
	{
		public const string IncorrectUrlMessage = "Found an incorrect URL. Do you want to keep importing the remaining URLs?";
		public const string DownloadingExitMessage = "Can't exit now because one or more file is downloading.\n\nPause all downloading files and try again.";

		protected MainForm Owner;

		public MenuActionHandler(MainForm owner)
		{
			this.Owner = owner;
		}

		/// <summary>
		/// The event handler for a menu item.
		/// </summary>
		public void Notify(object sender, EventArgs e)
		{
			// Sender is compared by reference against the owner's menu items, and only the first
			// match runs; a sender matching none does nothing.
			if(sender == this.Owner.PauseMenuItem)
			{
				this.ShowAddUrlDialog();
			}
			else if(sender == this.Owner.AddDownloadMenuItem)
			{
				this.ShowImportUrlsDialog();
			}
			else if(sender == this.Owner.DeleteMenuItem)
			{
				this.SaveUrlsToFile();
			}
			else if(sender == this.Owner.RenameMenuItem)
			{
				this.OpenUrlListFile();
			}
			else if(sender == this.Owner.MoveUpMenuItem)
			{
				this.ExitApplication();
			}
		}

		/// <summary>
		/// Create new download task.
		/// </summary>
		public void ShowAddUrlDialog()
		{
			UrlCookieForm NewDownloadDlg = new UrlCookieForm(this.Owner);
			// The same dialog is shown again after each OK, so one instance can start several
			// downloads; any other result ends the loop before Dispose.
			while(DialogResult.OK == NewDownloadDlg.ShowDialog(this.Owner))
			{
				this.Owner.StartDownload(NewDownloadDlg.GetSettings());
			}
			NewDownloadDlg.Dispose();
		}

		/// <summary>
		/// Create url list.
		/// </summary>
		public void ShowImportUrlsDialog()
		{
			MainForm3 UrlListDlg = new MainForm3(this.Owner);
			if(UrlListDlg.ShowDialog(this.Owner) == DialogResult.OK)
			{
				string[] urls = UrlListDlg.ReadInputs();
				ArrayList filterUrlList = new ArrayList();
				// Each entered URL becomes a FileEntry with a null second argument, and the list
				// goes to MainForm6.Open in First mode; an empty input still opens it with an
				// empty list.
				for(int i=0;i<urls.Length;i++)
				{
					filterUrlList.Add(new MainForm6.FileEntry(urls[i], null));
				}
				MainForm6.Open(MainForm6.ConnectionMode.First, null, null, null, filterUrlList, this.Owner);
			}
			UrlListDlg.Close();
			UrlListDlg.Dispose();
		}

		/// <summary>
		/// Export url list.
		/// </summary>
		public void SaveUrlsToFile()
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.RestoreDirectory = true;
			// With OverwritePrompt off and the writer opened with append false, an existing file
			// is replaced without asking.
			saveFileDialog.OverwritePrompt = false;
			saveFileDialog.DefaultExt = "txt";
			saveFileDialog.Title = "Export URL List";
			saveFileDialog.Filter = "Text file (*.txt)|*.txt|All file (*.*)|*.*";
			saveFileDialog.FilterIndex = 0;
			saveFileDialog.FileName = "URL List.txt";

			if(saveFileDialog.ShowDialog(this.Owner) == DialogResult.OK)
			{
				StreamWriter writer = new StreamWriter(saveFileDialog.FileName, false);
				object items = this.Owner.GetAllItems();
				// The owner's items are used only when they are a DownloadItem array; null or any
				// other type falls back to the settings store's list. Each element is cast to
				// DownloadItem and its Name written one per line.
				IList urlList = items as DownloadItem[];
				if(urlList == null)
				{
					urlList = this.Owner.GetSettingsStore().GetAllItems();
				}
				foreach(object obj in urlList)
				{
					writer.WriteLine(((DownloadItem)obj).Name);
				}
				writer.Close();
			}
		}

		/// <summary>
		/// Import the file list which was exported by program version 5.0.
		/// </summary>
		public void OpenUrlListFile()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.RestoreDirectory = true;
			openFileDialog.CheckFileExists = true;
			openFileDialog.CheckPathExists = true;
			openFileDialog.DefaultExt = "lst";
			openFileDialog.Title = "Import file list(Version 5.0 format)";
			openFileDialog.Filter = "File List (*.lst)|*.lst";
			openFileDialog.FilterIndex = 0;

			if(openFileDialog.ShowDialog(this.Owner) == DialogResult.OK)
			{
				ChangeTracker tracker = this.Owner.GetSettingsStore();
				StreamReader reader = new StreamReader(openFileDialog.FileName);
				string str = null;
				while((str = reader.ReadLine()) != null)
				{
					try
					{
						// A line is accepted only if constructing a Uri from it doesn't throw. On
						// failure, No stops reading the rest of the file and Yes skips just that
						// line.
						new Uri(str);
					}
					catch(Exception)
					{
						DialogResult response = MessageBox.Show(this.Owner, IncorrectUrlMessage + "\n" + str, 
							openFileDialog.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
						if(response==DialogResult.No)
						{
							break;
						}
						continue;
					}

					DownloadItem urlInfo = new DownloadItem();
					urlInfo.Name = str;
			
					bool cancel = false;
					MainForm.PrepareItem(urlInfo, this.Owner, true, ref cancel);
				
					// When PrepareItem left Owner null, the URL itself goes to GetSettingsPath,
					// otherwise the existing Owner. The result replaces Owner before
					// ComposeFilePath runs.
					urlInfo.Owner = this.Owner.GetSettingsPath(urlInfo.Owner == null ? urlInfo.Name : urlInfo.Owner);
					FileDownloader.ComposeFilePath(urlInfo, this.Owner);
					// Imported items enter the tracker stopped (Failed, 5), so importing never
					// starts a download.
					tracker.AddToState(DownloadItem.DownloadState.Failed, urlInfo);
					// The item is added to both the tracker and the status store and then
					// persisted with SaveFields; RefreshDisplay runs once, after the whole file.
					this.Owner.GetStatusStore().AddItem(urlInfo);
					urlInfo.SaveFields();
				}
				reader.Close();
				this.Owner.RefreshDisplay();
			}
		}

		public bool ConfirmExit()
		{
			bool state;
			// When CanExit is false nothing is saved and the user is told to pause downloads; the
			// returned flag lets ExitApplication skip Application.Exit.
			state = this.Owner.queueManager.CanExit();
			if(state)
			{
				// SaveWindowState only sets fields on the configuration object, and SaveSettings
				// next calls that object's own SaveSettings, so the values just set are in place
				// by then.
				SaveWindowState();
				SaveSettings();
				ShowTrayBalloon();
				this.Owner.trayIcon.Visible = false;
				MainForm.CloseRegistry();
			}
			else
			{
				MessageBox.Show(this.Owner, DownloadingExitMessage, "Exit", MessageBoxButtons.OK);
			}
			return state;
		}

		/// <summary>
		/// Exit the program.
		/// </summary>
		public void ExitApplication()
		{
			if(this.ConfirmExit())
			{
				Application.Exit();
			}
		}

		/// <summary>
		/// Update the monitor's registry value.
		/// </summary>
		internal void ShowTrayBalloon()
		{
			bool monitorIsEnable = this.Owner.GetNotifyStore().Options.MonitorEnabled;
			// When the monitor is enabled the value is the app title followed by "Project",
			// otherwise an empty string; the flag itself is passed as the third argument.
			RegistryHelper.TrySetRegistryValue("Monitor", monitorIsEnable?
				MainForm.GetAppTitle() + "Project":string.Empty, 
				monitorIsEnable);
		}

		/// <summary>
		/// Save main window state and position.
		/// </summary>
		internal void SaveWindowState()
		{
			WindowSettings ProgramControlConfig = this.Owner.GetConfiguration();
			// Location and size are stored only when the window isn't minimized, so the last
			// normal bounds are kept, while WindowState is always stored.
			if(this.Owner.WindowState!=FormWindowState.Minimized)
			{
				ProgramControlConfig.Location=this.Owner.Location;
				// ClientSize, as ApplyWindowLayout restores it (Size grew the window each start).
				ProgramControlConfig.WindowSize=this.Owner.ClientSize;
			}
			ProgramControlConfig.WindowState=this.Owner.WindowState;
			ProgramControlConfig.ShowGrid=this.Owner.HasVisibleMenus();
			ProgramControlConfig.ShowRuler=this.Owner.HasEnabledMenus();
			ProgramControlConfig.Values=this.Owner.GetStatusStore().GetValues();
			ProgramControlConfig.Level=this.Owner.FindMenuCommand();

			//save monitor window
			if(this.Owner.monitorForm!=null)
			{
				ProgramControlConfig.DialogLocation=this.Owner.monitorForm.Location;
				ProgramControlConfig.ShowStatusBar=this.Owner.monitorForm.Visible;
			}

			ProgramControlConfig.Shading = this.Owner.GetImageStore().GetShading();
			ProgramControlConfig.SelectedIndex = this.Owner.GetImageStore().GetSelectedIndex();
		}

		/// <summary>
		/// Save settings and the project lists to the registry.
		/// </summary>
		public void SaveSettings()
		{
			this.Owner.GetConfiguration().SaveSettings();
			this.Owner.GetToolbarStore().Save();
			this.Owner.GetNotifyStore().Save();

			StringBuilder uncemVale = new StringBuilder();
			// GetItems, not GetAllItems: that gives null when there are no downloads.
			foreach(DownloadItem ProjectInfo in this.Owner.GetSettingsStore().GetItems())
			{
				ProjectInfo.SaveFields();
				// Only verified items go into this space-separated list. TrimEnd removes the
				// trailing separator, so three keys give "a b c"; no keys give the empty-list value
				// that the start-up load skips.
				if(ProjectInfo.IsVerified)
				{
					uncemVale.Append(ProjectInfo.KeyName);
					uncemVale.Append(' ');
				}
			}

			MainForm.RunKeyMachine.SetValue(FileDownloader.AbortTransferException.ReadLookupString(1382831807, null, 7), uncemVale.Length == 0 ? ChangeTracker.DecodeString(2104074321, 5, null, 'ö') : uncemVale.ToString().TrimEnd());

			StringBuilder voidVale = new StringBuilder();
			// Unlike the first list, every item in the store's Added collection is written with no
			// verification check, using the same space separator and trim.
			foreach(DownloadItem ProjectInfo in this.Owner.GetSettingsStore().Added)
			{
				voidVale.Append(ProjectInfo.KeyName);
				voidVale.Append(' ');
			}
			MainForm.RunKeyMachine.SetValue(MenuPresenter.ResolveString(4, typeof(FlatGroupBox), 571030056, null), voidVale.Length == 0 ? ChangeTracker.DecodeString(2104074320, 4, null, '¦') : voidVale.ToString().TrimEnd());
		}

		/// <summary>
		/// Returns 0 unless key1 XOR key2 is 104. Otherwise the cast truncates toward zero, so 3.9m
		/// gives 3 and -3.9m gives -3, and a value outside the int range throws OverflowException.
		/// </summary>
		internal static int ConvertDecimalToInt(decimal value, int key1, int key2)
		{
			if ((key1 ^ key2) != 104)
			{
				return 0;
			}
			return (int)value;
		}

		/// <summary>
		/// Does nothing unless the keys XOR to 30. name is cast to string, so a non-string T1
		/// throws InvalidCastException and null sets a null Name.
		/// </summary>
		internal static void SetControlName<T0, T1>(T0 control, T1 name, int key1, int key2) where T0 : System.Windows.Forms.Control where T1 : class
		{
			if ((key1 ^ key2) != 30)
			{
				return;
			}
			control.Name = (string)(object)name;
		}

		/// <summary>
		/// Returns IntPtr.Zero unless the keys XOR to 16; otherwise bitmap must be a
		/// System.Drawing.Bitmap, and GetHicon creates a new icon handle from it.
		/// </summary>
		internal static IntPtr GetHicon<T>(T bitmap, int key1, int key2) where T : class
		{
			if ((key1 ^ key2) != 16)
			{
				return IntPtr.Zero;
			}
			return ((System.Drawing.Bitmap)(object)bitmap).GetHicon();
		}
	}
}
