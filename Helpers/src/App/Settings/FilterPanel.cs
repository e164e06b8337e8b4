/*
 * Provides a settings page that shows three check boxes and a list of registry entries, all backed
 * by one RegistryBackup object. The constructor builds the controls and then LoadState copies the
 * object's values into them. The Add, Edit and Remove buttons change only the list rows, and the
 * object is not touched until ReadSettings (reached through GetValue) writes everything back into
 * that same object. Reset discards unsaved changes by reloading from the object. chkOnlyNew gates
 * the other two check boxes, and both it and chkAutoSearch must be checked for the list and its
 * buttons to be enabled.
 */
namespace App.Settings
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FilterPanel : UserControl, IConfigHost
    {
        // IConfigHost is the program's IDataProvider.
        public object GetValue() { return this.ReadSettings(); }
        /// <summary>
        /// Goes through ReloadState to LoadState, so any rows added or removed since the last
        /// ReadSettings are lost.
        /// </summary>
        public void Reset() { this.ReloadState(); }

        private FlatGroupBox grpDragDropHandler;
        private ColumnHeader colPath;
        private Button btnAdd;
        private Container components;
        private ListView lstSkipList;
        private TreePickerForm treePicker;
        /// <summary>
        /// Shared with the caller: ReadSettings changes this instance in place rather than building
        /// a new one.
        /// </summary>
        private RegistryBackup settings;
        private Button btnRemove;
        private Button btnEdit;
        private CheckBox chkNewBar;
        private CheckBox chkOnlyNew;
        private CheckBox chkAutoSearch;
        private ColumnHeader colName;
        private ColumnHeader colData;
        private ColumnHeader colKind;
        private Label lblAutosearchHelp;

        public FilterPanel(RegistryBackup settings, TreePickerForm treePicker)
        {
            // Both fields are set before LoadState runs, because LoadState reads settings.
            this.settings = settings;
            this.treePicker = treePicker;
            this.InitializeComponent();
            // The controls must exist before their state can be loaded.
            this.LoadState();
            LayoutHelper.ApplyFlatStyleToControls(ControlLocator.GetControlCollection<Control>(this, 169, 143));
            GC.Collect();
        }

        public void ReloadState()
        {
            // Replaces any unsaved changes on the page with the values from settings.
            this.LoadState();
        }

        private void LoadState()
        {
            // The mapping is chkOnlyNew to Enabled, chkNewBar to Visible and chkAutoSearch to
            // Locked, and ReadSettings reverses it exactly.
            this.chkOnlyNew.Checked = this.settings.Enabled;
            this.chkNewBar.Checked = this.settings.Visible;
            this.chkAutoSearch.Checked = this.settings.Locked;
            // Clearing first keeps a reload from adding a second copy of every row.
            this.lstSkipList.Items.Clear();
            if (this.settings.entries != null)
            {
                foreach (RegistryBackup.RegistryEntry entry in this.settings.entries)
                {
                    this.AddEntry(entry);
                }
            }
            // Setting Checked raises CheckedChanged only when the value changes, so the enabled
            // states are applied here explicitly to match the loaded values.
            this.OnOnlyNewChanged(null, null);
            this.OnAutoSearchChanged(null, null);
        }

        /// <summary>
        /// Writes into the settings object it was given and returns that same object.
        /// </summary>
        public object ReadSettings()
        {
            this.settings.Enabled = this.chkOnlyNew.Checked;
            this.settings.Visible = this.chkNewBar.Checked;
            this.settings.Locked = this.chkAutoSearch.Checked;
            // An empty list is stored as null rather than as an empty array, and LoadState treats
            // null as having no entries.
            if (this.lstSkipList.Items.Count > 0)
            {
                // A new array sized to the current row count replaces the old one, and it keeps
                // the row order. With three rows, entries gets length 3 and entries[0] is the top
                // row.
                this.settings.entries = new RegistryBackup.RegistryEntry[this.lstSkipList.Items.Count];
                for (int i = 0; i < this.lstSkipList.Items.Count; i++)
                {
                    // Each Tag holds the entry passed to AddEntry, so every row must be added
                    // through AddEntry for this cast to hold.
                    this.settings.entries[i] = (RegistryBackup.RegistryEntry) this.lstSkipList.Items[i].Tag;
                }
            }
            else
            {
                this.settings.entries = null;
            }
            // Runs only after all the fields above are written, so this call sees the updated
            // values.
            this.treePicker.GetSettings().ApplyDragDropPage();
            return this.settings;
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here and only
            // base.Dispose does any work.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The CheckedChanged handlers are attached here, so LoadState's later changes to Checked
        /// can raise them. The Checked value set on chkOnlyNew here is only a starting value that
        /// LoadState overwrites.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnRemove = new Button();
            this.btnEdit = new Button();
            this.btnAdd = new Button();
            this.chkNewBar = new CheckBox();
            this.chkOnlyNew = new CheckBox();
            this.colPath = new ColumnHeader();
            this.colData = new ColumnHeader();
            this.colKind = new ColumnHeader();
            this.chkAutoSearch = new CheckBox();
            this.lstSkipList = new ListView();
            this.colName = new ColumnHeader();
            this.lblAutosearchHelp = new Label();
            this.grpDragDropHandler = new FlatGroupBox();
            this.grpDragDropHandler.SuspendLayout();
            this.SuspendLayout();
            this.btnRemove.FlatStyle = FlatStyle.System;
            this.btnRemove.Location = new Point(270, 0x10d);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.TabIndex = 7;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.Click += new EventHandler(this.OnRemoveClick);
            this.btnEdit.FlatStyle = FlatStyle.System;
            this.btnEdit.Location = new Point(110, 0x10d);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.TabIndex = 6;
            this.btnEdit.Text = "&Edit";
            this.btnEdit.Click += new EventHandler(this.OnEditClick);
            this.btnAdd.FlatStyle = FlatStyle.System;
            this.btnAdd.Location = new Point(30, 0x10d);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "&Add";
            this.btnAdd.Click += new EventHandler(this.OnAddClick);
            this.chkNewBar.FlatStyle = FlatStyle.System;
            this.chkNewBar.Location = new Point(10, 0x57);
            this.chkNewBar.Name = "chkNewBar";
            this.chkNewBar.Size = new Size(0x163, 0x12);
            this.chkNewBar.TabIndex = 2;
            this.chkNewBar.Text = "Additional text when url in clipboard isn't matched";
            this.chkOnlyNew.Checked = true;
            this.chkOnlyNew.CheckState = CheckState.Checked;
            this.chkOnlyNew.FlatStyle = FlatStyle.System;
            this.chkOnlyNew.Location = new Point(10, 0x40);
            this.chkOnlyNew.Name = "chkURIOpenPlacement";
            this.chkOnlyNew.Size = new Size(0x163, 0x12);
            this.chkOnlyNew.TabIndex = 1;
            this.chkOnlyNew.Text = "Only auto check clipboard on &new downloads";
            this.chkOnlyNew.CheckedChanged += new EventHandler(this.OnOnlyNewChanged);
            this.colPath.Text = "Path";
            this.colPath.Width = 0x4d;
            this.colData.Text = "Data";
            this.colData.Width = 0x4d;
            this.colKind.Text = "Kind";
            this.colKind.Width = 0x4d;
            this.chkAutoSearch.FlatStyle = FlatStyle.System;
            this.chkAutoSearch.Location = new Point(10, 110);
            this.chkAutoSearch.Name = "chkAutoSearch";
            this.chkAutoSearch.Size = new Size(0x163, 0x12);
            this.chkAutoSearch.TabIndex = 3;
            this.chkAutoSearch.Text = "Automatically &search for a better clipboard link";
            this.chkAutoSearch.CheckedChanged += new EventHandler(this.OnAutoSearchChanged);
            this.lstSkipList.Columns.AddRange(new ColumnHeader[] { this.colName, this.colPath, this.colData, this.colKind });
            this.lstSkipList.FullRowSelect = true;
            this.lstSkipList.HideSelection = false;
            this.lstSkipList.Location = new Point(30, 0x85);
            this.lstSkipList.Name = "lstSkipList";
            this.lstSkipList.Size = new Size(0x13b, 0x83);
            this.lstSkipList.TabIndex = 4;
            this.lstSkipList.View = View.Details;
            this.colName.Text = "Name";
            this.colName.Width = 0x4d;
            this.lblAutosearchHelp.Location = new Point(10, 20);
            this.lblAutosearchHelp.Name = "lblAutosearchHelp";
            this.lblAutosearchHelp.Size = new Size(0x163, 0x2c);
            this.lblAutosearchHelp.TabIndex = 0;
            this.lblAutosearchHelp.Text = "Help search for a\"better\" link in the clipboard. When clip the clipboard a best match search will be done to find all links associated with JDownloader if any are found in the clip. This is similar to what JDownloader does. If this is not checked the best match will be found when clicking download.";
            this.grpDragDropHandler.Controls.AddRange(new Control[] { this.btnRemove, this.btnEdit, this.btnAdd, this.lstSkipList, this.chkAutoSearch, this.chkNewBar, this.chkOnlyNew, this.lblAutosearchHelp });
            this.grpDragDropHandler.FlatStyle = FlatStyle.System;
            this.grpDragDropHandler.Location = new Point(10, 10);
            this.grpDragDropHandler.Name = "grpDragDropHandler";
            this.grpDragDropHandler.Size = new Size(375, 330);
            this.grpDragDropHandler.TabIndex = 0;
            this.grpDragDropHandler.TabStop = false;
            this.grpDragDropHandler.Text = "DragDrop/Toolbar Handler";
            this.Controls.AddRange(new Control[] { this.grpDragDropHandler });
            this.Name = "ctlDDNet";
            this.Size = new Size(400, 350);
            this.grpDragDropHandler.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// For example, with chkAutoSearch checked and chkOnlyNew unchecked, the result is false
        /// and the list stays disabled even though its own switch is on.
        /// </summary>
        private void OnAutoSearchChanged(object sender, EventArgs e)
        {
            // The list and its buttons are usable only while both switches are checked.
            this.lstSkipList.Enabled = this.chkAutoSearch.Checked & this.chkOnlyNew.Checked;
            this.btnAdd.Enabled = this.chkAutoSearch.Checked & this.chkOnlyNew.Checked;
            this.btnEdit.Enabled = this.chkAutoSearch.Checked & this.chkOnlyNew.Checked;
            this.btnRemove.Enabled = this.chkAutoSearch.Checked & this.chkOnlyNew.Checked;
        }

        private void OnOnlyNewChanged(object sender, EventArgs e)
        {
            // Unchecking this disables the other two switches but keeps their Checked values, and
            // ReadSettings still saves them.
            this.chkNewBar.Enabled = this.chkOnlyNew.Checked;
            this.chkAutoSearch.Enabled = this.chkOnlyNew.Checked;
            // Passes the new chkOnlyNew value on to the list and its buttons, which also depend on
            // it.
            this.OnAutoSearchChanged(null, null);
        }

        private void AddEntry(RegistryBackup.RegistryEntry entry)
        {
            // The subitem order must match the column order (Name, Path, Data, Kind), because
            // OnEditClick writes subitems 0 to 3 in that order.
            ListViewItem item = new ListViewItem(new string[] { entry.Name, entry.Path, entry.Data, entry.Kind });
            // Tag holds the same entry object rather than a copy, and OnEditClick and ReadSettings
            // read it back from there.
            item.Tag = entry;
            this.lstSkipList.Items.Add(item);
        }

        private void OnAddClick(object sender, EventArgs e)
        {
            CookieEditDialog dialog = new CookieEditDialog();
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // Only OK adds a row; a cancelled dialog leaves the list unchanged.
                this.AddEntry(dialog.GetCookie());
            }
            ExceptionFormatter.SuspendLayoutOrHide<Control>(dialog, 989, 'ω');
            // The dialog is disposed whether or not the user pressed OK.
            dialog.Dispose();
        }

        private void OnEditClick(object sender, EventArgs e)
        {
            // Only the first selected row is edited, and nothing happens when no row is selected.
            if (this.lstSkipList.SelectedItems.Count != 0)
            {
                ListViewItem item = this.lstSkipList.SelectedItems[0];
                RegistryBackup.RegistryEntry entry = (RegistryBackup.RegistryEntry) item.Tag;
                if (DialogResult.OK == new CookieEditDialog(entry).ShowDialog(this))
                {
                    // The dialog was given the entry held in Tag, so after OK the row is refreshed
                    // from that same object.
                    item.SubItems[0].Text = entry.Name;
                    item.SubItems[1].Text = entry.Path;
                    item.SubItems[2].Text = entry.Data;
                    item.SubItems[3].Text = entry.Kind;
                }
            }
        }

        private void OnRemoveClick(object sender, EventArgs e)
        {
            if (this.lstSkipList.SelectedItems.Count > 0)
            {
                // Only the first selected row is removed, and any other selected rows stay.
                // settings keeps the entry until ReadSettings runs.
                this.lstSkipList.Items.Remove(this.lstSkipList.SelectedItems[0]);
            }
        }
    }
}
