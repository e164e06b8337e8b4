/*
 * Handles start-up and the background work of the main window. Main reads the first argument and
 * picks one of several paths. It can run an installer or uninstaller verb on the registry or a
 * file and exit, or it can collect a page to open, or set a start flag. Next it either takes the
 * single-instance slot or hands the page to the running copy through WM_COPYDATA. A second copy
 * with no page brings the running copy's window forward instead. When this copy must show itself,
 * RunForm builds the window, passes it the page and runs the message loop. The timer tick saves
 * segment positions and settings, refreshes the tray text, and exits once WndProc has flagged the
 * end of the Windows session.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Helpers {
    public sealed partial class MainForm : Form {
        // The program's registry keys: settings and registration per user, the downloads under the
        // machine key (the user's key stands in where the machine hive cannot be written).
        static MainForm() {
            // CreateSubKey opens the key if it already exists and creates it otherwise, so this
            // works on the first start and on every later one.
            RunKeyUser = Registry.CurrentUser.CreateSubKey(@"Software\" + AppFolderName);
            try {
                // Writing under HKEY_LOCAL_MACHINE can throw without enough rights.
                RunKeyMachine = Registry.LocalMachine.CreateSubKey(@"Software\" + AppFolderName);
            }
            catch (Exception) {
                // If that happens, both fields point at the one user key, so writes aimed at
                // RunKeyMachine, such as those in SaveSettings, still have a target.
                RunKeyMachine = RunKeyUser;
            }
        }

        // Installer verb: the machine key's default value records the given path.
        internal static void WriteMachineRegistry(string value) {
            // An empty value name sets the key's default value.
            RunKeyMachine.SetValue(string.Empty, value);
        }

        // Installer verb: the user key's default value records the given path.
        internal static void WriteUserSetting(string value) {
            RunKeyUser.SetValue(string.Empty, value);
        }

        // Uninstaller verb: the named subkey of the user key is emptied.
        internal static void ResetRegistryKey(string name) {
            // Passing false means a missing subkey is not an error. Recreating the key leaves an
            // empty key of the same name, and Close releases the handle that CreateSubKey
            // returned.
            RunKeyUser.DeleteSubKeyTree(name, false);
            RunKeyUser.CreateSubKey(name).Close();
        }

        internal static void DeleteFileQuietly(string path) {
            // Any failure to delete is swallowed, so this verb never ends the program with an
            // error.
            try {
                System.IO.File.Delete(path);
            }
            catch (Exception) {
            }
        }

        // Exit code 0 when the user key holds the named value with the given text, else 1.
        internal static void CheckRegistryValue(string name, string expected) {
            // GetValue gives null for a missing value, and the as-cast gives null for a value that
            // is not a string, so both cases give exit code 1. String == compares ordinally.
            Environment.ExitCode = expected == RunKeyUser.GetValue(name) as string ? 0 : 1;
        }

        // The page a second copy handed over (WM_COPYDATA), taken once.
        internal string TakeMessageData() {
            string page = settings.MessageData;
            // Clearing the field makes a second call return null, so each handed-over page is
            // processed once.
            settings.MessageData = null;
            return page;
        }

        internal void RunStartupSequence() {
            // The tray text is shown at once instead of after the first 5 s tick.
            RefreshTitle();
        }

        // Every tick the running downloads' segment positions are saved, so a crash loses little.
        private void ProcessItems(ArrayList items) {
            // ToArray iterates over a snapshot, so items added or removed while segments are
            // written cannot break the loop.
            foreach (DownloadItem item in items.ToArray()) {
                item.WriteSegments();
            }
        }

        // Windows ends the session (WM_QUERYENDSESSION set isBusy): the program saves and exits.
        private void HandleIdle(object sender, EventArgs e) {
            if (!isBusy) {
                return;
            }
            // Resetting the flag before the exit call stops a later tick from starting the exit a
            // second time.
            isBusy = false;
            menuActions.ExitApplication();
        }

        protected override void WndProc(ref Message m) {
            int msg = DownloadMenuForm.GetWindowMessage(ref m, 134, 'Ì');
            switch (msg) {
                // 0x11 is WM_QUERYENDSESSION. Only the flag is set here; the actual save and exit
                // happen on the next timer tick through HandleIdle.
                case 0x11: { isBusy = true; break; }
                case 0x4A: {
                        // 0x4A is WM_COPYDATA, carrying the text that SendWindowMessage sent from
                        // a second copy. Invoke runs the processing synchronously on the UI
                        // thread, so it finishes while the sender is still blocked in SendMessage
                        // and its buffer is still valid.
                        this.settings.MessageData = StringHelper.ReadCopyData(ref m, 535, 573);
                        Invoke(new InvokeCallback(DownloadFlags.Process), new object[] { this });
                        break;
                    }
            }
            // The message still goes on to the default handling after the cases above.
            base.WndProc(ref m);
        }

        public static void SendWindowMessage(MainForm.TargetKind kind, IntPtr window, string text) {
            IntPtr buffer = IntPtr.Zero;
            DateLookup.CopyDataStruct data = new DateLookup.CopyDataStruct();
            // With no handle given, the running copy's window is looked up by its title.
            if (CategoryView.AreHandlesEqual(window, IntPtr.Zero, 807, '̼')) {
                window = DateLookup.FindWindow(null, SocketWebResponse.DecodeString(4, 6, 5, 1544756073));
            }
            // If no window is found, nothing is allocated or sent.
            if (!Scheduler.AreDifferent(window, IntPtr.Zero, '\u03A2', 'ν')) {
                return;
            }
            // The text is copied to unmanaged memory so the other process can read it through the
            // COPYDATA structure.
            buffer = HGlobalHelper.AllocString<string>(text, 91, 89);
            data.DataId = 0;
            data.DataLength = ChangeEventArgs.GetStringLength<string>(text, 418, 492);
            data.DataPointer = buffer;
            DateLookup.SendMessage(window, (uint)kind, 0u, ref data);
            // SendMessage blocks until the receiver's WndProc returns, so the buffer is freed only
            // after the other copy has read it.
            Marshal.FreeHGlobal(buffer);
        }

        [STAThread]
        public static void Main(string[] args) {
            Record.Initialize();
            object page = null;
            bool start = false;
            if (args.Length > 0) {
                // For the page verb, args[1] and every later argument are joined with a separator
                // string, rebuilding a page the shell split into pieces. For example, arguments
                // verb, a, b give a, then the separator, then b.
                if (WrappedException.StringEquals<String, String>(args[0], StringDecoder.LookupString(242927101, 3, typeof(PageLoader), 7L), 757, 733)) {
                    page = args[1];
                    for (int i = 2; i < args.Length; i++) {
                        page = MenuPresenter.ConcatThree<String, String, String>((String)page, StringDecoder.LookupString(242928799, 1, typeof(StartupOptionsPanel), 3L), args[i], '˷', 657);
                    }
                }
                else if (WrappedException.StringEquals<String, String>(args[0], SymmetricEncryptor.GetCachedString(7, 0L, 231395190, 5), 772, 812)) {
                    // This flag is passed to the form's constructor and to RunForm.
                    start = true;
                }
                else if (SettingsControl.HasPrefix<string, string>(args[0], ImageResources.DecryptString(8, 875231513, 'î'), 841, 807)
                      || SettingsControl.HasPrefix<string, string>(args[0], SocketWebResponse.DecodeString(14, 31, 5, 1544754290), 271, 353)) {
                    // The argument after the verb is rebuilt the same way as a page. Whether or
                    // not one of the four verbs below matches, the program returns without showing
                    // a window.
                    string value = args[1];
                    for (int i = 2; i < args.Length; i++) {
                        value = MenuPresenter.ConcatThree<String, String, String>(value, StringDecoder.LookupString(242928795, 5, typeof(LinkReader.LinkEnumerator), 6L), args[i], 'Ì', 170);
                    }
                    if (WrappedException.StringEquals<String, String>(args[0], MenuPresenter.ResolveString(3, typeof(ControlHolder.Entry), 571030399, null), 142, 166)) {
                        WriteMachineRegistry(value);
                    }
                    else if (WrappedException.StringEquals<String, String>(args[0], ChangeTracker.DecodeString(2104077120, 2, null, 't'), 486, 462)) {
                        WriteUserSetting(value);
                    }
                    else if (WrappedException.StringEquals<String, String>(args[0], MenuPresenter.ResolveString(3, typeof(RasApi.RasEntryName), 571030277, null), 570, 530)) {
                        ResetRegistryKey(value);
                    }
                    else if (WrappedException.StringEquals<String, String>(args[0], ChangeTracker.DecodeString(2104077132, 4, null, '&'), 366, 326)) {
                        DeleteFileQuietly(value);
                    }
                    return;
                }
                else if (WrappedException.StringEquals<String, String>(args[0], MenuPresenter.ResolveString(0, typeof(ChangeTracker), 571030280, null), 38, 14)) {
                    // Needs at least three arguments; the result is reported only through the exit
                    // code.
                    CheckRegistryValue(args[1], args[2]);
                    return;
                }
                else if (WrappedException.StringEquals<String, String>(args[0], FileDownloader.AbortTransferException.ReadLookupString(1382832119, null, 5), 170, 130)) {
                    ListClearer.Clear(args[1]);
                    return;
                }
            }
            // If this copy holds the single-instance slot and has a non-empty page, it handles the
            // page without building a window and then exits.
            if (SingleInstanceLauncher.TryAcquire()) {
                if (!string.IsNullOrEmpty(page as string)) {
                    DownloadFlags.Process(null, page as string);
                    return;
                }
            }
            else {
                // A second copy forwards its page to the running one. It passes a zero handle so
                // SendWindowMessage finds the window by title.
                if (page is string) {
                    SendWindowMessage(MainForm.TargetKind.Default, IntPtr.Zero, (string)page);
                    return;
                }
                // Without a page, the running copy's window is shown (5 is SW_SHOW) and raised. If
                // no such window is found, this copy goes on to build its own form.
                IntPtr window = DateLookup.FindWindow(null, SocketWebResponse.DecodeString(10, 18, 0, 1544756076));
                if (window != IntPtr.Zero) {
                    DateLookup.ShowWindow((int)window, 5);
                    DateLookup.SetForegroundWindow(window);
                    DateLookup.BringWindowToTop(window);
                    return;
                }
            }
            MainForm form = CreateForm(start);
            // The cast holds because page is only ever null or a string.
            RunForm(form, start, (string)page);
        }

        internal static MainForm CreateForm(bool start) {
            MainForm form = new MainForm(start);
            return form;
        }

        internal static void RunForm(MainForm form, bool start, string page) {
            // The handler is installed before the form is shown, so exceptions on the UI thread
            // during start-up reach the error dialog.
            SettingsException.AddThreadExceptionHandler<ThreadExceptionEventHandler>(new ThreadExceptionEventHandler(ErrorDialog.OnThreadException), 199, 'ì');
            MainForm4.ShowControl<Control>(form, '|', '\t');
            ListClearer.Prepare<Form>(form, 'ç', '÷');
            MainForm4.ShowControl<Control>(form, 'Ś', 'Ĭ');
            TreePickerForm.TryFocusControl<Control>(form.GetImageStore(), 'σ', 1006);
            // The page, which may be null, is processed only once the form exists.
            DownloadFlags.Process(form, page);
            form.RunStartupSequence();
            GC.Collect();
            try {
                // The message loop runs inside this call. Any exception that escapes it is shown
                // in the dialog, and then Main returns.
                SingleInstanceLauncher.RunSingleInstance(form);
            }
            catch (Exception ex) {
                ErrorDialog.ShowErrorDialog(ex.Message, ex.StackTrace);
            }
        }

        private void RefreshTitle() {
            double speed = 0;
            // Only items with a connection add to the total speed. For example, two connected
            // items at 10 and 30 plus one item without a connection give 40.
            foreach (DownloadItem item in settings.Downloads.Pending) {
                if (item.Connection != null) { speed = speed + item.Connection.Speed; }
            }

            object[] parts = new object[] {
                SymmetricEncryptor.GetCachedString(7, 2L, 231394445, 2),
                ControlHelpers.GetListCount<ArrayList>(settings.Downloads.Pending, 227, 149),
                FileDownloader.AbortTransferException.ReadLookupString(1382832105, null, 1),
                (speed == 0) ? ChangeTracker.DecodeString(2104074320, 4, null, '\u0015') :
                               ExportDialog.JoinText<object, object, object>(ChangeTracker.DecodeString(2104077174, 0, null, 'Ì'), speed, ResourceHost.DecodeString(null, 1600165868, 'Ë', 3), '̢', 798),
                ResourceHost.DecodeString(null, 1600165846, '2', 1),
                settings.Downloads.CountInState(DownloadItem.DownloadState.Paused),
                FileDownloader.AbortTransferException.ReadLookupString(1382832109, null, 5)
            };

            string title = ItemBrowserControl.ConcatToString(parts, 'Ù', 249);
            // NotifyIcon.Text must be shorter than 64 characters, so a longer title is cut to its
            // first 63. For example, a 70-character title keeps 63.
            this.trayIcon.Text = title.Length < 64 ? title : title.Substring(0, 63);
        }

        private void OnTimerTick(object sender, EventArgs e) {
            // Segment positions are saved before the pending items are processed.
            ProcessItems(settings.Downloads.Pending); DownloadFlags.Process(this);

            // This block runs only while downloadCount is below 1. Afterwards the count is raised
            // by the time part plus 11.
            if (this.downloadCount < 1) {
                DateTime now = DateLookup.GetNow(142, 'è');
                if (Record.ReadTimePart(ref now, '̻', 'Ͳ') % 5 == 0) { DateLookup.Notifier.Set(true); }
                DateTime current = DateLookup.GetNow(529, 'ɷ');
                this.downloadCount += Record.ReadTimePart(ref current, 'Γ', 'Ϛ') + 11;
            }
            // In any state other than Stopped or Active, the session file is written and Counter
            // goes back to 1.
            if (currentState != MainForm.ItemKind.Stopped && currentState != MainForm.ItemKind.Active) {
                this.SaveSessionFile();
                this.settingsStore.Options.Counter = 1;
            }
            // Settings are saved on every tick, whatever the state.
            this.settingsStore.Save();
            ClearRegistryValues();
            // In the Active state, a Counter above 10 is reset to 1 and saved a second time.
            if (currentState == MainForm.ItemKind.Active && this.settingsStore.Options.Counter > 10) {
                this.settingsStore.Options.Counter = 1;
                this.settingsStore.Save();
            }
            RefreshTitle();
            // This comes last, so an ending session exits only after this tick's saves.
            HandleIdle(null, null);
        }

        public static void SaveSettings(DownloadItem item) {
            // Locking the segment list keeps other threads that lock it from changing it during
            // the write. Any registry failure is swallowed, so a failed save never reaches the
            // caller.
            lock (item.Items) try {
                // Segments are written under the item's own subkey, one value per segment, named
                // by Mode and holding Downloaded.
                object key = Md5Hasher.OpenSubKey<string, RegistryKey>(RunKeyMachine, item.KeyName, true, 907, 963);
                // Each step goes one level deeper, starting from the item's subkey under
                // RunKeyMachine. That key is the user key when the machine hive could not be
                // opened.
                key = Md5Hasher.OpenSubKey<string, RegistryKey>((RegistryKey)key, ProfileEditorForm.Decode(1869460900, 3L, 2, null), true, 76, 4);
                key = SiteInputForm.CreateSubKey<RegistryKey, string>(key as RegistryKey, SettingsStore.DecodeString(2119982221, null, 8, 0), 'ƫ', 481);
                for (int i = 0; i < item.Items.Count; i++) {
                    FileSegment segment = (FileSegment)ProfileEditorForm.EditorOptions.GetListItem<ArrayList>(item.Items, i, 900, 942);
                    // Each segment is written by index in list order, so the values match the list
                    // as it was while locked.
                    MainForm3.SetRegistryValue<RegistryKey, object, string>((RegistryKey)key, segment.Mode.ToString(), segment.Downloaded.ToString(), 130, 235);
                }
                ((RegistryKey)key).Close();
            }
            catch (Exception) {
            }
        }
    }
}
