using System;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// Dialog to add a new download
	/// </summary>
	public partial class ProfileEditorForm : Form
    {
		internal static string Decode(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

		internal static void ForceCollect(char key1, int key2)
		{
			if ((key1 ^ key2) != 41)
			{
				return;
			}
			GC.Collect();
		}

        #region Variables and Const

        public const string DefaultCategory = "General";
        public const bool IsEnabledByDefault = true;
        private EditorOptions mOptions;
        private bool mConnected = true;
        private bool mStartNow;
        private bool m_bResume;
        private HttpHelper.RequestContext mRequestState;
        private bool mNewItem = true;
        private DownloadItem mFileDownload;
        private MainForm mMainForm;
        private ProgramList mCategories;

        #endregion

        #region Public Methods

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="mainForm">parent form</param>
        /// <param name="fileDownload">the download to edit</param>
        /// <param name="options">result of the dialog</param>
        public ProfileEditorForm(MainForm mainForm, DownloadItem fileDownload, EditorOptions options)
        {
            mFileDownload = fileDownload;
            mMainForm = mainForm;
            mOptions = options;
            mCategories = mainForm.GetToolbarStore();

            //-- designer
            InitializeComponent();
            this.Icon = mainForm.Icon;
            ActiveControl = btnOk;
            GC.Collect();
        }


        /// <summary>
        /// shows the window
        /// </summary>
        public void DisplayWindow()
        {
            // The window is shown only when this flag is set. The delayed work runs either way.
            if (mMainForm.GetNotifyStore().Cache.ShowAddDialog)
            {
                BringToFront();
                Activate();
                Show();
            }
            FireDelayThread();
        }

        #endregion

        private void FireDelayThread()
        {
            try
            {
                // Invoke starts the worker from the main form's thread. Any failure, such as the
                // main form having no handle yet, is swallowed and the delayed work never starts.
                mMainForm.Invoke(new Action<MainForm>(StartDelayThread), new object[] { mMainForm });
            }
            catch (Exception) { }
        }

        private void StartDelayThread(MainForm form)
        {
            try
            {
                Thread thread = new Thread(new ThreadStart(this.DoDelayWorkThreadStart));
                // As a background thread it does not keep the process alive on exit.
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
            catch (Exception) { }
        }

        private void DoDelayWorkThreadStart()
        {
            try
            {
                DoDelayWork();

                // This runs on a background thread, not the UI thread. When the settings flag is
                // off, the item is accepted without user input, exactly as if Ok had been pressed.
                if (!mOptions.IsEnabled)
                {
                    Close();
                }
                else if (mMainForm.GetNotifyStore().Cache.ShowAddDialog)
                {
                    mFileDownload.Worker = new Thread(new ThreadStart(this.RunStartupSequence));
                    mFileDownload.Worker.IsBackground = true;
                    mFileDownload.Worker.SetApartmentState(ApartmentState.STA);
                    mFileDownload.Worker.Start();
                }
                else
                {
                    ApplyPendingChanges();
                    // btnOk_Click does not read sender or e, so nulls are passed.
                    btnOk_Click(null, null);
                }
                // This is reached on all three branches unless something above throws.
                mMainForm.GetStatusStore().RefreshItem(mFileDownload);
            }
            catch (Exception)
            {
            }
        }

        private void ShowProgress()
        {
            // ShowProgress can be reached from the delay thread, so the dialog is created on the
            // main form's thread.
            mMainForm.Invoke(new Action<MainForm>(ShowProgressThread), new object[] { mMainForm });
        }

        private void ShowProgressThread(MainForm form)
        {
            ProgressDialog dialog;
            // An existing progress dialog stored on the item is reused, so each download keeps at
            // most one. It is stored back below.
            if (mFileDownload.WorkQueue != null)
                dialog = mFileDownload.WorkQueue;
            else
                dialog = new ProgressDialog(form, mFileDownload);
            dialog.Show();
            dialog.BringToFront();
            dialog.Activate();
            mFileDownload.WorkQueue = dialog;
        }

        protected void RunStartupSequence()
        {
            try
            {
                BindLabels();
                Refresh();
                // mConnected stays true unless ConnectWithState cleared it for a new item.
                if (mConnected)
                    ApplyPendingChanges();
            }
            catch (Exception) { }
        }

        private bool IsFinished()
        {
            return mFileDownload.State == DownloadItem.DownloadState.Paused
                || mFileDownload.State == DownloadItem.DownloadState.Queued;
        }

        protected void ApplyPendingChanges()
        {
            // Priority 0 with the flag set, and finished items, are left untouched.
            if (mFileDownload.Priority == 0 && mMainForm.GetNotifyStore().Cache.ShowAddDialog)
                return;
            if (IsFinished())
                return;
            if (mNewItem)
            {
                DownloadMenuForm.CanCancelItem(mFileDownload, mMainForm);
                // m_bResume lets btnOk_Click restart an item that is already running.
                m_bResume = true;
            }
        }

        /// <summary>
        /// Application.Run runs a message loop until the form closes, so this call blocks. The
        /// caller reads options.IsEnabled only after it returns.
        /// </summary>
        public static void RunModalEditor(Form owner, DownloadItem item, bool existing, ref EditorOptions options)
        {
            Form form = new ExportDialog(owner, item, existing, ref options);
            form.Show();
            form.BringToFront();
            form.Activate();
            Application.Run(form);
            owner.BringToFront();
            owner.Activate();
        }

        /// <summary>
        /// Returning false tells ApplyEditChanges to stop. A match from the first lookup replaces
        /// item and clears isNew, so the caller skips connecting.
        /// </summary>
        public static bool TryEditProfile(MainForm mainForm, Form owner, ref DownloadItem item, ref bool isNew)
        {
            isNew = true;
            object existing = mainForm.GetSettingsStore().FindItem(item.Name, null, false);
            if (existing is DownloadItem)
            {
                item = (DownloadItem)existing;
                isNew = false;
                return true;
            }

            existing = mainForm.GetSettingsStore().FindItem(item.Name, null, true);
            if (existing is DownloadItem)
            {
                DownloadItem found = (DownloadItem)existing;
                if (!ႣႣ.ႰႼ.FileExists<string>(found.Group, 973, 'Ϊ'))
                {
                    DownloadMenuForm.ApplyItemDefaults(found, mainForm);
                    return true;
                }
                string oldCategory = found.Group;
                string oldSource = found.Owner;
                EditorOptions foundOptions = new EditorOptions();
                // The editor works on the found item itself. Its Category and Source are copied
                // into item only when IsEnabled ends false, and they are then put back on found
                // either way. The copy must therefore come before the restore.
                RunModalEditor(owner, found, true, ref foundOptions);
                if (!foundOptions.IsEnabled)
                {
                    item.Group = found.Group;
                    item.Owner = found.Owner;
                }
                found.Group = oldCategory;
                found.Owner = oldSource;
                if (foundOptions.IsEnabled)
                    return false;
            }

            // A dialog that leaves IsEnabled at its default true makes this method return false.
            bool duplicate = mainForm.GetSettingsStore().FindItem(null, item.Owner, false) != null;
            if (!duplicate && ႣႣ.ႰႼ.FileExists<string>(item.Group, 619, 'Ȍ'))
            {
                EditorOptions options = new EditorOptions();
                RunModalEditor(owner, item, false, ref options);
                if (options.IsEnabled)
                    return false;
            }
            // ProcessDownloadFile may rewrite item.Owner and item.Group through the ref
            // arguments.
            if (duplicate)
                mainForm.ResolvePath(item.Name, ref item.Owner, ref item.Group);
            return true;
        }

        public static SourceKind ParseSourceKind(string url)
        {
            return SourceKind.Default;
        }

        public static string BuildDisplayPath(DownloadItem item, SourceKind kind, MainForm mainForm)
        {
            string name = null;
            if (kind == SourceKind.Alternate)
                name = item.Creator + StringTable.DecodeString(typeof(ShellFileInfo.ShellFileInfoFlags), 3, 606652601, 9);
            if (name != null)
                return UriPathHelper.SanitizeFileName(name, '-');
            return UriPathHelper.NormalizeLeading(item.Name, '/');
        }

        public static bool ApplyEditChanges(MainForm mainForm, Form owner, ref DownloadItem item, ref bool connected, ref bool isNew, ref bool startNow, ref HttpHelper.RequestContext requestState)
        {
            item.Name = ControlText.TrimUrl(item.Name);
            string newSource = null;
            bool result = true;

            string localFile = null;
            // A Source containing ':' is kept as localFile. Source is cleared first so that ParseEntry
            // receives null as its first argument.
            if (item.Owner != null && item.Owner.IndexOf(':') != -1)
                localFile = item.Owner;
            if (localFile != null)
            {
                item.Owner = null;
                item.Owner = ContextTypes.ParseEntry(item.Owner, localFile, ref item.Caption, ref item.Icon);
                if (ContextTypes.HasNameField(localFile))
                    newSource = item.Owner;
            }
            FileDownloader.UpdateFilePath(item, mainForm);
            bool hasInfo = DownloadWorker2.CanDownload(mainForm, item);
            SourceKind kind = ParseSourceKind(item.Name);
            // newSource is put back and UpdateFilePath rerun with it.
            if (!string.IsNullOrEmpty(newSource))
            {
                item.Owner = newSource;
                FileDownloader.UpdateFilePath(item, mainForm);
            }

            item.Name = ControlText.TrimUrl(item.Name);
            // With no info and no newSource, Source is dropped so the block below rebuilds it from
            // Title.
            if (!hasInfo && string.IsNullOrEmpty(newSource))
                item.Owner = null;
            if (item.Owner == null || item.Owner == UrlFetchForm.DecodeString(6, 1848154107, 6))
            {
                item.Owner = BuildDisplayPath(item, kind, mainForm);
                item.Owner = ContextTypes.ParseEntry(item.Owner, localFile, ref item.Caption, ref item.Icon);
            }

            EntryRegistry.RegistryEntry entry = mainForm.GetNotifyStore().Dispatcher.FindEntry(item.Name);
            if (entry != null)
            {
                if (entry.Kind != null && entry.Kind != UrlFetchForm.DecodeString(7, 1848154106, 0))
                    item.Group = string.Concat(entry.Kind, TimedWebClient.DecodeString(26, 183009255, 1), item.Owner);
                if (entry.Path != null && entry.Path != UrlFetchForm.DecodeString(6, 1848154107, 11))
                {
                    item.IsResumable = true;
                    item.Publisher = entry.Path;
                    item.Source = entry.Value;
                }
            }

            // newSource is reapplied once more before the duplicate check, so TryEditProfile sees
            // it.
            if (!string.IsNullOrEmpty(newSource))
                item.Owner = newSource;
            FileDownloader.UpdateFilePath(item, mainForm);
            result = TryEditProfile(mainForm, owner, ref item, ref isNew);
            if (!result)
                return false;
            // Existing items return here and are never connected.
            if (!isNew)
                return true;

            item.State = DownloadItem.DownloadState.Idle;
            // These values are snapshots taken before ConnectWithState, which receives the item
            // and may change it.
            string oldTitle = item.Name;
            string oldSource = item.Owner;
            string oldCategory = item.Group;
            if (!hasInfo)
                connected = FileDownloader.ConnectWithState(item, mainForm, false, ref startNow, false, ref requestState);

            // When connecting changed Title and there was no local source, the old Source no
            // longer fits and is cleared.
            if (newSource == null && oldTitle != item.Name)
            {
                item.Owner = null;
            }
            else if (!string.IsNullOrEmpty(newSource) || kind != SourceKind.Default)
            {
                item.Owner = oldSource;
                item.Group = oldCategory;
            }
            item.Owner = UriPathHelper.ConvertPathSegment(item.Group, Path.DirectorySeparatorChar, false);
            return result;
        }

        private void FillFromItem()
        {
            this.Text = Shared.LookupString(1132628878, null, 2);
            AppSettings category = ProgramList.FindEntry(mFileDownload.Name, mCategories);
            cbCategory.Text = category == null ? StringLookup.LookupString(null, 7, 1524088299, null) : category.DataFolder;
            txtUrl.Text = mFileDownload.Name;
            txtFileName.Text = mFileDownload.Group;
            txtDescription.Text = mFileDownload.Creator;
            try
            {
                // The icon comes from Title here and from Source in BindLabels. A failed lookup
                // keeps the previous image.
                pictureBoxLarge.Image = ShellFileInfo.GetFileIconBitmap(mFileDownload.Name, false);
            }
            catch (Exception) { }
            this.Refresh();
        }

        private void DoDelayWork()
        {
            // Categories are filled first so that setting cbCategory.Text in FillFromItem can
            // match an entry in the DropDownList.
            FillCategories();
            FillFromItem();
            // The result decides the three branches in DoDelayWorkThreadStart. ApplyEditChanges
            // may replace mFileDownload with an existing item and clear mNewItem.
            mOptions.IsEnabled = ApplyEditChanges(mMainForm, this, ref mFileDownload, ref mConnected, ref mNewItem, ref mStartNow, ref mRequestState);
            // Later and Queue stop the item, so they are disabled while it runs.
            if (mFileDownload.IsStopping)
            {
                btnLater.Enabled = false;
                btnQueue.Enabled = false;
            }
        }

        private void SetTitle(string fileName)
        {
            this.Text = fileName + StringLookup.LookupString(null, 2, 1524087817, null);
        }

        protected void BindLabels()
        {
            try
            {
                SetTitle(mFileDownload.Owner);
                lblFileSize.Text = mFileDownload.GetSizeText();
                txtUrl.Text = mFileDownload.Name;
                txtFileName.Text = mFileDownload.Group;
                AppSettings category = ProgramList.FindEntry(mFileDownload.Owner, mCategories);
                cbCategory.Text = category == null ? StringLookup.LookupString(null, 1, 1524088301, null) : category.DataFolder;
                try
                {
                    pictureBoxLarge.Image = ShellFileInfo.GetFileIconBitmap(mFileDownload.Owner, false);
                }
                catch (Exception) { }
            }
            catch (Exception) { }
        }

        private void StopItem()
        {
            mFileDownload.StopWorker();
        }

        private void FillCategories()
        {
            cbCategory.BeginUpdate();
            cbCategory.Items.Clear();
            cbCategory.Items.Add(StringLookup.LookupString(null, 3, 1524088303, null));
            foreach (AppSettings category in mCategories.Entries)
            {
                cbCategory.Items.Add(category.DataFolder);
            }
            cbCategory.EndUpdate();
        }

        protected AppSettings GetSelectedItem()
        {
            // Index 0 is the extra first entry added in FillCategories, so combo index i maps to
            // Entries[i - 1]. For example, index 3 gives Entries[2].
            if (cbCategory.SelectedIndex == 0)
                return null;
            return (AppSettings)mCategories.Entries[cbCategory.SelectedIndex - 1];
        }

        private void cbCategory_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string fileName = null;
            // A Source without ':' is a bare file name and is kept. Otherwise the name comes from
            // Title.
            if (mFileDownload.Owner != null && mFileDownload.Owner.IndexOf(':') == -1)
                fileName = mFileDownload.Owner;
            if (fileName == null)
                fileName = UriPathHelper.NormalizeLeading(mFileDownload.Name, '/');

            AppSettings selected = null;
            string folder;
            if (cbCategory.SelectedIndex != 0)
            {
                selected = (AppSettings)mCategories.Entries[cbCategory.SelectedIndex - 1];
                folder = selected.DefaultName;
            }
            else
            {
                folder = mMainForm.GetNotifyStore().Loader.CustomPath;
            }
            // The result is the folder, the separator and the file name. It becomes the item's
            // Category, which this dialog shows as the file name.
            txtFileName.Text = string.Concat(folder, TimedWebClient.DecodeString(6, 183009251, 5), fileName);
            // Rating is copied only when a real category is selected.
            if (selected != null)
                mFileDownload.Rank = selected.Level;
            mFileDownload.Group = txtFileName.Text;
        }

        private void CancelThreadStart()
        {
            try
            {
                try
                {
                    HttpHelper.RequestContext.Abort(mRequestState);
                    if (mFileDownload.Connection != null)
                        mFileDownload.Connection.RunAndCollect(true);
                    mFileDownload.ResetAll();
                    mFileDownload.DeleteRegistryKeys();
                }
                catch (Exception) { }
            }
            finally
            {
                // The item is stopped even if the cleanup above throws.
                StopItem();
            }
        }

        private void FireCancelThread(MainForm form)
        {
            try
            {
                Thread thread = new Thread(new ThreadStart(CancelThreadStart));
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
            catch (Exception) { }
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // Cleanup runs on its own thread, and the dialog closes without waiting for it.
            mMainForm.Invoke(new Action<MainForm>(FireCancelThread), new object[] { mMainForm });
            DialogResult = DialogResult.Cancel;
            Close();
        }

        public static void UpdateFileName(DownloadItem item)
        {
            // Source is recomputed only when Ⴃ changes the length of Category. A change of the
            // same length leaves Source as it was.
            int length = item.Group.Length;
            DownloadWorker2.MakeUniqueFileName(ref item.Group);
            if (item.Group.Length != length)
                item.Owner = UriPathHelper.NormalizeLeading(item.Group, '\\');
        }

        public void CaptureInputs()
        {
            // The text boxes are copied back only when the flag is set. Created is always stamped.
            if (mMainForm.GetNotifyStore().Cache.ShowAddDialog)
            {
                mFileDownload.Group = txtFileName.Text;
                UpdateFileName(mFileDownload);
                if (txtDescription.Text != UrlFetchForm.DecodeString(4, 1848154105, 0))
                    mFileDownload.Creator = txtDescription.Text;
            }
            mFileDownload.StartTime = DateTime.Now;
        }

        protected void SaveDocument(DownloadItem.DownloadState status)
        {
            // New items are added and announced to the tray icon. Existing items are only updated.
            // The list reloads in both cases.
            if (mNewItem)
            {
                mMainForm.GetSettingsStore().AddToState(status, mFileDownload);
                mMainForm.GetStatusStore().AddItem(mFileDownload);
            }
            else
            {
                mMainForm.GetSettingsStore().Transition(mFileDownload, status);
            }
            mMainForm.RefreshDisplay();
        }

        /// <summary>
        /// This is shared by Later and Queue. It stops the item and saves it stopped (Failed, 5) rather than
        /// starting it.
        /// </summary>
        public void OnOkClicked(object sender, System.EventArgs e)
        {
            if (mFileDownload.Connection != null)
                mFileDownload.Connection.RunAndCollect(true);
            StopItem();
            CaptureInputs();
            SaveDocument(DownloadItem.DownloadState.Failed);
            mFileDownload.SaveFields();
            if (mFileDownload.Connection != null && mFileDownload.Connection.HasUnfinishedParts())
            {
                bool stopped = false;
                mFileDownload.Connection.HandlePart(null, ref stopped);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // This is read before CaptureInputs and SaveDocument run.
            bool finished = IsFinished();
            CaptureInputs();
            // canStart is computed before SaveDocument runs.
            bool canStart = mMainForm.GetSettingsStore().CountInState((DownloadItem.DownloadState)3) < mMainForm.GetNotifyStore().Scheduler.MaxDownloads;
            SaveDocument(mFileDownload.State != DownloadItem.DownloadState.Cancelled ? DownloadItem.DownloadState.Queued : DownloadItem.DownloadState.Cancelled);
            mFileDownload.SaveFields();

            // When not connected, the form is hidden rather than closed, and mStartNow stays
            // false.
            if (!mConnected)
            {
                DialogResult = DialogResult.OK;
                Hide();
                FileDownloader.StartDownload(mFileDownload, mMainForm);
                return;
            }

            if (mFileDownload.State == DownloadItem.DownloadState.Stopped
                || (mFileDownload.Connection != null && mFileDownload.Connection.HasUnfinishedParts()))
            {
                bool stopped = false;
                mFileDownload.Connection.HandlePart(null, ref stopped);
            }
            else if (canStart || (mFileDownload.IsStopping && m_bResume))
            {
                // Only an unfinished item under the canStart condition goes through CanCancelItem.
                // Every other item is set to status 3 directly.
                if (canStart && !finished)
                    DownloadMenuForm.CanCancelItem(mFileDownload, mMainForm);
                else
                    mMainForm.GetSettingsStore().Transition(mFileDownload, (DownloadItem.DownloadState)3);
                if (mMainForm.GetNotifyStore().Cache.ShowDetailsOnStart)
                    ShowProgress();
                mMainForm.RefreshDisplay();
            }
            mStartNow = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        public static SaveFileDialog CreateSaveDialog(DownloadItem item)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = item.Group;
            dialog.Title = ToolBarController.DecodeString(0, 1264503021, typeof(ContextTypes.ContextTypeA));
            return dialog;
        }

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog dialog = CreateSaveDialog(mFileDownload);
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;

            txtFileName.Text = dialog.FileName;
            // Category holds the full chosen path, and Source holds the name derived from it.
            mFileDownload.Group = dialog.FileName;
            mFileDownload.Owner = UriPathHelper.NormalizeLeading(dialog.FileName, '\\');
            SetTitle(mFileDownload.Owner);
            // The chosen folder becomes the new default only when this setting is on. It goes to
            // the selected category, or to the global default when none is selected.
            if (!mMainForm.GetNotifyStore().Loader.IsEnabled)
                return;

            AppSettings category = GetSelectedItem();
            string folder = UriPathHelper.SubstringBefore(dialog.FileName, '\\');
            if (category != null)
                category.DefaultName = folder;
            else
                mMainForm.GetNotifyStore().Loader.CustomPath = folder;
        }

        private void btnQueue_Click(object sender, System.EventArgs e)
        {
            // IsPending is set before the shared path so that it is saved with the item.
            mFileDownload.IsVerified = true;
            OnOkClicked(null, null);
        }

        private void OnDeactivate(object sender, System.EventArgs e)
        {
            // The dialog stays topmost only until it first loses focus.
            TopMost = false;
        }

        private void btnNewCategory_Click(object sender, System.EventArgs e)
        {
            mMainForm.GetImageStore().treeActions.ShowCategoryDialog(this);
            FillCategories();
            // This selects the last entry. That fires SelectedIndexChanged, which rebuilds the
            // file name.
            cbCategory.SelectedIndex = cbCategory.Items.Count - 1;
        }

        internal static Control.ControlCollection GetControlCollection<T0>(T0 control, int key1, short key2) where T0 : Control
        {
            return control.Controls;
        }

        internal static void BeginTableLoad<T0>(T0 table, int key1, char key2) where T0 : System.Data.DataTable
        {
            table.BeginLoadData();
        }

        internal static void FinishListUpdate<T0>(T0 list, short key1, char key2) where T0 : ListView
        {
            list.EndUpdate();
        }

        /// <summary>
        /// IsEnabled defaults to true. The instance is shared by reference between the dialog and
        /// its caller.
        /// </summary>
        public class EditorOptions
        {
            public bool IsEnabled = true;

            public EditorOptions()
            {
            }

            internal static object GetListItem<T0>(T0 list, int index, int key1, int key2) where T0 : System.Collections.ArrayList
            {
                if ((key1 ^ key2) != 42)
                {
                    return null;
                }
                return list[index];
            }

            internal static void SetMaximum<T0>(T0 control, decimal value, char key1, char key2) where T0 : NumericUpDown
            {
                control.Maximum = value;
            }

            internal static void SetAutoScale<T0>(T0 form, bool value, int key1, char key2) where T0 : Form
            {
                form.AutoScale = value;
            }

            internal static FieldInfo[] GetFieldsOf<T0>(T0 type, BindingFlags flags, char key1, char key2) where T0 : Type
            {
                return type.GetFields(flags);
            }

            internal static bool IsSocketConnected<T0>(T0 socket, char key1, int key2) where T0 : Socket
            {
                return socket.Connected;
            }

            internal static void SetUseVisualStyleBackColor<T0>(T0 button, bool value, char key1, char key2) where T0 : ButtonBase
            {
                button.UseVisualStyleBackColor = value;
            }

            internal static void ActivateForm<T0>(T0 form, short key1, int key2) where T0 : Form
            {
                form.Activate();
            }

            internal static object GetNodeTag<T0>(T0 node, short key1, short key2) where T0 : TreeNode
            {
                return node.Tag;
            }

            [StructLayout(LayoutKind.Auto)]
            internal struct CryptoHolder
            {
                internal SymmetricAlgorithm Algorithm;
            }
        }

        public enum SourceKind : byte
        {
            Default = 0,
            Alternate = 1,
        }
    }
}
