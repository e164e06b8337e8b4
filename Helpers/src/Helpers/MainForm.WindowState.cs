/*
 * Restores the main form's saved position, size, menu state, window state, cookies and download
 * list, and attaches click handlers to menus. Two stores feed it. configStore supplies location,
 * size, menu level and window state, and settingsStore supplies the tray and minimize flags,
 * cookie records and auto-start. CreateTrayIcon and LoadSettings create these stores, so they have
 * to run before ApplyWindowLayout, ApplyWindowState and RestoreCookies read them.
 * LoadStartupEntries reads names from RunKeyMachine, loads each one as a DownloadItem and files it
 * in settings.Downloads under its state.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace Helpers
{
    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// Walks the submenu tree depth-first; separator items ("-") get no handler, and their
        /// children are not visited either.
        /// </summary>
        public static void AttachClickHandlers(MenuItem item, EventHandler handler)
        {
            if (item.MenuItems == null) return;

            foreach (MenuItem child in item.MenuItems)
            {
                if (child.Text == "-")
                {
                    continue;
                }

                child.Click += handler;

                AttachClickHandlers(child, handler);
            }
        }


        /// <summary>
        /// Unlike AttachClickHandlers, only this one level is wired; the children of these items
        /// get no handler.
        /// </summary>
        public static void AttachClickHandlersToItems(Menu.MenuItemCollection items, EventHandler handler)
        {
            if (items == null) return;

            foreach (MenuItem child in items)
            {
                if (child.Text == "-")
                {
                    continue;
                }

                child.Click += handler;
            }
        }


        private void CreateTrayIcon()
        {
            if (this.configStore == null)
            {
                this.configStore = new WindowSettings();
            }
            // When RunKeyUser is null the store is still created but keeps whatever it holds
            // without LoadSettings.
            if (RunKeyUser == null) return;
            this.configStore.LoadSettings();
        }


        private void ApplyWindowLayout()
        {
            Location = this.configStore.Location;

            Rectangle screen = Screen.GetWorkingArea(this);

            // Moves the form to the origin only when the saved bounds lie wholly outside the
            // working area. For example, with a right edge of 1920 and a saved X of 2000 the form
            // goes to (0,0), while a window that only overlaps an edge stays put.
            if (Location.X > screen.Right || Location.Y > screen.Bottom
                || Location.X + Width < screen.Left || Location.Y + Height < screen.Top)
            {
                Location = new Point(0, 0);
            }

            this.menuPresenter.SyncCheckedState(false);
            this.menuPresenter.UpdateVisibility(false);
            this.menuPresenter.ResetMenuItems(GetMenuItem(this.configStore.Level));

            if (this.configStore.ShowStatusBar)
            {
                this.menuPresenter.ToggleForm(false);
            }

            ClientSize = this.configStore.WindowSize;
        }


        private void LoadSettings()
        {
            this.settingsStore = ResourceHost.Create();
        }

        /// <summary>
        /// The first matching case wins: IsReady maximizes; otherwise startMinimized hides the form
        /// to the tray; otherwise the stored StartMinimized flag minimizes it, hidden if the tray
        /// icon shows and in the taskbar if not; otherwise the saved configStore state is used.
        /// </summary>
        private void ApplyWindowState(bool startMinimized)
        {
            RestoreCookies();

            this.trayIcon.Visible = this.settingsStore.Cache.ShowTrayIcon;

            if (IsReady())
            {
                WindowState = FormWindowState.Maximized;
                ShowInTaskbar = true;
            }
            else if (startMinimized)
            {
                ShowInTaskbar = false;
                // The tray icon is shown whatever the saved ShowTrayIcon flag says, because the
                // form is also taken off the taskbar here.
                this.trayIcon.Visible = true;
                WindowState = FormWindowState.Minimized;
            }
            else if (this.settingsStore.Cache.StartMinimized)
            {
                if (this.trayIcon.Visible)
                {
                    Visible = false;
                }
                else
                {
                    ShowInTaskbar = true;
                }
                WindowState = FormWindowState.Minimized;
            }
            else
            {
                WindowState = this.configStore.WindowState;
                ShowInTaskbar = true;
            }

            // The queue starts only after the window state is settled, and only when AutoStart is
            // set.
            if (this.settingsStore.Reader.AutoStart)
            {
                this.queueManager.Start();
            }
        }


        /// <summary>
        /// Rebuilds CookieJar from the records read through settingsStore.Encoder; if that read
        /// failed, the jar is left untouched.
        /// </summary>
        public void RestoreCookies()
        {
            EntryScanner scanner = this.settingsStore.Encoder;

            if (scanner.ReadSucceeded == false) return;

            if (scanner.HasUserValue)
            {
                // A CookieContainer has no Clear; the jar is replaced by an empty one.
                CookieJar = new CookieContainer();
            }

            // If HasUserValue was false, the records are added to the existing jar rather than to
            // a fresh one.
            if (scanner.HasMachineValue == false || scanner.Records == null || scanner.Records.Length <= 0) return;

            foreach (EntryScanner.RegistryRecord record in scanner.Records)
            {
                // A record that the Cookie constructor or CookieJar.Add rejects is skipped
                // silently, so one bad record does not stop the rest.
                try
                {
                    CookieJar.Add(new Cookie(record.Name, record.Value, record.Data, record.Path));
                }
                catch (Exception) { }
            }
        }


        private void InitializeMenuBuilder()
        {
            this.StoreSettings = ProgramList.Open(this);
        }


        /// <summary>
        /// Loads downloads in three passes: an optional space-separated list of names to mark
        /// verified, a space-separated list of names, then every subkey name. The seen table stops
        /// a name from loading twice across the passes.
        /// </summary>
        private void LoadStartupEntries()
        {
            if (settings.Downloads == null)
            {
                settings.Downloads = new ChangeTracker();
            }

            if (RunKeyMachine == null) return;

            string value = RunKeyMachine.GetValue(FileDownloader.AbortTransferException.ReadLookupString(1382831807, null, 7)) as string;
            Hashtable included = null;

            if (value != null && value != ChangeTracker.DecodeString(2104074321, 5, null, 'ö'))
            {
                string[] parts = value.Split(' ');
                included = new Hashtable(parts.Length);

                foreach (string part in parts)
                {
                    // The Hashtable serves as a set with null values, so repeated names in the
                    // list are dropped.
                    if (included.ContainsKey(part)) continue;

                    included.Add(part, null);
                }
            }

            Hashtable seen = new Hashtable();
            string[] names = null;

            value = RunKeyMachine.GetValue(MenuPresenter.ResolveString(4, typeof(FlatGroupBox), 571030056, null)) as string;

            if (value != null && value != ChangeTracker.DecodeString(2104074320, 4, null, '¦'))
            {
                names = value.Split(' ');
                FilterKeyNames(ref names, included, seen);
            }

            names = RunKeyMachine.GetSubKeyNames();
            FilterKeyNames(ref names, included, seen);
        }

        /// <summary>
        /// A name whose Load returns null is not recorded as seen, so a later pass tries to load it
        /// again.
        /// </summary>
        private void FilterKeyNames(ref string[] names, Hashtable included, Hashtable seen)
        {
            if (names != null && names.Length > 0)
            {

                foreach (string name in names)
                {
                    if (seen.ContainsKey(name))
                    {
                        continue;
                    }

                    DownloadItem item = DownloadItem.Load(name);

                    if (item == null) continue;

                    if (included != null && included.ContainsKey(name))
                    {
                        item.IsVerified = true;
                    }

                    // Items saved as queued, paused or running are recorded as Failed instead of
                    // being resumed.
                    if (item.State == DownloadItem.DownloadState.Queued
                        || item.State == DownloadItem.DownloadState.Paused
                        || item.State == DownloadItem.DownloadState.Running)
                    {
                        item.State = DownloadItem.DownloadState.Failed;
                    }

                    settings.Downloads.AddToState(item.State, item);

                    if (seen.ContainsKey(name) == false)
                    {
                        seen.Add(name, null);
                    }
                }
            }
        }


        /// <summary>
        /// Always returns 1 and creates the jar only when it is missing.
        /// </summary>
        private byte EnsureCookieContainer()
        {
            if (CookieJar == null) CookieJar = new CookieContainer();

            return 1;
        }

        /// <summary>
        /// Maps the two kinds to their stored texts; any other kind throws, with its name appended
        /// to the message.
        /// </summary>
        internal static string GetErrorText(MainForm.ItemKind kind)
        {
            if (kind == MainForm.ItemKind.Global)
                return ImageResources.DecryptString(1, 875231635, '\u0011');

            if (kind == MainForm.ItemKind.PerDownload)
                return ImageResources.DecryptString(1, 875231616, 'G');

            throw new Exception("Unknow Speed Limiter Kind" + kind.ToString());
        }
    }
}
