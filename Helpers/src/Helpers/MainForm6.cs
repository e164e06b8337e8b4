/*
 * Shows a dialog that lists links to download. Each link becomes a row with name, type, size, URL,
 * save path and page text, and also feeds a host list and a type list whose checkboxes tick the
 * matching rows. Open builds the form and fills the rows through PopulateList and AddListItem. It
 * then shows the window and starts a background thread that probes each untagged URL and writes
 * the resolved name and size back on the UI thread. Three hashtables shared by these methods keep
 * row names, hosts and type names unique. The save path column is recomputed by ResolveValue
 * whenever a name or the folder choice changes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Helpers
{
    public partial class MainForm6 : Form
    {
        /// <summary>
        /// Passed to SaveItems by the three mode handlers, one value per handler.
        /// </summary>
        public enum EditMode
        {
            Primary,
            Secondary,
            Tertiary
        }

        /// <summary>
        /// RunWorker adds the stored cookies to the first link's site only when the dialog was
        /// opened with First.
        /// </summary>
        public enum ConnectionMode
        {
            First,
            Second
        }

        /// <summary>Controls and data of the dialog; FileList is the link list, HostList the host filter.</summary>
        private class DialogState
        {
            /// <summary>
            /// Owner main form; ResolveValue and AddListItem use it to compose paths and alternate
            /// names, and SaveRegistryValues uses its settings store.
            /// </summary>
            public MainForm Settings;
            /// <summary>
            /// Cookie text given to Open; when null, RunWorker adds no cookies.
            /// </summary>
            public string Cookies;
            /// <summary>
            /// Probe thread created by StartWorker; AbortWorkerThread stops it when the dialog is
            /// cancelled.
            /// </summary>
            public Thread WorkerThread;
            public ListView filterListView;
            public ColumnHeader nameHeader;
            public ColumnHeader defaultSizeHeader;
            public ColumnHeader defaultConnectionsHeader;
            public ColumnHeader extensionsHeader;
            public Button collectUrlButton;
            public CheckBox useCookiesCheckBox;
            public GroupBox fileTypeGroup;
            public ListView existingListView;
            public GroupBox proxyGroup;
            /// <summary>
            /// Folder typed or browsed for saving; ResolveValue joins it with the file name when
            /// the radio is set and the box is not empty.
            /// </summary>
            public TextBox otherProxyTextBox;
            /// <summary>
            /// Holds cookie text: filled by Open and by OnPromptForText.
            /// </summary>
            public TextBox userAgentTextBox;
            public Label userAgentLabel;
            public Label browserIpLabel;
            public TextBox networkAddressTextBox;
            public Label networkAddressLabel;
            public CheckBox showBrowserInfoCheckBox;
            public Button updateButton;
            public Button importButton;
            public CheckBox wildcardCheckBox;

            public ListView FileList
            {
                get { return filterListView; }
            }

            public ListView HostList
            {
                get { return existingListView; }
            }
        }

        private System.ComponentModel.IContainer components;
        private DialogState state = new DialogState();
        /// <summary>
        /// Mode given to the constructor and read once by RunWorker.
        /// </summary>
        private ConnectionMode listSettings;
        /// <summary>
        /// Request context passed by reference to every DownloadFile call, so all probes share one
        /// context.
        /// </summary>
        private HttpHelper.RequestContext dataStore;
        /// <summary>
        /// File names already given to rows; only the keys matter (values are null) and AddListItem
        /// renames a row until its name is absent here.
        /// </summary>
        private Hashtable lookupTable = new Hashtable();
        /// <summary>
        /// Hosts already shown in the host list, so each host root is added once.
        /// </summary>
        private Hashtable cacheTable = new Hashtable();
        /// <summary>
        /// Type names already shown in the type list, so each type is added once.
        /// </summary>
        private Hashtable indexTable = new Hashtable();
        private Label infoLabel;
        private ColumnHeader nameColumn;
        private ColumnHeader valueColumn;
        private Button upButton;
        private Button browseButton2;
        private ListView entryList;
        private Label countLabel2;
        private Label countLabel;
        private Button browseButton;
        private RadioButton radioFirst;
        private RadioButton passwordRadio;
        private GroupBox optionsGroup;
        private Button closeButton;
        private TextBox firstTextBox;
        private TextBox detailTextBox;
        private Label statusLabel;
        private Button applyButton;
        private Button cancelButton;
        private CheckBox rememberCheckBox;

        /// <summary>
        /// Private: dialogs are built through Open, which also fills and shows them.
        /// </summary>
        private MainForm6(ConnectionMode mode, MainForm owner)
        {
            InitializeComponent();
            listSettings = mode;
            state.Settings = owner;
            // Every row's icon is appended to this list; a row's ImageIndex is its image's
            // position.
            state.FileList.SmallImageList = new ImageList();
            // A name typed into a row also renames the file the row saves to.
            state.FileList.AfterLabelEdit += delegate (object sender, LabelEditEventArgs e)
            {
                // Label is null when the edit was cancelled or left the text unchanged, so nothing
                // is recomputed.
                if (e.Label != null)
                {
                    ListViewItem row = state.FileList.Items[e.Item];
                    string fileName = e.Label;
                    // Only the save path is taken; the row's displayed name becomes e.Label even
                    // if ResolveValue adjusts fileName.
                    row.SubItems[4].Text = ResolveValue(row.SubItems[3].Text, ref fileName);
                }
            };
        }

        /// <summary>
        /// Shows the dialog for the given links (a list of FileEntry); the probe thread fills in
        /// names and sizes while it is open.
        /// </summary>
        public static void Open(ConnectionMode mode, string cookies, string referrer, string caption, ArrayList entries, MainForm owner)
        {
            MainForm6 form = new MainForm6(mode, owner);
            form.state.Cookies = cookies;
            // The same cookie text is shown in the cookie box so it can be edited.
            if (cookies != null)
            {
                form.state.userAgentTextBox.Text = cookies;
            }
            if (referrer != null)
            {
                form.firstTextBox.Text = referrer;
            }
            if (caption != null)
            {
                form.infoLabel.Text = caption;
            }
            // Rows, hosts and types exist before the window appears; an entry whose Tag has an
            // unknown prefix makes ParseEntry throw out of this call.
            form.PopulateList(entries);
            // Shown first: the probe thread reaches the list through the window's handle.
            form.Show();
            // Started after Show so the list has a handle for the thread's Invoke calls.
            form.StartWorker();
        }

        public static string FormatValue(string name)
        {
            // Replaces characters not allowed in a path with '-'.
            return PathHelper.ReplaceInvalidChars(name, '-');
        }

        /// <summary>Decodes a comma-separated list of byte values into text.</summary>
        private static string ParseByteList(string text)
        {
            // Empty pieces are dropped, so "72,,105" gives two bytes; byte.Parse throws on any
            // piece that is not a number from 0 to 255.
            string[] parts = text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] bytes = new byte[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                bytes[i] = byte.Parse(parts[i].Trim());
            }
            // Bytes are read with the default ANSI code page, so "72,105" becomes "Hi".
            return Encoding.Default.GetString(bytes);
        }

        /// <summary>
        /// Always called with no file name, so AddListItem derives the name from the URL.
        /// </summary>
        private void RefreshEntry(int index, FileEntry entry, bool update)
        {
            AddListItem(index, entry, update, null);
        }

        /// <summary>
        /// The save path for a link: the chosen folder when the second radio is set, otherwise the
        /// path the program composes for the file (its category folder).
        /// </summary>
        private string ResolveValue(string url, ref string fileName)
        {
            // With the radio set and a folder typed, the path is folder plus name, e.g. "C:\Dl"
            // and "a.zip" give "C:\Dl\a.zip", and fileName is left as it was.
            if (radioFirst.Checked && state.otherProxyTextBox.Text.Length != 0)
            {
                return System.IO.Path.Combine(state.otherProxyTextBox.Text, fileName);
            }
            // Otherwise a throwaway DownloadItem carries the URL and name through ComposeFilePath;
            // Owner comes back as the adjusted name and Group as the path.
            DownloadItem probe = new DownloadItem();
            probe.Name = url;
            probe.Owner = fileName;
            FileDownloader.ComposeFilePath(probe, state.Settings);
            fileName = probe.Owner;
            return probe.Group;
        }

        /// <summary>Stops the probe thread.</summary>
        private void AbortWorkerThread()
        {
            // Only a live thread is aborted; a finished or never-started thread is left alone.
            if (state.WorkerThread != null && state.WorkerThread.IsAlive)
            {
                state.WorkerThread.Abort();
            }
        }

        /// <summary>Writes every download, the new ones included, to the registry.</summary>
        private void SaveRegistryValues()
        {
            // A null list means there is nothing to write.
            ArrayList items = state.Settings.GetSettingsStore().GetAllItems();
            if (items == null)
            {
                return;
            }
            foreach (DownloadItem item in items)
            {
                item.SaveFields();
            }
        }

        private void SetAllChecked(bool value)
        {
            foreach (ListViewItem item in state.FileList.Items)
            {
                item.Checked = value;
            }
        }

        private void SelectAllItems(object sender, EventArgs e)
        {
            SetAllChecked(true);
        }

        private void DeselectAllItems(object sender, EventArgs e)
        {
            SetAllChecked(false);
        }

        /// <summary>
        /// Label editing is switched on only here, and only the first selected row is edited; the
        /// commit runs through the AfterLabelEdit handler set in the constructor.
        /// </summary>
        private void EditSelectedItem(object sender, EventArgs e)
        {
            if (state.FileList.SelectedItems.Count != 0)
            {
                state.FileList.LabelEdit = true;
                state.FileList.SelectedItems[0].BeginEdit();
            }
        }

        /// <summary>
        /// Selecting a row starts editing its name at once.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            EditSelectedItem(sender, e);
        }

        private void OnColumnClick(object sender, ColumnClickEventArgs e)
        {
        }

        /// <summary>Ticking a host ticks its links; unticking clears them.</summary>
        private void OnItemCheckStateChanged(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the box changes, so NewValue is the state being set; rows
            // match when their URL's host root equals the host text.
            string host = state.HostList.Items[e.Index].Text;
            foreach (ListViewItem item in state.FileList.Items)
            {
                if (PathHelper.GetHostRoot(item.SubItems[3].Text) == host)
                {
                    item.Checked = e.NewValue == CheckState.Checked;
                }
            }
        }

        /// <summary>Ticking a file type ticks its links; unticking clears them.</summary>
        private void OnListItemCheckStateChanged(object sender, ItemCheckEventArgs e)
        {
            // Rows match on the type column, which AddListItem fills from ShellFileHelper for the
            // row's name.
            string typeName = entryList.Items[e.Index].Text;
            foreach (ListViewItem item in state.FileList.Items)
            {
                if (item.SubItems[1].Text == typeName)
                {
                    item.Checked = e.NewValue == CheckState.Checked;
                }
            }
        }

        private void OnFirstAction(object sender, EventArgs e)
        {
            // The cookie box and the close button are usable only while the cookie box is ticked.
            state.userAgentTextBox.Enabled = state.useCookiesCheckBox.Checked;
            closeButton.Enabled = state.useCookiesCheckBox.Checked;
        }

        private void OnSecondAction(object sender, EventArgs e)
        {
        }

        /// <summary>The login boxes are usable only while the login box is ticked.</summary>
        private void OnOptionToggled(object sender, EventArgs e)
        {
            detailTextBox.Enabled = state.showBrowserInfoCheckBox.Checked;
            state.networkAddressTextBox.Enabled = state.showBrowserInfoCheckBox.Checked;
        }

        /// <summary>Hides the fifth column while the box is ticked (its text is then not used).</summary>
        private void OnToggleColumnWidth(object sender, EventArgs e)
        {
            // Width 0 hides the column; 203 shows it again.
            valueColumn.Width = state.wildcardCheckBox.Checked ? 0 : 203;
        }

        /// <summary>Fills the cookie box from the program's cookie jar for the first link.</summary>
        private void OnPromptForText(object sender, EventArgs e)
        {
            if (state.FileList.Items.Count != 0)
            {
                // Cookies are looked up for the first row's URL only, so links on other sites get
                // the same cookie text.
                state.userAgentTextBox.Text = UrlCookieForm.LoadCookies(state.FileList.Items[0].SubItems[3].Text, MainForm.CookieJar, true, this);
            }
        }

        private void OnBrowseClicked(object sender, EventArgs e)
        {
            // The dialog starts at the current folder; it is disposed whether or not a folder was
            // picked.
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = state.otherProxyTextBox.Text;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                state.otherProxyTextBox.Text = dialog.SelectedPath;
                // Setting the radio makes ResolveValue use the new folder for the recomputed
                // paths.
                radioFirst.Checked = true;
                UpdateItemTexts(sender, e);
            }
            dialog.Dispose();
        }

        /// <summary>Recomputes the save path column after the folder choice changed.</summary>
        private void UpdateItemTexts(object sender, EventArgs e)
        {
            foreach (ListViewItem item in state.FileList.Items)
            {
                // The row name goes in, but only the recomputed path is written back; any name
                // change from ResolveValue is dropped.
                string fileName = item.Text;
                item.SubItems[4].Text = ResolveValue(item.SubItems[3].Text, ref fileName);
            }
        }

        private void OnCloseRequested(object sender, EventArgs e)
        {
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
            // The probe thread is stopped before the window closes.
            AbortWorkerThread();
            Close();
        }

        private void SelectPrimaryMode(object sender, EventArgs e)
        {
            SaveItems(EditMode.Primary);
        }

        private void SelectSecondaryMode(object sender, EventArgs e)
        {
            SaveItems(EditMode.Secondary);
        }

        private void SelectTertiaryMode(object sender, EventArgs e)
        {
            SaveItems(EditMode.Tertiary);
        }

        /// <summary>One link handed to the dialog: URL, page text, referrer, cookies, size, tag data.</summary>
        public class FileEntry
        {
            /// <summary>
            /// Key is the URL (column 3) and Value the page text (column 5); Detail and Extra
            /// become the row tag's Summary and Hash.
            /// </summary>
            public string Key;
            public string Value;
            public string Detail;
            public string Extra;
            /// <summary>
            /// Size as text; ParseLongOrDefault turns it into a number or -1.
            /// </summary>
            public string Note;
            /// <summary>
            /// Packed name, caption and icon data, read by ParseEntry only when the row is first
            /// added.
            /// </summary>
            public string Tag;

            public FileEntry(string key, string value)
            {
                Key = key;
                Value = value;
            }

            /// <summary>
            /// Null or non-numeric text gives -1, which AddListItem treats as unknown size: "1024"
            /// gives 1024, "abc" gives -1.
            /// </summary>
            public static long ParseLongOrDefault(string text)
            {
                long value;
                return text != null && long.TryParse(text, out value) ? value : -1L;
            }
        }

        /// <summary>
        /// Reads packed tag data and returns the file name for a row, filling caption and icon by
        /// reference as a side result.
        /// </summary>
        public static string ParseEntry(string name, string data, ref string caption, ref byte[] icon)
        {
            string result = null;
            if (data != null)
            {
                // Parts are separated by the BEL character; each part is a two-character prefix
                // followed by its payload, hence Substring(2).
                string[] parts = data.Split(new char[] { '\u0007' });
                for (int i = 0; i < parts.Length; i++)
                {
                    string part = parts[i];
                    if (part.StartsWith(ImageResources.DecryptString(8, 875230138, 'i')))
                    {
                        // A later name part overwrites an earlier one, so the last name part wins.
                        result = ParseByteList(part.Substring(2));
                    }
                    else if (part.StartsWith(ProfileEditorForm.Decode(1869460303, 7L, 8, null)))
                    {
                        // Builds the name from the current name, a fixed separator string and the
                        // payload.
                        result = string.Concat(name, FileDownloader.AbortTransferException.ReadLookupString(1382833607, name, 1), part.Substring(2));
                    }
                    else if (part.StartsWith(MenuPresenter.ResolveString(7, typeof(RasApi.RasDialParams), 571028498, data)))
                    {
                        caption = part.Substring(2);
                    }
                    else if (part.StartsWith(StringDecoder.LookupString(242927670, 3, typeof(CharArraySort), 4L)))
                    {
                        // The icon payload is a byte list turned to text and back to bytes with
                        // the default code page.
                        icon = Encoding.Default.GetBytes(ParseByteList(part.Substring(2)));
                    }
                    else
                    {
                        // Any part whose prefix matches none of the four cases aborts with an
                        // exception.
                        throw new Exception(SymmetricEncryptor.GetCachedString(0, 3L, 231392518, 2));
                    }
                }
            }
            // With no name part, or no data at all, the given name is used; either way invalid
            // path characters become '-'.
            string fileName = result != null ? result : name;
            return PathHelper.ReplaceInvalidChars(fileName, '-');
        }

        /// <summary>
        /// Works in two modes: add appends a row, its icon and any new host or type, while update
        /// rewrites row index in place with a probed name.
        /// </summary>
        private void AddListItem(int index, FileEntry entry, bool update, string fileName)
        {
            if (fileName == null)
            {
                // With no name given, it is derived from the URL with '/' as the separator
                // argument.
                fileName = PathHelper.ToSafeKeyStrict(entry.Key, '/');
            }
            string caption = null;
            byte[] icon = null;
            // Tag data is read only on first add; probed updates keep the name the probe found.
            if (!update && entry.Tag != null)
            {
                fileName = ParseEntry(fileName, entry.Tag, ref caption, ref icon);
            }

            string typeName = ShellFileHelper.GetFileTypeName(fileName);
            // A taken name gets a counter starting at 2: if "a.zip" is taken, "a", a fixed
            // separator, "2" and ".zip" are joined, then 3 and so on until free.
            if (lookupTable.ContainsKey(fileName))
            {
                int dot = fileName.LastIndexOf('.');
                string baseName = dot != -1 ? fileName.Substring(0, dot) : fileName;
                // With no dot the whole name is the base and a fixed string from ChangeTracker is
                // used as the extension.
                string extension = dot != -1 ? fileName.Substring(dot) : ChangeTracker.DecodeString(2104074332, 8, null, '\u0006');
                int counter = 2;
                do
                {
                    fileName = string.Concat(baseName, StringDecoder.LookupString(242928722, 6, typeof(MessageDialog), 5L), (counter++).ToString(), extension);
                }
                while (lookupTable.ContainsKey(fileName));
            }
            while (lookupTable.ContainsKey(fileName))
            {
                fileName = state.Settings.GetAlternateName(fileName);
            }
            // The chosen name is reserved so later rows cannot reuse it.
            lookupTable.Add(fileName, null);

            // -1 means unknown size and keeps the row untagged unless other data is present.
            long size = FileEntry.ParseLongOrDefault(entry.Note);
            ListViewItem item;
            if (update)
            {
                item = state.FileList.Items[index];
            }
            else
            {
                // Six columns: name, type, size, URL, save path, page text.
                string[] values = new string[6];
                values[0] = fileName;
                values[1] = typeName;
                values[2] = DownloadItem.FormatSize(size);
                values[3] = entry.Key;
                // ResolveValue may adjust fileName; column 0 keeps the earlier name while the icon
                // lookup below uses the adjusted one.
                values[4] = ResolveValue(entry.Key, ref fileName);
                values[5] = entry.Value;
                item = new ListViewItem(values);

                // A tag is made only when the entry carries size, detail, hash, caption or icon;
                // RunWorker skips tagged rows, so these are never probed.
                if (size != -1L || entry.Detail != null || entry.Extra != null || caption != null || icon != null)
                {
                    DownloadItem download = new DownloadItem();
                    download.Offset = size;
                    download.Summary = entry.Detail;
                    download.Hash = entry.Extra;
                    download.Caption = caption;
                    download.Icon = icon;
                    item.Tag = download;
                }
                // New rows start ticked.
                item.Checked = true;
            }

            // A failed icon lookup leaves the row without an icon; in update mode the text changes
            // inside the try are skipped too.
            try
            {
                Bitmap fileIcon = ShellFileHelper.GetFileIcon(fileName, true);
                if (update)
                {
                    // Replaces the image at position index rather than adding one.
                    state.FileList.SmallImageList.Images[index] = fileIcon;
                    string value = ResolveValue(entry.Key, ref fileName);
                    item.SubItems[0].Text = fileName;
                    item.SubItems[1].Text = typeName;
                    item.SubItems[3].Text = entry.Key;
                    item.SubItems[4].Text = value;
                }
                else
                {
                    state.FileList.SmallImageList.Images.Add(fileIcon);
                    // The new row points at the image just appended.
                    item.ImageIndex = state.FileList.SmallImageList.Images.Count - 1;
                }
            }
            catch (Exception)
            {
            }

            if (!update)
            {
                state.FileList.Items.Add(item);
            }

            // A new host is shown only on add; an update merely records it.
            string host = PathHelper.GetHostRoot(entry.Key);
            if (!cacheTable.ContainsKey(host))
            {
                if (!update)
                {
                    state.HostList.Items.Add(host);
                }
                cacheTable.Add(host, null);
            }

            // Same rule for type names: shown on add, only recorded on update.
            if (!indexTable.ContainsKey(typeName))
            {
                if (!update)
                {
                    entryList.Items.Add(typeName);
                }
                indexTable.Add(typeName, null);
            }
        }

        /// <summary>
        /// Adds one row per link, skipping one fixed URL (compared lower-cased), two fixed URL
        /// prefixes and URLs already seen in exact case.
        /// </summary>
        private void PopulateList(ArrayList entries)
        {
            Hashtable seen = new Hashtable();
            // Counts added rows, so it equals each new row's position even when entries are
            // skipped.
            int index = 0;
            // Redraw is held until every row is added.
            state.FileList.BeginUpdate();
            for (int i = 0; i < entries.Count; i++)
            {
                FileEntry entry = (FileEntry)entries[i];
                if (entry.Key.ToLower() == ChangeTracker.DecodeString(2104074321, 5, null, 'H'))
                {
                    continue;
                }
                if (entry.Key.StartsWith(FileDownloader.AbortTransferException.ReadLookupString(1382832685, null, 1)))
                {
                    continue;
                }
                if (entry.Key.StartsWith(ImageResources.DecryptString(3, 875230124, '%')))
                {
                    continue;
                }
                if (seen.ContainsKey(entry.Key))
                {
                    continue;
                }
                seen.Add(entry.Key, null);
                RefreshEntry(index, entry, false);
                index++;
            }
            state.FileList.EndUpdate();
        }

        private void StartWorker()
        {
            // Background so an open probe does not keep the process running; STA apartment is set
            // before Start.
            state.WorkerThread = new Thread(new ThreadStart(RunWorker));
            state.WorkerThread.IsBackground = true;
            state.WorkerThread.SetApartmentState(ApartmentState.STA);
            state.WorkerThread.Start();
        }

        private void RunWorker()
        {
            // Any exception ends probing; rows not yet reached keep their initial values.
            try
            {
                if (listSettings == ConnectionMode.First && state.FileList.Items.Count != 0 && state.Cookies != null)
                {
                    // The list belongs to the UI thread, so its rows are fetched and changed there.
                    ListViewItem first = (ListViewItem)state.FileList.Invoke(new Func<ListViewItem>(() => state.FileList.Items[0]));
                    // Registers the cookies for the first link's URL text taken by TakeBefore at
                    // '/'.
                    FileDownloader.AddCookies(PathHelper.TakeBefore(first.SubItems[3].Text, '/'), state.Cookies);
                }

                for (int i = 0; i < state.FileList.Items.Count; i++)
                {
                    // The row is fetched on the UI thread; rows already tagged are skipped.
                    ListViewItem item = (ListViewItem)state.FileList.Invoke(new Func<ListViewItem>(() => state.FileList.Items[i]));
                    if (item.Tag is DownloadItem)
                    {
                        continue;
                    }

                    string url = item.SubItems[3].Text;
                    DownloadItem download = new DownloadItem();
                    download.Name = url;
                    bool cancelled = false;
                    // Probes the URL with a fresh DownloadItem, sharing dataStore across rows.
                    if (FileDownloader.DownloadFile(download, state.Settings, false, ref cancelled, false, ref dataStore))
                    {
                        // Invoke runs synchronously, so i and item still refer to this row when
                        // the delegate runs.
                        state.FileList.Invoke((MethodInvoker)delegate
                        {
                            item.Text = download.Owner;
                            // The size column changes only when the probe found a size.
                            if (download.Offset != -1L)
                            {
                                item.SubItems[2].Text = DownloadItem.FormatSize(download.Offset);
                            }
                            // Reuses AddListItem in update mode with the probed URL and the row's
                            // page text, so name, type, URL, path and icon follow the probe.
                            AddListItem(i, new FileEntry(download.Name, item.SubItems[5].Text), true, download.Owner);
                        });
                    }
                    // Tagged whether or not the probe succeeded, so each row is probed at most
                    // once.
                    item.Tag = download;
                }

                // A final repaint on the UI thread after all rows are done.
                state.FileList.Invoke(new MethodInvoker(state.FileList.Refresh));
            }
            catch (Exception)
            {
            }
        }
    }
}
