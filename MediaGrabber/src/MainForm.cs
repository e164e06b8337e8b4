using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MediaGrabber
{
    /// <summary>
    /// The media grabber's main window: the list of captured media files with the type filters,
    /// the buttons and menu items MediaToolbar dispatches on, and the tray icon. Pages given on
    /// the command line are read by the page worker, and the links found fill the list.
    /// </summary>
    public class MainForm : Form
    {
        // The key the window layout and the settings are stored under (opened in Main).
        public static RegistryKey SettingsKey;

        public AppState State;
        public ThreadSafeList Model = new ThreadSafeList();
        public PageCache Catalog = new PageCache();
        public DownloadQueue.PageWorker Pages;

        public ListView MediaList = new ListView();
        public CheckBox CheckVideo = new CheckBox();
        public CheckBox CheckImages = new CheckBox();
        public CheckBox CheckDocuments = new CheckBox();
        public ComboBox SourceBox = new ComboBox();
        public Button ScanButton = new Button();
        public Button BrowseButton = new Button();

        public MenuItem HelpMenuItem = new MenuItem("&Download");
        public MenuItem DeleteMenuItem = new MenuItem("Download &all checked");
        public MenuItem ScanMenuItem = new MenuItem("&Clear list");
        public MenuItem SettingsMenuItem = new MenuItem("&Options...");
        public MenuItem TrayOpenItem = new MenuItem("E&xit");
        public MenuItem RefreshMenuItem = new MenuItem("&Show");

        private MediaToolbar toolbar;
        private EventWatcherHost watcher = new EventWatcherHost();
        private NotifyIcon tray = new NotifyIcon();

        // Used only as a key of hidden-string lookups.
        public class ItemAnimator
        {
        }

        [STAThread]
        public static void Main(string[] args)
        {
            OptionsPanel.RegisterResourceResolver();
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(ErrorDialog.OnUnhandledException);
            Application.ThreadException += new ThreadExceptionEventHandler(ErrorDialog.OnThreadException);
            SettingsKey = Application.UserAppDataRegistry;
            MainForm form = new MainForm();
            foreach (string page in args)
            {
                form.Pages.Add(page);
            }
            SingleInstanceHost.RunSingleInstance(form);
        }

        public MainForm()
        {
            State = AppState.Create();
            Pages = new DownloadQueue.PageWorker(this);
            toolbar = new MediaToolbar(this);
            Text = Application.ProductName;
            ClientSize = new Size(462, 216);
            // LayoutPersistence sets Location, which only a manual start position keeps.
            StartPosition = FormStartPosition.Manual;

            MediaList.View = View.Details;
            MediaList.CheckBoxes = true;
            MediaList.FullRowSelect = true;
            MediaList.Dock = DockStyle.Fill;
            MediaList.Columns.Add("Name", 200, HorizontalAlignment.Left);
            MediaList.Columns.Add("Resolution", 80, HorizontalAlignment.Left);
            MediaList.Columns.Add("Page", 160, HorizontalAlignment.Left);

            CheckVideo.Text = "Video";
            CheckVideo.SetBounds(8, 8, 70, 24);
            CheckImages.Text = "Images";
            CheckImages.SetBounds(80, 8, 70, 24);
            CheckVideo.Checked = true;
            CheckImages.Checked = true;
            CheckDocuments.Text = "Documents";
            CheckDocuments.SetBounds(152, 8, 90, 24);
            SourceBox.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (Severity resolution in Enum.GetValues(typeof(Severity)))
            {
                SourceBox.Items.Add(UiHelpers.DecodeString(resolution));
            }
            SourceBox.SelectedIndex = 1;
            SourceBox.SetBounds(246, 9, 80, 21);
            ScanButton.Text = "Download";
            ScanButton.SetBounds(330, 8, 60, 24);
            BrowseButton.Text = "All";
            BrowseButton.SetBounds(394, 8, 60, 24);
            Panel top = new Panel();
            top.Dock = DockStyle.Top;
            top.Height = 40;
            top.Controls.AddRange(new Control[] { CheckVideo, CheckImages, CheckDocuments, SourceBox, ScanButton, BrowseButton });
            Controls.AddRange(new Control[] { MediaList, top });

            MenuItem fileMenu = new MenuItem("&File", new MenuItem[] { HelpMenuItem, DeleteMenuItem, ScanMenuItem, SettingsMenuItem, TrayOpenItem });
            Menu = new MainMenu(new MenuItem[] { fileMenu });
            tray.Icon = SystemIcons.Application;
            tray.Text = Text;
            tray.ContextMenu = new ContextMenu(new MenuItem[] { RefreshMenuItem });
            tray.DoubleClick += new EventHandler(OnTrayDoubleClick);
            tray.Visible = true;

            EventHandler onCommand = new EventHandler(toolbar.OnToolbarButtonClick);
            foreach (MenuItem item in new MenuItem[] { HelpMenuItem, DeleteMenuItem, RefreshMenuItem, ScanMenuItem, SettingsMenuItem, TrayOpenItem })
            {
                item.Click += onCommand;
            }
            ScanButton.Click += onCommand;
            BrowseButton.Click += onCommand;

            LayoutPersistence.LoadWindowState(this);
            StartWatching();
            // The page worker adds rows through BeginInvoke, which needs the window handle.
            CreateHandle();
        }

        /// <summary>
        /// Opens the page that tells how to capture media files (its address is a hidden string).
        /// </summary>
        public static void OpenLink()
        {
            Process.Start(OptionsPanel2.DecodeString(0, 0, 0, 0L));
        }

        public void ShowWindow()
        {
            Show();
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            Activate();
        }

        /// <summary>
        /// Lists a captured file (on the UI thread) when its type is one of the checked filters:
        /// video is a file of the known list (or one without an extension), images one of the
        /// alias list, documents any other.
        /// </summary>
        public void AddItem(AppLauncher item)
        {
            bool video = PathUtility.IsKnownEntry(item.Spec.ap);
            bool image = !video && PathUtility.IsKnownKey(item.Spec.ap);
            if (!(video ? CheckVideo.Checked : image ? CheckImages.Checked : CheckDocuments.Checked))
            {
                return;
            }
            ListViewItem row = new ListViewItem(new string[] { item.Spec.Ⴍ, item.Spec.GetResolutionLabel(item), item.Spec.aq });
            row.Tag = item;
            MediaList.Items.Add(row);
        }

        /// <summary>
        /// Saves the settings and restarts the watcher with them (OptionsForm's pages).
        /// </summary>
        public void ApplyOptions()
        {
            State.Refresh();
            StartWatching();
        }

        private void StartWatching()
        {
            if (State.Monitor.Enabled)
            {
                watcher.StartWatching(State.Shell);
                watcher.BeginWatching();
            }
            else
            {
                watcher.StopWatching();
            }
        }

        private void OnTrayDoubleClick(object sender, EventArgs e)
        {
            ShowWindow();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            LayoutPersistence.SaveWindowState(this);
            State.Refresh();
            watcher.DisposeWatcher();
            tray.Visible = false;
            base.OnClosing(e);
        }
    }
}
