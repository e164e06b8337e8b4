using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace Helpers
{
	public sealed partial class MainForm : Form
	{
		/// <summary>
		/// Redraws the list rows and sets the menus for the selection; workers call it too, so it
		/// runs on the window's thread.
		/// </summary>
		public void RefreshDisplay()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(RefreshDisplay));
				return;
			}
			itemList.ReloadView();
			new MenuController(this).Render();
		}

		public void UpdateDownload(DownloadItem item)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(delegate { UpdateDownload(item); }));
				return;
			}
			itemList.RefreshItem(item);
			new MenuController(this).Render();
		}

		/// <summary>Fills the list again from the store for the selected category.</summary>
		public void ReloadDownloads()
		{
			itemList.ShowItems(GetSettingsStore().GetFiltered(ImageStore.GetSelectedKind(), ImageStore.GetSelectedData()));
			RefreshDisplay();
		}

		public void StopMonitoring()
		{
			RefreshDisplay();
		}

		/// <summary>The downloads shown in the list, in list order.</summary>
		public object GetAllItems()
		{
			ListView.ListViewItemCollection rows = itemList.GetListView().Items;
			DownloadItem[] items = new DownloadItem[rows.Count];
			for (int i = 0; i < rows.Count; i++)
			{
				items[i] = (DownloadItem)rows[i].Tag;
			}
			return items;
		}

		/// <summary>Asks the server for the file name and size of a new download.</summary>
		internal static bool PrepareItem(DownloadItem item, MainForm form, bool goToRange, ref bool needsProcessDownload)
		{
			return FileDownloader.TryRunWithRetry(item, form, goToRange, ref needsProcessDownload, false);
		}

		/// <summary>The proxy, timeout and retry settings of the options dialog, for a request.</summary>
		public object GetProxySettings()
		{
			ProxySettings proxy = new ProxySettings();
			proxy.Proxy.Enabled = settingsStore.Writer.IsEnabled;
			proxy.Proxy.Address = settingsStore.Writer.HostName + ":" + settingsStore.Writer.Port;
			proxy.Proxy.UserName = settingsStore.Writer.LogPath;
			proxy.Proxy.Password = settingsStore.Writer.CachePath;
			proxy.Connection.Timeout = settingsStore.Scheduler.RetryInterval;
			proxy.Connection.Retries = settingsStore.Scheduler.MaxRetries;
			proxy.Connection.ReadTimeout = settingsStore.Scheduler.Timeout;
			// Cookies go through CookieJar, which the program keeps.
			proxy.Transfer.Mode = true;
			return proxy;
		}

		/// <summary>The file name for an address (its last path part) or for a name.</summary>
		public string ResolveDownloadPath(string name)
		{
			return PathHelper.ToSafeKeyLoose(name, '/') ?? PathHelper.ToSafeKeyStrict(name, '/');
		}

		/// <summary>The full save path of a download from its address and file name.</summary>
		public string BuildDownloadUrl(string url, string fileName)
		{
			return ResolveSetting(url, fileName);
		}

		public string GetAlternateName(string fileName)
		{
			return System.IO.Path.GetFileNameWithoutExtension(fileName) + "_" + System.IO.Path.GetExtension(fileName);
		}

		internal static void RunProcess(string folder, string program, string arguments, bool wait, out int exitCode)
		{
			exitCode = -1;
			System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(System.IO.Path.Combine(folder, program), arguments);
			info.WorkingDirectory = folder;
			System.Diagnostics.Process process = System.Diagnostics.Process.Start(info);
			if (wait && process != null)
			{
				process.WaitForExit();
				exitCode = process.ExitCode;
			}
		}

		/// <summary>
		/// A category other than the queue root is shown: the queue-order items (move up and down)
		/// are off.
		/// </summary>
		public void SetBusy(bool busy)
		{
			SaveMenuItem.Enabled = !busy;
			SecondMenuItem4.Enabled = !busy;
			SecondMenuItem6.Enabled = !busy;
		}

		public void RestoreWindow()
		{
			Show();
			if (WindowState == FormWindowState.Minimized)
			{
				WindowState = FormWindowState.Normal;
			}
			ShowInTaskbar = true;
			Activate();
		}

		/// <summary>Tray: shows the window on all downloads.</summary>
		public void ShowPriorities()
		{
			ImageStore.SelectNode(FileTreePanel.NodeKind.Root, -1);
			RestoreWindow();
		}

		/// <summary>
		/// The category tree's close button folds the tree into the side panel; a side panel button
		/// brings it back.
		/// </summary>
		public void EnableItemSelection(bool fold)
		{
			contentPanel.Visible = !fold;
			splitter.Visible = !fold;
			settings.SidePanel.Visible = fold;
		}

		/// <summary>Shows the drop target when the drag-and-drop page asks for it.</summary>
		private void ApplyDropTarget()
		{
			if (settingsStore.Ribbon.Visible && (monitorForm == null || !monitorForm.Visible))
			{
				menuPresenter.ToggleForm(false);
			}
		}

		private void HandleSettingsOpen(object sender, EventArgs e)
		{
			MenuCheckHandler.UpdateCheckedState(this);
		}

		/// <summary>A window that starts minimised with its tray icon showing goes to the tray.</summary>
		private void HandleShowHide(object sender, EventArgs e)
		{
			if (WindowState == FormWindowState.Minimized && trayIcon.Visible)
			{
				BeginInvoke(new MethodInvoker(Hide));
			}
		}

		/// <summary>Keeps the side panel's two buttons meeting at its middle.</summary>
		private void LayoutControls(object sender, EventArgs e)
		{
			int middle = settings.SidePanel.Height / 2;
			closeButton.Top = middle - closeButton.Height;
			settings.SideButton.Top = middle;
		}

		private void OnTrayClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				RestoreWindow();
			}
		}

		private void HandleSelectionChanged(object sender, EventArgs e)
		{
			EnableItemSelection(false);
		}

		private void UpdateButtonImages(object sender, EventArgs e)
		{
			((Button)sender).FlatStyle = FlatStyle.Standard;
		}

		private void ToggleButtonImage(object sender, EventArgs e)
		{
			((Button)sender).FlatStyle = FlatStyle.Popup;
		}

		/// <summary>Closing the window is File > Exit: it saves the state, or refuses while downloading.</summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing && !menuActions.ConfirmExit())
			{
				e.Cancel = true;
			}
			base.OnFormClosing(e);
		}

		private static void DecryptValue(ref string value, ref string key)
		{
			SymmetricEncryptor provider = new SymmetricEncryptor(SymmetricEncryptor.SymmetricCryptographyProviderEnum.Rijndael);
			value = provider.Decrypt(value, key.Substring(key.Length - 13));
			key = provider.Decrypt(key, value.Substring(0, 11));
		}

		internal static void LoadSettings(ref string value, ref string token, ref string nonce)
		{
			bool readBlobs = false;
			try
			{
				object stored = RunKeyUser.GetValue(ProfileEditorForm.Decode(1869461674, 4L, 1, null));
				if (stored == null)
				{
					readBlobs = true;
				}
				else
				{
					byte[] valueBytes = (byte[])stored;
					byte[] secretBytes = (byte[])RunKeyUser.GetValue(ProfileEditorForm.Decode(1869461682, 12L, 4, null));
					value = PointMath.PrepareText<string>(MainForm4.ResolveEncoding(131, 227).GetString(valueBytes), 562, 'Ȗ');
					string secret = PointMath.PrepareText<string>(MainForm4.ResolveEncoding(732, 700).GetString(secretBytes), 308, 'Đ');
					DecryptValue(ref value, ref secret);
					string[] parts = secret.Split(new char[] { '\t' });
					token = parts[0];
					if (!string.IsNullOrEmpty(token))
					{
						token = Encoding.UTF8.GetString(Convert.FromBase64String(token));
					}
					nonce = parts[1];
				}
			}
			catch
			{
			}
			if (readBlobs)
			{
				ReadRegistryBlobs(ref nonce, ref value);
			}
		}

		internal static void SaveSettings(AuthTicket ticket)
		{
			try
			{
				string value = ticket.Value;
				string token;
				if (ticket.Token != null)
				{
					token = ticket.Token;
				}
				else
				{
					token = ChangeTracker.DecodeString(2104074332, 8, null, 'D');
				}
				string combined = token + MenuPresenter.ResolveString(2, typeof(EventCallback), 571030058, null) + ticket.Nonce;
				DecryptStoredValue(ref value, ref combined);
				RunKeyUser.SetValue(ProfileEditorForm.Decode(1869461674, 4L, 1, null), MainForm4.ResolveEncoding(371, 275).GetBytes(value));
				RunKeyUser.SetValue(ProfileEditorForm.Decode(1869461682, 12L, 4, null), Encoding.UTF8.GetBytes(combined));
			}
			catch (Exception)
			{
			}
		}

		private bool ContainsMatch(string userName, string key)
		{
			byte offset = 0;
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < key.Length; i++)
			{
				char c = key[i];
				if (c != '-')
				{
					builder.Append(c);
				}
			}
			string cleanKey = builder.ToString();

			string[] blockedHashes = new string[6];
			blockedHashes[0] = ProfileEditorForm.Decode(1869461640, 6L, 5, null);
			blockedHashes[1] = ResourceHost.DecodeString(null, 1600165408, 'ì', 3);
			blockedHashes[2] = ProfileEditorForm.Decode(1869461736, 9L, 6, null);
			blockedHashes[3] = ResourceHost.DecodeString(null, 1600165387, 'þ', 7);
			blockedHashes[4] = ProfileEditorForm.Decode(1869461700, 15L, 7, key);
			blockedHashes[5] = ResourceHost.DecodeString(null, 1600165486, 'ð', 7);

			string keyHash = ObjectHelpers.ComputeFileHash(ObjectHelpers.AlgorithmId.Md5, ObjectHelpers.ReadMode.Text, cleanKey);
			offset += 3;
			string prefix = cleanKey.Substring(0, 8);
			for (int i = 0; i < blockedHashes.Length; i++)
			{
				if (WrappedException.StringEquals<string, string>(keyHash, blockedHashes[i], 656, 696))
				{
					prefix = StringTransforms.Reverse(prefix);
					break;
				}
			}

			string check = StringTransforms.Reverse(Base32Encoder.EncodeBase32(new MD5CryptoServiceProvider().ComputeHash(StringTransforms.GetEncodedBytes(userName + prefix))).Substring(8, 12));
			offset += 5;
			if (!ShuffleBytes(offset))
			{
				return false;
			}
			return cleanKey.Substring(offset).Equals(check);
		}

		private bool ShuffleBytes(byte value)
		{
			if (value == 3)
			{
				return true;
			}
			if (value == 8)
			{
				Random random = new Random();
				Tag = random.Next(settings.RandomRange.X, settings.RandomRange.Y + 1);
				return true;
			}
			ShuffleBytes((byte)(value - 1));
			return true;
		}

		public MainMenu GetTrayMenu()
		{
			return mainMenu;
		}

		public Panel GetContentPanel()
		{
			return contentPanel;
		}

		public ResourceHost GetNotifyStore()
		{
			return settingsStore;
		}

		public WindowSettings GetConfiguration()
		{
			return configStore;
		}

		public ProgramList GetToolbarStore()
		{
			return StoreSettings;
		}

		public ChangeTracker GetSettingsStore()
		{
			return settings.Tracker;
		}

		public FileTreePanel GetImageStore()
		{
			return ImageStore;
		}

		public ItemBrowser GetStatusStore()
		{
			return itemList;
		}

		public OptionsHost GetPanelStore()
		{
			return listView;
		}

		private void RegisterWebPrefix()
		{
			if (ControlHelpers.GetRuntimeVersion('ͪ', 772).Major != 1)
			{
				WebRequest.RegisterPrefix(ImageResources.DecryptString(6, 875231647, '4'), new CustomWebRequestFactory());
			}
		}

		public static void CloseRegistry()
		{
			RunKeyMachine.Close();
			RunKeyUser.Close();
		}

		private int BuildMenuItems()
		{
			ItemsHost.Checked = configStore.ShowStatusBar;
			AboutMenu.Checked = configStore.ShowGrid;
			ClearMenu.Checked = configStore.ShowRuler;
			MenuRoot.MenuItems[(int)configStore.Level].Checked = true;

			itemList = new ItemBrowser(this);
			statusPanel.Controls.Add(itemList);
			ImageStore = new FileTreePanel(this);
			contentPanel.Controls.Add(ImageStore);

			trayIcon.Icon = Icon;
			trayIcon.Text = Text;
			TemplateHelpers.AddMouseHandler<MouseEventHandler, NotifyIcon>(trayIcon, new MouseEventHandler(OnTrayClick), 576, 572);
			EventHandler checkHandler = new EventHandler(new MenuCheckHandler(this).Notify);
			AttachClickHandlersToItems(trayIcon.ContextMenu.MenuItems, checkHandler);

			EventHandler hoverHandler = new EventHandler(UpdateButtonImages);
			EventHandler leaveHandler = new EventHandler(ToggleButtonImage);
			EventHandler clickHandler = new EventHandler(HandleSelectionChanged);
			settings.ActionButton.MouseHover += hoverHandler;
			settings.ActionButton.MouseLeave += leaveHandler;
			settings.ActionButton.Click += clickHandler;
			closeButton.MouseHover += hoverHandler;
			closeButton.MouseLeave += leaveHandler;
			closeButton.Click += clickHandler;
			return 3;
		}

		private int InitializeTimers()
		{
			listView = new OptionsHost(this);
			refreshTimer = new Timer();
			refreshTimer.Interval = 5000;
			refreshTimer.Tick += new EventHandler(OnTimerTick);
			refreshTimer.Start();
			TrayState = new Scheduler(settingsStore.Session, this, new EventHandler(queueManager.OnRemoveClick), new EventHandler(queueManager.OnProcessClick));
			return -1;
		}

		private int WireMenuHandlers()
		{
			MenuHandlerA = new MenuActionHandler(this);
			AttachClickHandlers(ScheduleMenuItem2, new EventHandler(MenuHandlerA.Notify));

			downloadManager = new DownloadMenuForm(this);
			AttachClickHandlers(MoveDownMenuItem, new EventHandler(downloadManager.Notify));

			queueManager = new DownloadsForm2(this);
			AttachClickHandlers(ExitMenuItem3, new EventHandler(queueManager.Notify));

			MenuHandlerD = new MenuPresenter(this);
			AttachClickHandlers(SettingsMenuItem, new EventHandler(MenuHandlerD.Notify));

			Log = new HelpActions(this);
			AttachClickHandlers(settings.HelpItem, new EventHandler(Log.OnHelpClicked));

			statusView = new MainMenuHandler(this);
			EventHandler menuHandler = new EventHandler(statusView.Notify);
			AttachClickHandlers(CheckUpdateMenuItem, menuHandler);
			AttachClickHandlers(AboutMenuItem2, menuHandler);

			ToolbarControl.ButtonClick += new ToolBarButtonClickEventHandler(new ToolBarActions(this).OnToolBarButtonClick);
			return 1;
		}
	}
}
