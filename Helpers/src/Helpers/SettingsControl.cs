namespace Helpers {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Diagnostics;
    using System.Security.Cryptography;
    public class SettingsControl : UserControl, IDataProvider 
    {
        internal static string DecryptString(object key1, object key2, object key3) => Helpers.StringDecoder.LookupString(key1, key2, key3);

        private const MainForm.ItemKind RestrictedKind = (MainForm.ItemKind)17;
        private System.Windows.Forms.CheckBox confirmationCheckBox;
        private System.Windows.Forms.CheckBox defaultProxyCheckBox;
        private System.Windows.Forms.CheckBox additionalTypesCheckBox;
        private App.Settings.RegistrySettings2 settings = null;
        private System.Windows.Forms.CheckBox proxyServerCheckBox;
        private System.Windows.Forms.Button bypassFileButton;
        private System.Windows.Forms.TextBox bypassListTextBox;
        private System.Windows.Forms.Label bypassLabel;
        private System.Windows.Forms.ComboBox proxyVersionComboBox;
        private System.Windows.Forms.CheckBox noneProxyCheckBox;
        private System.Windows.Forms.LinkLabel bypassLinkLabel;
        private OptionsHost.GetContentLength sharedControls = new OptionsHost.GetContentLength();
        static SettingsControl()
        {
            Record.Initialize();
        }
        private void InitializeComponent()
        {
            this.confirmationCheckBox = new System.Windows.Forms.CheckBox();
            this.additionalTypesCheckBox = new System.Windows.Forms.CheckBox();
            this.sharedControls.pathPicker = new FlatGroupBox();
            this.sharedControls.folderPicker = new FlatGroupBox();
            this.bypassLinkLabel = new System.Windows.Forms.LinkLabel();
            this.noneProxyCheckBox = new System.Windows.Forms.CheckBox();
            this.proxyVersionComboBox = new System.Windows.Forms.ComboBox();
            this.bypassLabel = new System.Windows.Forms.Label();
            this.sharedControls.pathLabel = new System.Windows.Forms.Label();
            this.bypassListTextBox = new System.Windows.Forms.TextBox();
            this.bypassFileButton = new System.Windows.Forms.Button();
            this.sharedControls.pathTextBox = new System.Windows.Forms.TextBox();
            this.proxyServerCheckBox = new System.Windows.Forms.CheckBox();
            this.sharedControls.loggingCheckBox = new System.Windows.Forms.CheckBox();
            this.defaultProxyCheckBox = new System.Windows.Forms.CheckBox();
            this.sharedControls.autoSaveCheckBox = new System.Windows.Forms.CheckBox();
            this.sharedControls.enableCheckBox = new System.Windows.Forms.CheckBox();
            this.sharedControls.pathPicker.SuspendLayout();
            this.sharedControls.folderPicker.SuspendLayout();
            this.SuspendLayout();

            this.sharedControls.enableCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.sharedControls.enableCheckBox.Location = new System.Drawing.Point(10, 20);
            this.sharedControls.enableCheckBox.Name = "cbUseAMASProxy";
            this.sharedControls.enableCheckBox.Size = new System.Drawing.Size(355, 18);
            this.sharedControls.enableCheckBox.TabIndex = 0;
            this.sharedControls.enableCheckBox.Text = "Enable this option to turn on proxy server service by using SDA.";

            this.sharedControls.autoSaveCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.sharedControls.autoSaveCheckBox.Location = new System.Drawing.Point(10, 176);
            this.sharedControls.autoSaveCheckBox.Name = "cbUseSystemUACNumSetting";
            this.sharedControls.autoSaveCheckBox.Size = new System.Drawing.Size(355, 18);
            this.sharedControls.autoSaveCheckBox.TabIndex = 6;
            this.sharedControls.autoSaveCheckBox.Text = "Use the connections configuration of current system (Recommended).";

            this.sharedControls.loggingCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.sharedControls.loggingCheckBox.Location = new System.Drawing.Point(10, 153);
            this.sharedControls.loggingCheckBox.Name = "cbUse2Conns";
            this.sharedControls.loggingCheckBox.Size = new System.Drawing.Size(355, 18);
            this.sharedControls.loggingCheckBox.TabIndex = 5;
            this.sharedControls.loggingCheckBox.Text = "Use 2 connections servicing each proxy server.";

            this.defaultProxyCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.defaultProxyCheckBox.Location = new System.Drawing.Point(10, 199);
            this.defaultProxyCheckBox.Name = "cbUseDefaultProxy";
            this.defaultProxyCheckBox.Size = new System.Drawing.Size(254, 18);
            this.defaultProxyCheckBox.TabIndex = 7;
            this.defaultProxyCheckBox.Text = "Use the default proxy server.";
            this.defaultProxyCheckBox.Click += new EventHandler(this.OnDefaultProxyClick);

            this.additionalTypesCheckBox.FlatStyle = FlatStyle.System;
            this.additionalTypesCheckBox.Location = new Point(10, 43);
            this.additionalTypesCheckBox.Name = "cbUpdateAdditionalDownloadTypes";
            this.additionalTypesCheckBox.Size = new Size(355, 18);
            this.additionalTypesCheckBox.TabIndex = 1;
            this.additionalTypesCheckBox.Text = StringDecoder.LookupString(242928927, 1, typeof(ZoomLevel), 2L);

            this.confirmationCheckBox.Checked = true;
            this.confirmationCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.confirmationCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.confirmationCheckBox.Location = new System.Drawing.Point(10, 20);
            this.confirmationCheckBox.Name = "cbUpdateConfirmationMessage";
            this.confirmationCheckBox.Size = new System.Drawing.Size(355, 18);
            this.confirmationCheckBox.TabIndex = 0;
            this.confirmationCheckBox.Text = ChangeTracker.DecodeString(2104075074, 5, null, 'ñ');

            this.sharedControls.pathPicker.Location = new System.Drawing.Point(10, 10);
            this.sharedControls.pathPicker.Name = "infoGroupBox";
            this.sharedControls.pathPicker.Size = new System.Drawing.Size(375, 70);
            this.sharedControls.pathPicker.TabIndex = 0;
            this.sharedControls.pathPicker.TabStop = false;
            this.sharedControls.pathPicker.Text = ResourceHost.DecodeString(null, 1600163906, '´', 1);
            this.sharedControls.pathPicker.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.sharedControls.pathPicker.Controls.Add(this.additionalTypesCheckBox);
            this.sharedControls.pathPicker.Controls.Add(this.confirmationCheckBox);

            this.sharedControls.folderPicker.Location = new Point(10, 90);
            this.sharedControls.folderPicker.Name = "proxyGroupBox";
            this.sharedControls.folderPicker.Size = new Size(375, 251);
            this.sharedControls.folderPicker.TabIndex = 1;
            this.sharedControls.folderPicker.TabStop = false;
            this.sharedControls.folderPicker.Text = FileDownloader.AbortTransferException.ReadLookupString(1382833845, null, 0);
            this.sharedControls.folderPicker.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.sharedControls.folderPicker.Controls.Add(this.bypassLinkLabel);
            this.sharedControls.folderPicker.Controls.Add(this.noneProxyCheckBox);
            this.sharedControls.folderPicker.Controls.Add(this.proxyVersionComboBox);
            this.sharedControls.folderPicker.Controls.Add(this.bypassLabel);
            this.sharedControls.folderPicker.Controls.Add(this.sharedControls.pathLabel);
            this.sharedControls.folderPicker.Controls.Add(this.bypassListTextBox);
            this.sharedControls.folderPicker.Controls.Add(this.bypassFileButton);
            this.sharedControls.folderPicker.Controls.Add(this.sharedControls.pathTextBox);
            this.sharedControls.folderPicker.Controls.Add(this.proxyServerCheckBox);
            this.sharedControls.folderPicker.Controls.Add(this.sharedControls.loggingCheckBox);
            this.sharedControls.folderPicker.Controls.Add(this.defaultProxyCheckBox);
            this.sharedControls.folderPicker.Controls.Add(this.sharedControls.autoSaveCheckBox);
            this.sharedControls.folderPicker.Controls.Add(this.sharedControls.enableCheckBox);

            this.bypassLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.bypassLinkLabel.Location = new System.Drawing.Point(265, 125);
            this.bypassLinkLabel.Name = "linkLabel1";
            this.bypassLinkLabel.Size = new System.Drawing.Size(100, 20);
            this.bypassLinkLabel.TabIndex = 10;
            this.bypassLinkLabel.TabStop = true;
            this.bypassLinkLabel.Text = ChangeTracker.DecodeString(2104075106, 0, null, 'Î');

            this.bypassLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
            this.noneProxyCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.noneProxyCheckBox.Location = new System.Drawing.Point(28, 222);
            this.noneProxyCheckBox.Name = "cbNoneProxy";
            this.noneProxyCheckBox.Size = new System.Drawing.Size(337, 18);
            this.noneProxyCheckBox.TabIndex = 9;
            this.noneProxyCheckBox.Text = SettingsStore.DecodeString(2119982668, null, 2, 1);
            this.noneProxyCheckBox.MouseUp += new MouseEventHandler(this.OnNoneProxyMouseUp);
            this.noneProxyCheckBox.KeyDown += new KeyEventHandler(this.OnNoneProxyKeyDown);

            this.proxyVersionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.proxyVersionComboBox.Items.AddRange(new object[] {
            FileDownloader.AbortTransferException.ReadLookupString(1382833821, null, 3),
            SymmetricEncryptor.GetCachedString(1, 10L, 231393054, 11),
            FileDownloader.AbortTransferException.ReadLookupString(1382833812, null, 5),
            SymmetricEncryptor.GetCachedString(4, 4L, 231393043, 14),
            FileDownloader.AbortTransferException.ReadLookupString(1382833793, null, 4),
            SettingsStore.DecodeString(2119982891, null, 3, 8)});
            this.proxyVersionComboBox.Location = new System.Drawing.Point(265, 198);
            this.proxyVersionComboBox.Name = "comboBoxProxyVersion";
            this.proxyVersionComboBox.Size = new System.Drawing.Size(100, 21);
            this.proxyVersionComboBox.TabIndex = 8;

            this.bypassLabel.Location = new System.Drawing.Point(28, 107);
            this.bypassLabel.Name = "label6";
            this.bypassLabel.Size = new System.Drawing.Size(340, 15);
            this.bypassLabel.TabIndex = 9;
            this.bypassLabel.Text = StringDecoder.LookupString(242928975, 7, typeof(DownloadItem.DownloadState), 13L);
            this.bypassLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.sharedControls.pathLabel.Location = new System.Drawing.Point(28, 66);
            this.sharedControls.pathLabel.Name = "label5";
            this.sharedControls.pathLabel.Size = new System.Drawing.Size(340, 15);
            this.sharedControls.pathLabel.TabIndex = 8;
            this.sharedControls.pathLabel.Text = SymmetricEncryptor.GetCachedString(6, 15L, 231393064, 5);
            this.sharedControls.pathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.bypassListTextBox.Location = new System.Drawing.Point(28, 123);
            this.bypassListTextBox.Name = "tbBypassProxyList";
            this.bypassListTextBox.Size = new System.Drawing.Size(232, 20);
            this.bypassListTextBox.TabIndex = 4;

            this.bypassFileButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.bypassFileButton.Location = new System.Drawing.Point(265, 82);
            this.bypassFileButton.Name = "bBypassFile";
            this.bypassFileButton.Size = new System.Drawing.Size(100, 20);
            this.bypassFileButton.TabIndex = 3;
            this.bypassFileButton.Text = StringDecoder.LookupString(242928695, 0, typeof(SplashForm.SharedState), 1L);
            this.bypassFileButton.Click += new System.EventHandler(this.OnBypassFileClick);

            this.sharedControls.pathTextBox.Location = new System.Drawing.Point(28, 82);
            this.sharedControls.pathTextBox.Name = "tbProxyServer";
            this.sharedControls.pathTextBox.ReadOnly = true;
            this.sharedControls.pathTextBox.Size = new System.Drawing.Size(232, 20);
            this.sharedControls.pathTextBox.TabIndex = 2;

            this.proxyServerCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.proxyServerCheckBox.Location = new System.Drawing.Point(10, 43);
            this.proxyServerCheckBox.Name = StringDecoder.LookupString(242928998, 4, typeof(FtpRequest), 10L);
            this.proxyServerCheckBox.Size = new System.Drawing.Size(355, 18);
            this.proxyServerCheckBox.TabIndex = 1;
            this.proxyServerCheckBox.Text = MenuPresenter.ResolveString(3, typeof(ControlHelper), 571027974, null);

            this.Controls.Add(this.sharedControls.folderPicker);
            this.Controls.Add(this.sharedControls.pathPicker);
            this.Name = "SettingsForm";
            this.Size = new System.Drawing.Size(400, 350);
            this.sharedControls.pathPicker.ResumeLayout(false);
            this.sharedControls.folderPicker.ResumeLayout(false);
            this.sharedControls.folderPicker.PerformLayout();
            this.ResumeLayout(false);

        }
        public static DialogResult ShowFileDialog(ref string fileName, string currentFile)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = ChangeTracker.DecodeString(2104075012, 3, null, 'U');
            dialog.Title = ResourceHost.DecodeString(null, 1600164272, 'b', 6);
            dialog.Filter = StringDecoder.LookupString(242929314, 0, typeof(InputHelpers), 13L); 
            dialog.FilterIndex = 0;
            // With no current file, or one equal to the looked-up value, the dialog opens in
            // Program Files instead of preselecting a file.
            if (currentFile == null || currentFile == ChangeTracker.DecodeString(2104074321, 5, null, 'Ì'))
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            else
                dialog.FileName = currentFile;
            DialogResult result = dialog.ShowDialog();
            if (DialogResult.OK == result)
                fileName = dialog.FileName;
            return result;
        }
        private void OnBypassFileClick(object sender, EventArgs e)
        {
            string path = this.sharedControls.pathTextBox.Text;
            // On cancel the path text and bypass list stay unchanged. The stored recent file, not
            // the current text, seeds the dialog.
            if (DialogResult.OK != ShowFileDialog(ref path, this.settings.RecentFile))
                return;
            this.sharedControls.pathTextBox.Text = path;
            // The first match wins and returns, so the second check only runs when the first text
            // is absent.
            if (-1 != this.sharedControls.pathTextBox.Text.IndexOf(ProfileEditorForm.Decode(1869459508, 3L, 4, null)))
            {
                this.bypassListTextBox.Text = StringDecoder.LookupString(242929369, 0, typeof(ControlHolder), 13L);
                return;
            }
            if (-1 != this.sharedControls.pathTextBox.Text.IndexOf(ProfileEditorForm.Decode(1869459505, 12L, 7, null)))
                this.bypassListTextBox.Text = StringDecoder.LookupString(242929383, 1, typeof(DownloadsForm2), 8L);
        }
        private void OnDefaultProxyClick(object sender, EventArgs e)
        {
            // The none-proxy box is usable only while the default-proxy box is checked.
            this.noneProxyCheckBox.Enabled = this.defaultProxyCheckBox.Checked;
        }
        private void CheckSystemProxyAllowed()
        {
            // Both mouse and key input end here, so the restricted-state check runs whichever way
            // the box was toggled. The dialog is shown first, then the box is unchecked.
            if (RestrictedKind == this.sharedControls.statusIndicator.GetContext().currentState)
            {
                new PhotoDialog(PhotoDialog.DisplayMode.Compact).ShowDialog(this.sharedControls.statusIndicator.GetContext());
                this.noneProxyCheckBox.Checked = false;
            }
        }
        private void OnNoneProxyMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.CheckSystemProxyAllowed();
        }
        private void OnNoneProxyKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            this.CheckSystemProxyAllowed();
        }
        private void OnLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Any failure to start the process is shown to the user rather than thrown to the
                // caller.
                Process.Start(SettingsStore.DecodeString(2119982741, null, 0, 8), MainForm.GetDataFolder() + SettingsStore.DecodeString(2119982732, null, 7, 8));
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }
        public SettingsControl(App.Settings.RegistrySettings2 sds, TreePickerForm owner)
        {
            this.settings = sds;
            // The owner must be stored before any handler runs, because the none-proxy handlers
            // and GetValue read the state through it.
            this.sharedControls.statusIndicator = owner;
            this.InitializeComponent();
            // This must run after InitializeComponent, since it writes to the controls created
            // there.
            this.LoadValues();
            // Setting Checked from code does not raise Click. This call makes the enabled state of
            // the none-proxy box match the loaded default-proxy value.
            this.OnDefaultProxyClick(null, null);
            ControlStyler.ApplyFlatStyleToControls(this.Controls);
            GC.Collect();
        }
        private void LoadValues()
        {
            MainForm.ApplyReplacedText(this.confirmationCheckBox);
            MainForm.ApplyReplacedText(this.additionalTypesCheckBox);

            this.confirmationCheckBox.Checked = this.settings.Enabled;
            this.additionalTypesCheckBox.Checked = this.settings.ShowToolbar;
            this.sharedControls.loggingCheckBox.Checked = this.settings.SidebarVisible;
            this.sharedControls.autoSaveCheckBox.Checked = this.settings.IsFullScreen;
            this.sharedControls.enableCheckBox.Checked = this.settings.ShowStatusBar;
            defaultProxyCheckBox.Checked = this.settings.ShowGrid;
            this.noneProxyCheckBox.Checked = this.settings.ShowRuler;
            this.proxyServerCheckBox.Checked = this.settings.ShowScrollbars;
            this.sharedControls.pathTextBox.Text = this.settings.RecentFile;
            this.bypassListTextBox.Text = this.settings.SavedLayout;
            // The combo box has six items, so the stored state must cast to 0 through 5. Any other
            // value makes the SelectedIndex setter throw.
            this.proxyVersionComboBox.SelectedIndex = (int)this.settings.StartupState;
        }
        /// <summary>
        /// This reloads from the shared settings object and discards unsaved edits on the page.
        /// </summary>
        public void Reset()
        {
            LoadValues();
        }
        /// <summary>
        /// Writes every control back into the shared settings object and returns that same
        /// instance, not a copy.
        /// </summary>
        public object GetValue()
        {
            this.settings.Enabled = confirmationCheckBox.Checked;
            this.settings.ShowToolbar = additionalTypesCheckBox.Checked;
            this.settings.SidebarVisible = sharedControls.loggingCheckBox.Checked;
            this.settings.IsFullScreen = sharedControls.autoSaveCheckBox.Checked;
            this.settings.ShowStatusBar = sharedControls.enableCheckBox.Checked;
            this.settings.ShowGrid = defaultProxyCheckBox.Checked;
            // SelectedIndex is -1 when nothing is selected, and that -1 would be stored as the
            // state. LoadValues normally selects an item first.
            this.settings.StartupState = (App.Settings.RegistrySettings2.StateKey)this.proxyVersionComboBox.SelectedIndex;
            this.settings.RecentFile = this.sharedControls.pathTextBox.Text;
            // The proxy-server flag is saved as set only while its box is checked and the path
            // text differs from the looked-up value. Otherwise it is saved as false even when the
            // box is checked.
            this.settings.ShowScrollbars = this.proxyServerCheckBox.Checked && this.sharedControls.pathTextBox.Text != ChangeTracker.DecodeString(2104074320, 4, null, 'ý');
            this.settings.SavedLayout = this.bypassListTextBox.Text;
            // In the restricted state this always stores false, even if the box is still checked,
            // so the system-proxy option cannot be saved there.
            this.settings.ShowRuler = this.noneProxyCheckBox.Checked && RestrictedKind != this.sharedControls.statusIndicator.GetContext().currentState;
            return settings;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.sharedControls.components != null)
                {
                    this.sharedControls.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The arguments are cast to string, so a non-string argument throws InvalidCastException.
        /// </summary>
        internal static bool HasPrefix<T0, T1>(T1 text, T0 prefix, int key, short check) where T0 : class where T1 : class
        {
            return ((string)(object)text).StartsWith((string)(object)prefix);
        }
        internal static int GetPaddingBottom(ref Padding padding, short key, int check)
        {
            return padding.Bottom;
        }
        internal static string GetResourceString<T0, T1>(T1 manager, T0 name, short key, char check) where T0 : class where T1 : System.Resources.ResourceManager
        {
            return manager.GetString((string)(object)name);
        }
        internal static int GetArrayLength<T0>(T0 array, int dimension, int key, char check)
        {
            return ((Array)(object)array).GetLength(dimension);
        }

        internal static System.Reflection.PropertyInfo[] GetPublicProperties<T>(T type, System.Reflection.BindingFlags flags, int key1, int key2) where T : Type
        {
            if ((key1 ^ key2) != 7)
            {
                return null;
            }
            return type.GetProperties(flags);
        }
    }
}
