/*
 * Shows the application's small notices and runs dial-up connecting behind them: a
 * finished-download or install popup, a dial-up status window, a repair prompt that accepts itself
 * after a countdown, and a plain message box. The constructor fills the form according to a
 * StartupMode and, for most modes, starts a background thread that drives it (fade and timeout,
 * dialing, or countdown). Those threads and the UI buttons all end in CloseWithResult, which a
 * volatile closing flag keeps to one run. Static state is shared across instances: SharedState
 * holds the reusable popup and the item it should show, and PendingItems queues downloads until a
 * dial-up connection succeeds.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Web;
using System.Drawing;
using System.Collections;


namespace App.Settings
{
    public class SplashForm : Form
    {
        // The start-up splash (SplashForm2) the main window closes once it is shown.
        private static SplashForm2 splash;

        /// <summary>
        /// With no registration stored (installed), asks for one: name, key and code come back
        /// through the refs for the licence check. Otherwise shows the splash until CloseSplash.
        /// </summary>
        public static void ShowSplash(string title, string version, bool installed, ref string name, ref string key, ref string code)
        {
            // When installed is true, a modal dialog runs here and the refs change only if it
            // returns OK. Otherwise a modeless splash is kept in the static field until
            // CloseSplash.
            if (installed)
            {
                SplashForm2 dialog = new SplashForm2(null, title + " " + version, true, false, ref name, ref key, ref code);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    name = dialog.FirstValue;
                    key = dialog.SecondValue;
                    code = dialog.ThirdValue;
                }
                // The dialog is disposed on both the OK and the cancel path, and nothing is stored
                // in the static field, so CloseSplash has nothing to close afterwards.
                dialog.Dispose();
                return;
            }
            splash = new SplashForm2(null, title + " " + version, false, true, ref name, ref key, ref code);
            splash.Show();
        }

        /// <summary>
        /// The null check and the reset make repeated calls harmless, and a later ShowSplash can
        /// store a new splash.
        /// </summary>
        public static void CloseSplash()
        {
            if (splash != null)
            {
                splash.Close();
                splash = null;
            }
        }


        /// <summary>
        /// Connection handle filled in by RasNative.DialEntry through its ref parameter.
        /// CloseNativeHandle hangs it up and sets it back to zero.
        /// </summary>
        public static IntPtr WindowHandle = IntPtr.Zero;

        /// <summary>
        /// Volatile because the dial thread writes these while other threads read them;
        /// FinishDialing clears both.
        /// </summary>
        public static volatile bool IsRunning = false;
        /// <summary>
        /// Downloads queued by AddItem while no connection exists. FlushPendingItems starts them
        /// after a successful dial, then sets the list to null.
        /// </summary>
        public static volatile ArrayList PendingItems = null;

        private StartupMode mode;
        private MainForm mainForm;
        private DownloadItem item;
        private System.ComponentModel.Container components = null;
        private Panel headerPanel;
        private Label headerLabel;
        private PictureBox closePictureBox;
        private PictureBox appIconPictureBox;
        private Panel contentPanel;
        private TextBox detailTextBox;
        private TextBox messageTextBox;
        private TextBox titleTextBox;
        private PictureBox iconPictureBox;
        private Panel bottomPanel;
        private Button openButton;
        public Button confirmButton;
        public Button cancelButton;
        private ToolTip toolTip;
        /// <summary>
        /// Built on the first drag from the icon and reused for later drags of the same form.
        /// </summary>
        private volatile DataObject dragData;
        /// <summary>
        /// Set by the retry button to cut short the wait between dial attempts.
        /// </summary>
        private volatile bool retryRequested = false;
        /// <summary>
        /// Once true, CloseWithResult does nothing more, and the dial loop stops before its next
        /// attempt or wait step.
        /// </summary>
        private volatile bool closing = false;

        public SplashForm(StartupMode mode, DownloadItem item, MainForm mainForm)
        {
            // The form starts fully transparent; it becomes visible only through FadeOpacity or an
            // explicit Opacity = 1 in the mode setup.
            Opacity = 0d;
            this.mode = mode;
            this.item = item;
            this.mainForm = mainForm;
            SuspendLayout();
            InitializeComponent();
            AutoScale = false;
            TopMost = true;
            if (mainForm != null)
                headerLabel.Text = mainForm.Text;
            this.ActiveControl = this.openButton;
            // The text boxes take their panel's background so they read as labels.
            messageTextBox.BackColor = messageTextBox.Parent.BackColor;
            detailTextBox.BackColor = messageTextBox.BackColor;
            titleTextBox.BackColor = messageTextBox.BackColor;
            toolTip = new ToolTip();
            toolTip.SetToolTip(closePictureBox, StringLookup.LookupString(null, 2, 1524087339, null));
            toolTip.IsBalloon = true;
            CharFinder.SetInitialDelay<ToolTip>(toolTip, 0, 273, 'ŝ');
            ProgressHelper.SetShowAlways<ToolTip>(toolTip, true, 186, 222);
            FileDownloader.AsyncReadState.SetAutoPopDelay<ToolTip>(toolTip, 90000, 'Ć', 366);
            toolTip.SetToolTip(iconPictureBox, Shared.LookupString(1132627119, null, 2));
            LayoutPositioner.ႷႼ.ResumeLayout<Control>(this, 654, 693);

            // Launch matches no branch, so TryShowWindow fills that form itself. Install and None
            // get the timed popup, Update dials, and Repair gets the self-accepting prompt.
            if (mode == StartupMode.None || mode == StartupMode.Install)
            {
                LoadContent();
                BindClickHandlers();
                // A failure to start the animation thread is swallowed; the form then stays at
                // opacity 0.
                try
                {
                    Thread animationThread = new Thread(new ThreadStart(RunAnimation));
                    animationThread.IsBackground = true;
                    animationThread.TrySetApartmentState(ApartmentState.STA);
                    animationThread.Start();
                }
                catch (Exception)
                {
                }
            }
            else if (mode == StartupMode.Update)
            {
                BindButtonEvents(new EventHandler(OnRetryClick), null, new EventHandler(OnHangUpClick));
                StartDialing();
            }
            else if (mode == StartupMode.Repair)
            {
                BindButtonEvents(null, new EventHandler(OnAccept), new EventHandler(OnReject));
                PrepareRepairPrompt();
            }
            GC.Collect();
        }

        #region client's events

        /// <summary>
        /// The repair prompt's confirm button calls this, and so does RunCountdown when time runs
        /// out.
        /// </summary>
        private void OnAccept(object sender, EventArgs e)
        {
            CloseWithResult(DialogResult.OK);
        }

        private void OnReject(object sender, EventArgs e)
        {
            CloseWithResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Runs on a background thread started by PrepareRepairPrompt, which stores the progress
        /// bar in Tag. 25 ticks of one second each add 100 / 25 = 4, so the bar reaches 100 after
        /// about 25 seconds and the prompt then accepts. Any exception ends the loop without
        /// accepting.
        /// </summary>
        private void RunCountdown()
        {
            try
            {
                ProgressBar progressBar = this.Tag as ProgressBar;

                int steps = 25;
                int remaining = steps;

                while (remaining > 0)
                {
                    Thread.Sleep(1000);
                    progressBar.Value = progressBar.Value + (100 / steps);
                    --remaining;
                }

                OnAccept(null, null);
            }
            catch
            {
            }
        }

        #endregion 

        #region methods

        /// <summary>
        /// Turns the notice into a repair question. It moves the confirm button 50 px left, swaps
        /// the detail line for a 355 px progress bar, widens the client area to 379 px to fit it,
        /// starts focus on the cancel button, and starts the countdown thread. Errors are swallowed
        /// and the method returns true either way.
        /// </summary>
        private bool PrepareRepairPrompt()
        {
            try
            {
                this.titleTextBox.Font = this.messageTextBox.Font;
                this.titleTextBox.Height = 40;
                this.messageTextBox.SuspendLayout();

                ResourceHost workspace = mainForm.GetSettingsObject();
                string kindName = RegistrySettings2.KindToName(workspace.Reader.ViewMode);
                headerLabel.Text = kindName + StringLookup.LookupString(null, 3, 1524085155, null) + mainForm.Text;

                string prompt = ToolBarController.DecodeString(5, 1264504718, typeof(ႷႣ.a)) + kindName + UrlFetchForm.DecodeString(7, 1848155729, 12);
                SetFieldValues(prompt, null, null, null, false, kindName + ExceptionMessages.LookupString(2L, 315535395, 6), true, UrlFetchForm.DecodeString(3, 1848154022, 5), true);

                int offset = 50;
                this.confirmButton.Location = new Point(this.confirmButton.Location.X - offset, this.confirmButton.Location.Y);
                this.confirmButton.TabIndex = this.confirmButton.Width + offset;

                Opacity = 1d;
                this.iconPictureBox.Image = Md5Helper.GetQuestionIcon(282, 353).ToBitmap();
                StartPosition = FormStartPosition.CenterScreen;

                ProgressBar progressBar = new ProgressBar();
                progressBar.Location = new Point(detailTextBox.Location.X, detailTextBox.Location.Y + 4);
                progressBar.ClientSize = new Size(355, 15);
                detailTextBox.Hide();

                contentPanel.Controls.Add(progressBar);
                Tag = progressBar;

                ClientSize = new Size(379, ClientSize.Height + 4);

                TopMost = true;
                this.ActiveControl = this.cancelButton;

                Thread countdownThread = new Thread(new ThreadStart(RunCountdown));
                countdownThread.IsBackground = true;
                countdownThread.TrySetApartmentState(ApartmentState.STA);
                countdownThread.Start();
            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Places the dial-up window, shows the first status texts, makes it visible and hands the
        /// work to RunDialLoop on a background thread. Like PrepareRepairPrompt, it returns true
        /// even when something throws.
        /// </summary>
        private bool StartDialing()
        {
            try
            {
                this.Location = GetCenteredLocation(this);
                ResourceHost workspace = mainForm.GetSettingsObject();
                SetFieldValues(workspace.Validator.EntryName, ToolBarController.DecodeString(5, 1264504803, typeof(TreePickerForm)), Shared.LookupString(1132627195, null, 0), ToolBarController.DecodeString(8, 1264504778, typeof(SymmetricEncryptor.SymmetricCryptographyProviderEnum)), false, null, false, UrlFetchForm.DecodeString(7, 1848154018, 11), true);
                Opacity = 1d;
                Thread dialThread = new Thread(new ThreadStart(RunDialLoop));
                dialThread.IsBackground = true;
                dialThread.TrySetApartmentState(ApartmentState.STA);
                dialThread.Start();
            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Reuses one shared popup. If one already exists, only SharedState.CurrentItem changes,
        /// and that instance's RunAnimation loop picks up the new item and restarts its timeout. If
        /// construction throws, the current shared instance is returned, which may be null.
        /// </summary>
        public static SplashForm GetInstance(StartupMode mode, DownloadItem downloadItem, MainForm owner)
        {
            try
            {
                if (SharedState.Instance == null)
                {
                    SharedState.Instance = new SplashForm(mode, downloadItem, owner);
                }
                SharedState.CurrentItem = downloadItem;
                ControlUtils.DisplayControl<Control>(SharedState.Instance, 341, 'ā');
            }
            catch
            {
            }
            return SharedState.Instance;
        }

        /// <summary>
        /// Unlike GetInstance, always builds and shows a separate form and leaves the shared state
        /// alone.
        /// </summary>
        public static SplashForm CreateForm(StartupMode mode, DownloadItem downloadItem, MainForm owner)
        {
            SplashForm form = new SplashForm(mode, downloadItem, owner);
            ControlUtils.DisplayControl<Control>(form, 368, 'Ĥ');
            return form;
        }

        /// <summary>
        /// Moves opacity in 7 steps of 1/7, 42 ms apart (about 0.3 s). A fade-in first resets to 0,
        /// while a fade-out starts from the current value. The finally block pins the end value to
        /// exactly 1 or 0 so rounding in the steps, or an exception mid-fade, can't leave it partly
        /// visible.
        /// </summary>
        protected void FadeOpacity(bool fadeIn)
        {
            try
            {
                if (fadeIn)
                    Opacity = 0d;

                double step = 0.14285714285714285;
                for (int i = 0; i < 7; i++)
                {
                    Opacity = Opacity + (fadeIn ? step : -step);
                    Thread.Sleep(42);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Opacity = fadeIn ? 1 : 0;
            }
        }

        /// <summary>
        /// Runs on the background thread from the constructor. An install prompt only fades in and
        /// then waits for the user. A download popup shows its tooltip for 5 s and counts 15
        /// one-second ticks. Each time GetInstance swaps in a different item, the count goes back
        /// to 15 and the content reloads. The popup then fades out and closes with OK.
        /// </summary>
        protected void RunAnimation()
        {
            try
            {
                FadeOpacity(true);

                if (mode == StartupMode.Install)
                    return;

                toolTip.Show(toolTip.GetToolTip(this.iconPictureBox), this.iconPictureBox, 5000);

                int delay = 15;
                int remaining = delay;
                while (remaining > 0)
                {
                    if (SharedState.CurrentItem != null && item != SharedState.CurrentItem)
                    {
                        remaining = delay;
                        item = SharedState.CurrentItem;
                        this.LoadContent();
                    }
                    Thread.Sleep(1000);
                    remaining--;
                }

                FadeOpacity(false);
                CloseWithResult(DialogResult.OK);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the None and Install paths reach this method, from the constructor and
        /// RunAnimation; any other mode throws.
        /// </summary>
        private void LoadContent()
        {
            if (mode == StartupMode.None)
                this.ApplyTexts();
            else if (mode == StartupMode.Install)
                this.LoadLabels();
            else
                throw new Exception(UrlFetchForm.DecodeString(7, 1848155664, 1));

            this.Location = GetCenteredLocation(this);
        }

        /// <summary>
        /// Despite the name, this puts the control at the bottom-right of the rectangle returned
        /// for it: 10 px in from the right edge and flush with the bottom. For example, with right
        /// = 1920, bottom = 1040 and a 322x139 form, the result is (1588, 901).
        /// </summary>
        public static Point GetCenteredLocation(Control control)
        {
            Rectangle area = ProgressHelper.GetWorkingArea<Control>(control, 418, 397);
            return new Point(area.Right - control.Width - 10, area.Bottom - control.Height);
        }

        /// <summary>
        /// Finished-download content: the file's icon, the owner as title, and a message built
        /// around the size text; ProgressDialog.UpdateControls then adjusts the open button for the
        /// item.
        /// </summary>
        protected void ApplyTexts()
        {
            this.iconPictureBox.Image = ShellFileInfo.GetFileIconBitmap(item.Group, false);
            this.titleTextBox.Text = item.Owner;
            this.messageTextBox.Text = SettingsControl.DecryptString(2, 645183404, 'b') + item.GetSizeText() + UrlFetchForm.DecodeString(4, 1848155671, 13);
            detailTextBox.Text = item.Name;
            ProgressDialog.UpdateControls(this.openButton, null, item);
        }

        /// <summary>
        /// Install content: an information icon, the item's tags as the message, and replacement
        /// texts for the open and cancel buttons.
        /// </summary>
        protected void LoadLabels()
        {
            this.iconPictureBox.Image = EventBinding.GetInformationIcon(98, 74).ToBitmap();
            this.titleTextBox.Text = item.Owner;
            this.messageTextBox.Text = item.Tags;
            detailTextBox.Text = item.Name;
            this.openButton.Text = ConfigPanel.DecodeString(366543301, 13L, 6);
            this.cancelButton.Text = StringLookup.LookupString(null, 1, 1524087336, null);
        }

        #endregion 

        #region check download

        /// <summary>
        /// The list is created on first use. After a flush has set it to null, the next call starts
        /// a new list.
        /// </summary>
        public static void AddItem(DownloadItem downloadItem)
        {
            if (PendingItems == null)
                PendingItems = new ArrayList();
            lock (PendingItems)
            {
                PendingItems.Add(downloadItem);
            }
        }

        /// <summary>
        /// Under the lock, each queued item whose Connection is set has Begin called before the
        /// owner refreshes it. The list is then cleared and dropped, so the next AddItem starts
        /// over.
        /// </summary>
        private static void FlushPendingItems(MainForm owner)
        {
            if (PendingItems == null)
                return;
            lock (PendingItems)
            {
                if (PendingItems.Count > 0)
                {
                    foreach (DownloadItem pending in PendingItems)
                    {
                        if (pending.Connection != null)
                            pending.Connection.Begin();
                        owner.RefreshDownload(pending);
                    }
                    PendingItems.Clear();
                }

                PendingItems = null;
            }
        }

        /// <summary>
        /// Makes up to RetryCount + 1 dial attempts, or nearly unlimited attempts when RetryCount
        /// is 0 or less. The 2147483646 fallback keeps 1 + maxAttempts from overflowing. For
        /// example, RetryCount = 2 gives attempts 0, 1 and 2. After each failure, the handle is
        /// hung up and the loop counts down RetryDelay seconds, unless this was the last attempt,
        /// the retry button was pressed, or the form is closing. A result of 0 counts as success.
        /// </summary>
        private void RunDialLoop()
        {
            try
            {
                ResourceHost workspace = mainForm.GetSettingsObject();
                int maxAttempts = workspace.Validator.RetryCount > 0 ? workspace.Validator.RetryCount : 2147483646;

                for (int attempt = 0; attempt < 1 + maxAttempts && !this.closing; attempt++)
                {
                    SetFieldValues(workspace.Validator.EntryName, ToolBarController.DecodeString(1, 1264504807, typeof(Shared)), Shared.LookupString(1132627196, null, 7), ToolBarController.DecodeString(7, 1264504773, typeof(RegistryKeyOpener.ႷႰ)), false, null, false, UrlFetchForm.DecodeString(1, 1848154020, 4), true);

                    int result = RasNative.DialEntry(workspace.Validator.EntryName, workspace.Validator.UserName, workspace.Validator.Password, ref WindowHandle);
                    if (result == 0)
                    {
                        SetFieldValues(workspace.Validator.EntryName, ExceptionMessages.LookupString(12L, 315535410, 7), UrlFetchForm.DecodeString(7, 1848154106, 10), ToolBarController.DecodeString(1, 1264504771, typeof(EventBinding.EventBinder)), false, null, false, UrlFetchForm.DecodeString(0, 1848154021, 0), true);
                        // On success, queued downloads start and the success text stays up for 3 s
                        // before the loop ends.
                        FlushPendingItems(mainForm);
                        Thread.Sleep(3000);
                        break;
                    }

                    RasNative.RasHangUp(WindowHandle);
                    // The flag is cleared before each wait, so a retry click only skips the
                    // current wait.
                    this.retryRequested = false;

                    int remaining = workspace.Validator.RetryDelay;
                    while (!this.retryRequested && !this.closing && attempt < maxAttempts && remaining > 0)
                    {
                        SetFieldValues(workspace.Validator.EntryName,
                            StringLookup.LookupString(null, 2, 1524085169, null),
                            RegistryBackup.LookupString(2036987254, 'ò', 8, typeof(ControlUtilities.NativeBlock44)) + result,
                            Shared.LookupString(1132627154, null, 6) + remaining + UrlFetchForm.DecodeString(7, 1848155668, 10),
                            true, null, false, UrlFetchForm.DecodeString(0, 1848154021, 10), true);
                        Thread.Sleep(1000);
                        remaining--;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs however the loop ends, including on an exception, so the shared state is
                // reset and the window always closes.
                FinishDialing();
            }
        }

        #endregion check download

        /// <summary>
        /// The dial thread also calls this to update status. A null text hides its button, and the
        /// enabled flag is set separately, so a button can be visible but disabled.
        /// </summary>
        public void SetFieldValues(string title, string message, string detail, string openText, bool openEnabled, string confirmText, bool confirmEnabled, string cancelText, bool cancelEnabled)
        {

            {
                titleTextBox.Text = title;
                messageTextBox.Text = message;
                detailTextBox.Text = detail;
                openButton.Text = openText;
                openButton.Enabled = openEnabled;
                openButton.Visible = !(openText == null);

                confirmButton.Text = confirmText;
                confirmButton.Enabled = confirmEnabled;
                confirmButton.Visible = !(confirmText == null);
                cancelButton.Text = cancelText;
            }
            cancelButton.Enabled = cancelEnabled;
            cancelButton.Visible = !(cancelText == null);
        }

        #region event handlers


        /// <summary>
        /// A null handler leaves that button with no added handler, as in the Update and Repair
        /// setups.
        /// </summary>
        public void BindButtonEvents(EventHandler openHandler, EventHandler confirmHandler, EventHandler cancelHandler)
        {
            {
                openButton.Click += openHandler;
                confirmButton.Click += confirmHandler;
            }
            cancelButton.Click += cancelHandler;
        }

        private void OnRetryClick(object sender, EventArgs e)
        {
            this.retryRequested = true;
        }

        /// <summary>
        /// Several threads and buttons can end the form (timeouts, countdown, dialing, clicks), so
        /// the closing flag lets only the first call set the result and close.
        /// </summary>
        private void CloseWithResult(DialogResult result)
        {
            if (closing == true)
                return;

            closing = true;

            this.DialogResult = result;
            this.Close();

            // The download popup and the dial-up notice (both opened through GetInstance) clear
            // the shared instance, so GetInstance builds a new form next time.
            if (mode == StartupMode.None || SharedState.Instance == this)
            {
                SharedState.CurrentItem = null;
                SharedState.Instance = null;
            }
        }

        /// <summary>
        /// Returns 0 when there is no handle. Otherwise it returns RasHangUp's result after a 3 s
        /// pause and clears the stored handle.
        /// </summary>
        public static uint CloseNativeHandle()
        {
            uint result = 0;
            if (WindowHandle != IntPtr.Zero)
            {
                result = RasNative.RasHangUp(WindowHandle);
                Thread.Sleep(3000);
                WindowHandle = IntPtr.Zero;
            }
            return result;
        }

        /// <summary>
        /// Queued downloads are dropped without starting; only a successful dial in RunDialLoop
        /// flushes them first.
        /// </summary>
        private void FinishDialing()
        {
            IsRunning = false;

            if (PendingItems != null)
                PendingItems.Clear();
            PendingItems = null;

            CloseWithResult(DialogResult.OK);
        }

        /// <summary>
        /// Hang-up button: drops the connection, then resets the shared state and closes the
        /// window.
        /// </summary>
        private void OnHangUpClick(object sender, EventArgs e)
        {
            CloseNativeHandle();
            FinishDialing();
        }

        /// <summary>
        /// Wired to the form's Click event in TryShowWindow.
        /// </summary>
        protected static void OnControlClick(object sender, EventArgs e)
        {
            ((Control)sender).SuspendLayout();
        }

        /// <summary>
        /// Builds a Launch-mode form with no item or owner, so the constructor starts no thread and
        /// every button stays hidden because its text is null. The form is shown at full opacity at
        /// the given point. Returns false if anything throws.
        /// </summary>
        public static bool TryShowWindow(Point location, Image image, string title, string message)
        {
            try
            {
                SplashForm form = new SplashForm(StartupMode.Launch, null, null);
                form.Location = location;
                form.SetFieldValues(title, message, null, null, false, null, false, null, false);
                if (image != null)
                    form.iconPictureBox.Image = image;

                form.Click += new EventHandler(OnControlClick);
                form.Opacity = 1d;
                form.Show();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// One handler serves every button and the icon; OnButtonClick tells them apart by sender.
        /// </summary>
        private void BindClickHandlers()
        {
            EventHandler handler = new EventHandler(this.OnButtonClick);
            this.openButton.Click += handler;
            this.cancelButton.Click += handler;
            this.confirmButton.Click += handler;
            this.iconPictureBox.Click += handler;
        }

        public void OnButtonClick(object sender, System.EventArgs e)
        {
            // Opening from the button or the icon works for a finished download. An install
            // prompt installs from the button only.
            if (sender == this.openButton || sender == this.iconPictureBox)
            {
                if (mode == StartupMode.None || sender == this.openButton)
                    this.OnOpenClick(sender, e);
                return;
            }

            if (sender == this.cancelButton)
            {
                this.OnCancelAction(sender, e);
                return;
            }

            // Closes first, then opens the item's Group path.
            if (sender == this.confirmButton)
            {
                CloseWithResult(DialogResult.OK);
                DownloadMenuForm.OpenFile(item.Group);
            }
        }

        /// <summary>
        /// The form closes before the follow-up action, so the action runs even though the notice
        /// is gone. Install runs the item, and other modes go through the confirm-and-start path
        /// with the local path.
        /// </summary>
        public void OnOpenClick(object sender, System.EventArgs e)
        {
            CloseWithResult(DialogResult.OK);
            if (mode == StartupMode.Install)
                DownloadWorker2.ExecuteItem(item);
            else
                DownloadMenuForm.ConfirmAndStart(mainForm, item.Group, item.LocalPath);
        }

        /// <summary>
        /// The cancel button closes the notice; outside Install mode it also opens the folder for
        /// the item's Group.
        /// </summary>
        public void OnCancelAction(object sender, System.EventArgs e)
        {
            CloseWithResult(DialogResult.OK);
            if (mode != StartupMode.Install)
                DownloadMenuForm.OpenFolder(null, item.Group);
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            CloseWithResult(DialogResult.OK);
        }

        /// <summary>
        /// Only a finished-download popup, and only the left button, can drag the file. The drag
        /// carries item.Group as a file-drop entry.
        /// </summary>
        private void OnIconMouse(object sender, MouseEventArgs e)
        {
            if (mode != StartupMode.None)
                return;

            if ((e.Button & MouseButtons.Left) != MouseButtons.Left)
                return;

            Rectangle bounds = this.iconPictureBox.Bounds;
            if (bounds.Contains(e.X, e.Y))
                return;

            if (this.dragData == null)
                this.dragData = new DataObject(DataFormats.FileDrop, new string[] { item.Group });

            this.iconPictureBox.DoDragDrop(this.dragData, DragDropEffects.All);
        }
        #endregion

        #region init method
        /// <summary>
        /// The form is 322x139 with 1 px padding, so the docked panels fill 320 px and a 1 px band
        /// of the form's background shows around them as a border. The header is 22 px and the
        /// buttons 37 px, and the content panel fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SplashForm));
            // The .resx with the notice's four images is absent: they stay unset.
            this.headerPanel = new Panel();
            this.headerLabel = new Label();
            this.closePictureBox = new PictureBox();
            this.appIconPictureBox = new PictureBox();
            this.contentPanel = new Panel();
            this.detailTextBox = new TextBox();
            this.messageTextBox = new TextBox();
            this.titleTextBox = new TextBox();
            this.iconPictureBox = new PictureBox();
            this.bottomPanel = new Panel();
            this.openButton = new Button();
            this.confirmButton = new Button();
            this.cancelButton = new Button();
            this.headerPanel.SuspendLayout();
            ((ISupportInitialize)(this.closePictureBox)).BeginInit();
            ((ISupportInitialize)(this.appIconPictureBox)).BeginInit();
            this.contentPanel.SuspendLayout();
            ((ISupportInitialize)(this.iconPictureBox)).BeginInit();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerPanel
            // 
            this.headerPanel.Controls.Add(this.headerLabel);
            this.headerPanel.Controls.Add(this.closePictureBox);
            this.headerPanel.Controls.Add(this.appIconPictureBox);
            this.headerPanel.Dock = DockStyle.Top;
            this.headerPanel.Location = new Point(1, 1);
            this.headerPanel.Name = SettingsControl.DecryptString(4, 645184914, '-');
            this.headerPanel.Size = new Size(320, 22);
            this.headerPanel.TabIndex = 0;
            // 
            // headerLabel
            // 
            this.headerLabel.BackColor = ControlLocator.GetTransparentColor(16, '"');
            this.headerLabel.ForeColor = Color.FromArgb(163, 76, 1);
            this.headerLabel.Location = new Point(26, 1);
            this.headerLabel.Name = RegistryBackup.LookupString(2036989708, '\u0012', 5, typeof(ControlUtilities.NativeBlock44));
            this.headerLabel.Size = new Size(262, 22);
            this.headerLabel.TabIndex = 5;
            this.headerLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // closePictureBox
            // 
            this.closePictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.closePictureBox.Location = new Point(303, 5);
            this.closePictureBox.Name = ExceptionMessages.LookupString(13L, 315538985, 5);
            this.closePictureBox.Size = new Size(13, 13);
            this.closePictureBox.TabIndex = 4;
            this.closePictureBox.TabStop = false;
            this.closePictureBox.Click += new EventHandler(this.OnCloseClick);
            // 
            // appIconPictureBox
            // 
            this.appIconPictureBox.BackColor = ControlLocator.GetTransparentColor(132, '¶');
            this.appIconPictureBox.Location = new Point(3, 3);
            this.appIconPictureBox.Name = SettingsControl.DecryptString(5, 645185044, 'z');
            this.appIconPictureBox.Size = new Size(16, 16);
            this.appIconPictureBox.TabIndex = 0;
            this.appIconPictureBox.TabStop = false;
            // 
            // contentPanel
            // 
            this.contentPanel.BackColor = Color.FromArgb(254, 250, 229);
            this.contentPanel.Controls.Add(this.detailTextBox);
            this.contentPanel.Controls.Add(this.messageTextBox);
            this.contentPanel.Controls.Add(this.titleTextBox);
            this.contentPanel.Controls.Add(this.iconPictureBox);
            this.contentPanel.Dock = DockStyle.Fill;
            this.contentPanel.Location = new Point(1, 23);
            this.contentPanel.Name = StringLookup.LookupString(null, 4, 1524087748, null);
            this.contentPanel.Padding = new Padding(8);
            this.contentPanel.Size = new Size(320, 115);
            this.contentPanel.TabIndex = 1;
            // 
            // detailTextBox
            // 
            this.detailTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.detailTextBox.BackColor = MessageDialog.GetControlColor(758, 724);
            this.detailTextBox.BorderStyle = BorderStyle.None;
            this.detailTextBox.ForeColor = TextCutter.GetGrayTextColor('\u0017', '\'');
            this.detailTextBox.Location = new Point(11, 55);
            this.detailTextBox.Name = StringLookup.LookupString(null, 6, 1524086787, null);
            FileLineProcessor.ConfigureTextBox<TextBoxBase>(this.detailTextBox, true, 349, 310);
            this.detailTextBox.Size = new Size(298, 13);
            this.detailTextBox.TabIndex = 7;
            // 
            // messageTextBox
            // 
            this.messageTextBox.BorderStyle = BorderStyle.None;
            this.messageTextBox.Location = new Point(50, 31);
            this.messageTextBox.Name = ConfigPanel.DecodeString(366546599, 3L, 1);
            FileLineProcessor.ConfigureTextBox<TextBoxBase>(this.messageTextBox, true, 399, 484);
            this.messageTextBox.Size = new Size(259, 13);
            this.messageTextBox.TabIndex = 6;
            // 
            // titleTextBox
            // 
            this.titleTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.titleTextBox.BorderStyle = BorderStyle.None;
            this.titleTextBox.Font = new Font(ExceptionMessages.LookupString(1L, 315539010, 5), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.titleTextBox.Location = new Point(50, 11);
            this.titleTextBox.Multiline = true;
            this.titleTextBox.Name = RegistryBackup.LookupString(2036989681, 'v', 3, typeof(ControlUtilities.NativeBlock44));
            FileLineProcessor.ConfigureTextBox<TextBoxBase>(this.titleTextBox, true, 364, 263);
            this.titleTextBox.Size = new Size(259, 23);
            this.titleTextBox.TabIndex = 5;
            // 
            // iconPictureBox
            // 
            this.iconPictureBox.Cursor = FormActions.GetHandCursor('\u0300', '\u0336');
            this.iconPictureBox.Location = new Point(11, 11);
            this.iconPictureBox.Name = RegistryBackup.LookupString(2036989669, 'Ü', 1, typeof(IConfigHost));
            this.iconPictureBox.Size = new Size(32, 32);
            this.iconPictureBox.TabIndex = 4;
            this.iconPictureBox.TabStop = false;
            MessageDialog.AddMouseMoveHandler<Control, MouseEventHandler>(this.iconPictureBox, new MouseEventHandler(this.OnIconMouse), 380, 279);
            // 
            // bottomPanel
            // 
            this.bottomPanel.BackColor = EventBinding.EventBinder.GetControlOrTextColor('\u0304', 830);
            this.bottomPanel.Controls.Add(this.openButton);
            this.bottomPanel.Controls.Add(this.confirmButton);
            this.bottomPanel.Controls.Add(this.cancelButton);
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Location = new Point(1, 101);
            this.bottomPanel.Name = UrlFetchForm.DecodeString(5, 1848154006, 7);
            this.bottomPanel.Size = new Size(320, 37);
            this.bottomPanel.TabIndex = 2;
            // 
            // openButton
            // 
            this.openButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.openButton.FlatStyle = FlatStyle.System;
            this.openButton.Location = new Point(5, 7);
            this.openButton.Name = TimedWebClient.DecodeString(4, 183008194, 1);
            this.openButton.Size = new Size(100, 23);
            this.openButton.TabIndex = 2;
            this.openButton.Text = RegistryBackup.LookupString(2036989361, 'K', 6, typeof(MenuCheckHandler));
            // 
            // confirmButton
            // 
            this.confirmButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.confirmButton.FlatStyle = FlatStyle.System;
            this.confirmButton.Location = new Point(110, 7);
            this.confirmButton.Name = SettingsControl.DecryptString(0, 645185027, '×');
            this.confirmButton.Size = new Size(100, 23);
            this.confirmButton.TabIndex = 1;
            this.confirmButton.Text = TimedWebClient.DecodeString(17, 183007970, 0);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.FlatStyle = FlatStyle.System;
            this.cancelButton.Location = new Point(215, 7);
            this.cancelButton.Name = StringTable.DecodeString(typeof(Setting), 5, 606654020, 28);
            this.cancelButton.Size = new Size(100, 23);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = TimedWebClient.DecodeString(31, 183007935, 7);
            // 
            // SplashForm
            // 
            this.AutoScaleBaseSize = new Size(5, 13);
            this.BackColor = Color.FromArgb(220, 177, 12);
            this.ClientSize = new Size(322, 139);
            this.ControlBox = false;
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.headerPanel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(322, 118);
            this.Name = Shared.LookupString(1132627159, null, 8);
            this.Padding = new Padding(1);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.headerPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.closePictureBox)).EndInit();
            ((ISupportInitialize)(this.appIconPictureBox)).EndInit();
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            ((ISupportInitialize)(this.iconPictureBox)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region dispose patterns implementing

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Volatile because RunAnimation reads these on its own thread while GetInstance and
        /// CloseWithResult write them on other threads.
        /// </summary>
        internal static class SharedState
        {
            internal static volatile SplashForm Instance;
            internal static volatile DownloadItem CurrentItem;
        }

        /// <summary>
        /// Selects the constructor's setup: None for a finished download, Install for an install
        /// prompt, Update for dial-up, Repair for the countdown prompt, and Launch for a plain
        /// message.
        /// </summary>
        public enum StartupMode : byte
        {
            None = 0,
            Install = 1,
            Update = 2,
            Repair = 3,
            Launch = 4,
        }
    }
}
