/*
 * A settings page that edits a folder path, an enabled flag and a choice between a default and a
 * custom file location, all held in one shared UserSettings object. The constructor builds the
 * controls, copies the settings into them with LoadValue and then syncs the custom-path controls'
 * enabled state. CollectSettings goes the other way: it validates the typed paths, writes them
 * back into the same settings object and returns it. The static helpers at the end each act only
 * when their two numeric arguments pass a XOR check.
 */
using System;
using System.Data;
using System.Collections;
using System.Net;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace App.Settings
{
    public partial class FolderBrowserControl : System.Windows.Forms.UserControl, IConfigHost
    {
        #region struct

        public const string FolderPathMessage = "The folder path is incorrect\n\nTo select a folder, click Browse button.";

        #endregion

        #region variable

        FlatGroupBox folderGroupBox;
        System.Windows.Forms.Button folderButton;
        FlatGroupBox locationGroupBox;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Shared with the caller: LoadValue reads it, and CollectSettings writes to it and returns
        /// this same instance.
        /// </summary>
        UserSettings settings;
        private System.Windows.Forms.CheckBox enabledCheckBox;
        private System.Windows.Forms.RadioButton customPathRadioButton;

        private System.Windows.Forms.TextBox folderTextBox;
        private System.Windows.Forms.Label folderLabel;
        private System.Windows.Forms.RadioButton defaultPathRadioButton;
        private System.Windows.Forms.Button customPathBrowseButton;
        private System.Windows.Forms.TextBox customPathTextBox;
        private System.Windows.Forms.Label locationLabel;
        /// <summary>
        /// Used as the parent window of the error message box in SetFolderPath.
        /// </summary>
        private TreePickerForm owner;

        #endregion

        #region constructor

        /// <summary>
        /// The fields must be set before LoadValue runs, and InitializeComponent must run first so
        /// that the controls LoadValue fills already exist.
        /// </summary>
        public FolderBrowserControl(UserSettings settings, TreePickerForm owner)
        {
            this.settings = settings;
            this.owner = owner;

            InitializeComponent();
            LoadValue();
            // CheckedChanged only fires when the state changes, so the handler is called directly
            // to set the initial enabled state. It ignores both arguments, so nulls are accepted.
            RadioButton_CheckedChanged(null, null);
            LayoutHelper.Ⴈ(ControlLocator.Ⴍ<System.Windows.Forms.Control>(this, 788, 818));

            // Forces a full blocking garbage collection every time an instance is constructed.
            GC.Collect();
        }

        #endregion

        #region method

        /// <summary>
        /// 設定値をコントロールに反映する
        /// </summary>
        void LoadValue()
        {
            ControlText.Ⴃ<string, System.Windows.Forms.Control>(this.folderTextBox, settings.CustomPath, 739, 752);
            DialogControls.ႳႤ<System.Windows.Forms.CheckBox>(enabledCheckBox, settings.IsEnabled, 'ħ', 285);
            if (!settings.HasConfiguredPath())
            {
                // The custom path box is only filled from settings when HasConfiguredPath returns
                // false.
                ControlText.Ⴃ<string, System.Windows.Forms.Control>(this.customPathTextBox, settings.GetTrimmedPath(null), 118, 101);
            }
            OptionsPanel.SetCheckedState<System.Windows.Forms.RadioButton>(this.defaultPathRadioButton, settings.HasConfiguredPath(), 'ɘ', 535);

            // Keeps exactly one of the two radio buttons checked, whatever the line above left on
            // the default button.
            this.customPathRadioButton.Checked = !this.defaultPathRadioButton.Checked;
        }

        /// <summary>
        /// On failure it moves focus to the offending control, shows a message box owned by the
        /// owner form and rethrows, so the caller stops at that point.
        /// </summary>
        protected void SetFolderPath(string path, System.Windows.Forms.Control control)
            {
            try
            {
                LayoutPositioner.ArrayListHelper.Ⴐ(path);
            }
            catch (Exception ex)
            {
                this.ActiveControl = control;
                MessageBoxHelper.Ⴍ<string, System.Windows.Forms.IWin32Window, string>(this.owner, ToolBarController.DecodeString(5, 1264503256, typeof(DialogControls)), RegistryWriter.Ⴃ<System.Windows.Forms.Control>(this.owner, 931, 1015), System.Windows.Forms.MessageBoxButtons.OK, 660, 664);
                throw ex;
            }
        }

        public void RefreshBindings()
        {
            // Overwrites whatever the user typed with the values currently held in settings.
            LoadValue();
        }

        #endregion

        #region event

        /// <summary>
        /// 設定値を更新
        /// </summary>
        public object CollectSettings()
        {
            // If either SetFolderPath call throws, none of the assignments below run, so settings
            // stays unchanged.
            SetFolderPath(RegistryWriter.Ⴃ<System.Windows.Forms.Control>(this.folderTextBox, 775, 851), this.folderTextBox);
            if (ႷႣ.ႷႥ<System.Windows.Forms.RadioButton>(customPathRadioButton, '\u009D', 245))
            {
                SetFolderPath(RegistryWriter.Ⴃ<System.Windows.Forms.Control>(this.customPathTextBox, 802, 886), this.customPathTextBox);
            }

            settings.CustomPath = TextCutter.Ⴃ<string>(RegistryWriter.Ⴃ<System.Windows.Forms.Control>(this.folderTextBox, 459, 415), 734, 645);

            settings.IsEnabled = LinkExtractor.IsChecked<System.Windows.Forms.CheckBox>(enabledCheckBox, '\u0091', '×');

            // The default choice stores a fixed decoded string; the custom choice stores the
            // trimmed text of the read-only custom path box.
            settings.SetFilePath(this.defaultPathRadioButton.Checked ? UrlFetchForm.DecodeString(7, 1848154106, 3) : this.customPathTextBox.Text.Trim());

            return settings;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // components stays null unless something assigns it, so this only runs in that
                    // case.
                    RegistryBackup.DisposeComponent<System.ComponentModel.Container>(components, 790, '\u0327');
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Builds two group boxes at (10,10) and (10,115), each holding a label at (10,20). Only
        /// the default radio button gets a CheckedChanged handler. Both radio buttons share
        /// locationGroupBox, so switching between them changes the default button as well.
        /// </summary>
        private void InitializeComponent()
        {
            this.folderGroupBox = new FlatGroupBox();
            this.enabledCheckBox = new System.Windows.Forms.CheckBox();
            this.folderButton = new System.Windows.Forms.Button();
            this.folderTextBox = new System.Windows.Forms.TextBox();
            this.folderLabel = new System.Windows.Forms.Label();
            this.locationGroupBox = new FlatGroupBox();
            this.customPathRadioButton = new System.Windows.Forms.RadioButton();
            this.defaultPathRadioButton = new System.Windows.Forms.RadioButton();
            this.customPathBrowseButton = new System.Windows.Forms.Button();
            this.customPathTextBox = new System.Windows.Forms.TextBox();
            this.locationLabel = new System.Windows.Forms.Label();
            ExceptionFormatter.Ⴈ<System.Windows.Forms.Control>(this.folderGroupBox, 272, 'ă');
            ExceptionFormatter.Ⴈ<System.Windows.Forms.Control>(this.locationGroupBox, 427, 'Ƹ');
            LayoutHelper.Ⴀ<System.Windows.Forms.Control>(this, 269, 317);
            ProfileEditorForm.GetControlCollection<System.Windows.Forms.Control>(this.folderGroupBox, 356, 282).Add(this.enabledCheckBox);
            ProfileEditorForm.GetControlCollection<System.Windows.Forms.Control>(this.folderGroupBox, 688, 718).Add(this.folderButton);
            ProfileEditorForm.GetControlCollection<System.Windows.Forms.Control>(this.folderGroupBox, 890, 772).Add(this.folderTextBox);
            ProfileEditorForm.GetControlCollection<System.Windows.Forms.Control>(this.folderGroupBox, 1005, 915).Add(this.folderLabel);
            DownloadWorker.AsyncReadState.Ⴓ<System.Windows.Forms.GroupBox>(this.folderGroupBox, System.Windows.Forms.FlatStyle.Flat, 'ɜ', 621);
            LayoutPositioner.ArrayListHelper.Ⴃ<System.Windows.Forms.Control>(this.folderGroupBox, new System.Drawing.Point(10, 10), 'Φ', 962);
            Settings2.SetControlName<System.Windows.Forms.Control, string>(this.folderGroupBox, TimedWebClient.DecodeString(4, 183009181, 3), 'ƹ', 498);
            ControlsNamespace.SizeSetter.Ⴍ<System.Windows.Forms.Control>(this.folderGroupBox, new System.Drawing.Size(375, 95), 117, 61);
            Shared.ConfigureControl<System.Windows.Forms.Control>(this.folderGroupBox, 0, 101, 26);
            AppSettings.SetGroupBoxTabStop<System.Windows.Forms.GroupBox>(this.folderGroupBox, false, 'à', 139);
            ControlText.Ⴃ<string, System.Windows.Forms.Control>(this.folderGroupBox, StringTable.DecodeString(typeof(MainForm2.ႰႷႥ), 4, 606650401, 18), 1, 18);

            RegistryEntryStore.RegistryEntry.SetFlatStyle<System.Windows.Forms.ButtonBase>(this.enabledCheckBox, System.Windows.Forms.FlatStyle.System, 264, 378);
            LayoutPositioner.ArrayListHelper.Ⴃ<System.Windows.Forms.Control>(this.enabledCheckBox, new System.Drawing.Point(10, 63), '~', 26);
            Settings2.SetControlName<System.Windows.Forms.Control, string>(this.enabledCheckBox, StringLookup.Ⴓ(null, 2, 1524085309, null), 'ʒ', 729);
            ControlsNamespace.SizeSetter.Ⴍ<System.Windows.Forms.Control>(this.enabledCheckBox, new System.Drawing.Size(166, 24), 400, 472);
            Shared.ConfigureControl<System.Windows.Forms.Control>(this.enabledCheckBox, 3, 720, 687);
            ControlText.Ⴃ<string, System.Windows.Forms.Control>(this.enabledCheckBox, TimedWebClient.DecodeString(3, 183005964, 7), 940, 959);

            RegistryEntryStore.RegistryEntry.SetFlatStyle<System.Windows.Forms.ButtonBase>(this.folderButton, System.Windows.Forms.FlatStyle.System, 774, 884);
            LayoutPositioner.ArrayListHelper.Ⴃ<System.Windows.Forms.Control>(this.folderButton, new System.Drawing.Point(290, 63), 'è', 140);
            Settings2.SetControlName<System.Windows.Forms.Control, string>(this.folderButton, ConfigPanel.DecodeString(366545417, 4L, 6), '\u0360', 811);
            ControlsNamespace.SizeSetter.Ⴍ<System.Windows.Forms.Control>(this.folderButton, new System.Drawing.Size(75, 20), 359, 303);
            Shared.ConfigureControl<System.Windows.Forms.Control>(this.folderButton, 2, 694, 713);
            ControlText.Ⴃ<string, System.Windows.Forms.Control>(this.folderButton, StringLookup.Ⴓ(null, 4, 1524087768, null), 669, 654);
            MenuItemHandler.Ⴅ<System.Windows.Forms.Control, System.EventHandler>(this.folderButton, new System.EventHandler(this.FolderButton_Click), 257, 'ŀ');

            LayoutPositioner.ArrayListHelper.Ⴃ<System.Windows.Forms.Control>(this.folderTextBox, new System.Drawing.Point(10, 38), 'Ŋ', 302);
            Settings2.SetControlName<System.Windows.Forms.Control, string>(this.folderTextBox, SettingsControl.DecryptString(7, 645184925, 'Ý'), 'Ϸ', 956);
            FileLineProcessor.ConfigureTextBox<System.Windows.Forms.TextBoxBase>(this.folderTextBox, true, 446, 469);
            ControlsNamespace.SizeSetter.Ⴍ<System.Windows.Forms.Control>(this.folderTextBox, new System.Drawing.Size(355, 20), 631, 575);
            Shared.ConfigureControl<System.Windows.Forms.Control>(this.folderTextBox, 1, 50, 77);

            LayoutPositioner.ArrayListHelper.Ⴃ<System.Windows.Forms.Control>(this.folderLabel, new System.Drawing.Point(10, 20), 'ˡ', 645);
            Settings2.SetControlName<System.Windows.Forms.Control, string>(this.folderLabel, SettingsControl.DecryptString(5, 645184915, 't'), 'ȵ', 638);
            ControlsNamespace.SizeSetter.Ⴍ<System.Windows.Forms.Control>(this.folderLabel, new System.Drawing.Size(355, 13), 137, 193);
            Shared.ConfigureControl<System.Windows.Forms.Control>(this.folderLabel, 0, 139, 244);
            ControlText.Ⴃ<string, System.Windows.Forms.Control>(this.folderLabel, StringLookup.Ⴓ(null, 8, 1524085296, null), 78, 93);
            EncodingConverter.ႠႭ<System.Windows.Forms.Label>(this.folderLabel, System.Drawing.ContentAlignment.MiddleLeft, 723, '˾');

            ProfileEditorForm.GetControlCollection<System.Windows.Forms.Control>(this.locationGroupBox, 744, 662).Add(this.customPathRadioButton);
            ProfileEditorForm.GetControlCollection<System.Windows.Forms.Control>(this.locationGroupBox, 587, 565).Add(this.defaultPathRadioButton);
            ProfileEditorForm.GetControlCollection<System.Windows.Forms.Control>(this.locationGroupBox, 87, 41).Add(this.customPathBrowseButton);
            ProfileEditorForm.GetControlCollection<System.Windows.Forms.Control>(this.locationGroupBox, 196, 186).Add(this.customPathTextBox);
            ProfileEditorForm.GetControlCollection<System.Windows.Forms.Control>(this.locationGroupBox, 801, 863).Add(this.locationLabel);
            DownloadWorker.AsyncReadState.Ⴓ<System.Windows.Forms.GroupBox>(this.locationGroupBox, System.Windows.Forms.FlatStyle.Flat, '\u0304', 821);
            LayoutPositioner.ArrayListHelper.Ⴃ<System.Windows.Forms.Control>(this.locationGroupBox, new System.Drawing.Point(10, 115), ']', 57);
            Settings2.SetControlName<System.Windows.Forms.Control, string>(this.locationGroupBox, StringTable.DecodeString(typeof(RegistryHelper.RegistryHive), 3, 606653309, 27), 'ƶ', 509);
            ControlsNamespace.SizeSetter.Ⴍ<System.Windows.Forms.Control>(this.locationGroupBox, new System.Drawing.Size(375, 118), 863, 791);
            Shared.ConfigureControl<System.Windows.Forms.Control>(this.locationGroupBox, 1, 748, 659);
            AppSettings.SetGroupBoxTabStop<System.Windows.Forms.GroupBox>(this.locationGroupBox, false, 'ɋ', 544);
            ControlText.Ⴃ<string, System.Windows.Forms.Control>(this.locationGroupBox, ExceptionMessages.Ⴍ(15L, 315536337, 1), 130, 145);

            RegistryEntryStore.RegistryEntry.SetFlatStyle<System.Windows.Forms.ButtonBase>(this.customPathRadioButton, System.Windows.Forms.FlatStyle.System, 157, 239);
            LayoutPositioner.ArrayListHelper.Ⴃ<System.Windows.Forms.Control>(this.customPathRadioButton, new System.Drawing.Point(10, 62), 'Σ', 967);
            Settings2.SetControlName<System.Windows.Forms.Control, string>(this.customPathRadioButton, ToolBarController.DecodeString(5, 1264504705, typeof(FlatGroupBox)), 'd', 47);
            ControlsNamespace.SizeSetter.Ⴍ<System.Windows.Forms.Control>(this.customPathRadioButton, new System.Drawing.Size(355, 24), 354, 298);
            Shared.ConfigureControl<System.Windows.Forms.Control>(this.customPathRadioButton, 2, 95, 32);
            ControlText.Ⴃ<string, System.Windows.Forms.Control>(this.customPathRadioButton, SettingsControl.DecryptString(0, 645182485, 'i'), 132, 151);

            OptionsPanel.SetCheckedState<System.Windows.Forms.RadioButton>(this.defaultPathRadioButton, true, 'Ȱ', 639);
            RegistryEntryStore.RegistryEntry.SetFlatStyle<System.Windows.Forms.ButtonBase>(this.defaultPathRadioButton, System.Windows.Forms.FlatStyle.System, 13, 127);
            LayoutPositioner.ArrayListHelper.Ⴃ<System.Windows.Forms.Control>(this.defaultPathRadioButton, new System.Drawing.Point(10, 38), '˾', 666);
            Settings2.SetControlName<System.Windows.Forms.Control, string>(this.defaultPathRadioButton, ToolBarController.DecodeString(1, 1264504388, typeof(FileStorage)), 'X', 19);
            ControlsNamespace.SizeSetter.Ⴍ<System.Windows.Forms.Control>(this.defaultPathRadioButton, new System.Drawing.Size(355, 24), 626, 570);
            Shared.ConfigureControl<System.Windows.Forms.Control>(this.defaultPathRadioButton, 1, 704, 703);
            ႣႤ.Ⴜ<System.Windows.Forms.RadioButton>(this.defaultPathRadioButton, true, 'ʱ', 718);
            ControlText.Ⴃ<string, System.Windows.Forms.Control>(this.defaultPathRadioButton, SettingsControl.DecryptString(8, 645183463, ' '), 492, 511);
            this.defaultPathRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);

            this.customPathBrowseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.customPathBrowseButton.Location = new System.Drawing.Point(288, 86);
            this.customPathBrowseButton.Name = TimedWebClient.DecodeString(10, 183009162, 0);
            this.customPathBrowseButton.Size = new System.Drawing.Size(75, 20);
            this.customPathBrowseButton.TabIndex = 4;
            this.customPathBrowseButton.Text = StringLookup.Ⴓ(null, 8, 1524087764, null);
            this.customPathBrowseButton.Click += new System.EventHandler(this.CustomPathBrowseButton_Click);

            this.customPathTextBox.Location = new System.Drawing.Point(28, 86);
            this.customPathTextBox.Name = StringTable.DecodeString(typeof(DynamicAccessorFactory.ConstructorDelegate), 7, 606653285, 13);
            this.customPathTextBox.ReadOnly = true;
            this.customPathTextBox.Size = new System.Drawing.Size(255, 20);
            this.customPathTextBox.TabIndex = 3;

            this.locationLabel.Location = new System.Drawing.Point(10, 20);
            this.locationLabel.Name = RegistryBackup.LookupString(2036988591, '§', 4, typeof(StringTable));
            this.locationLabel.Size = new System.Drawing.Size(355, 13);
            this.locationLabel.TabIndex = 0;
            this.locationLabel.Text = SettingsControl.DecryptString(0, 645183425, 'f');
            this.locationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.Controls.Add(this.locationGroupBox);
            this.Controls.Add(this.folderGroupBox);
            this.Name = ConfigPanel.DecodeString(366543252, 1L, 3);
            this.Size = new System.Drawing.Size(400, 350);
            this.folderGroupBox.ResumeLayout(false);
            this.folderGroupBox.PerformLayout();
            this.locationGroupBox.ResumeLayout(false);
            this.locationGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            PopupBinder.Ⴗ<System.Windows.Forms.Control>(this.customPathTextBox, !ႷႣ.ႷႥ<System.Windows.Forms.RadioButton>(this.defaultPathRadioButton, 'Ɣ', 508), 609, 'Ȃ');
            // The browse button is simply kept in step with the text box, so both are enabled or
            // disabled together.
            this.customPathBrowseButton.Enabled = this.customPathTextBox.Enabled;
        }

        #endregion
        /// <summary>
        /// Runs once, before the first instance is created or any static member is used.
        /// </summary>
        static FolderBrowserControl()
        {
            OptionsPanel.EnsureResolverHooked();
        }

        internal static void SetCheckState<T0>(T0 checkBox, System.Windows.Forms.CheckState state, short key, short check) where T0 : System.Windows.Forms.CheckBox
        {
            // Acts only when check XOR key equals 96; for example key 0 with check 96 passes.
            if (((check ^ key) - 96) == 0)
                checkBox.CheckState = state;
        }

        internal static uint ParseUInt<T0>(T0 value, char key, short check) where T0 : class
        {
            // With a passing key, uint.Parse throws on text that is not a number or is larger than
            // uint.MaxValue; a failing key returns 0.
            if (((key ^ check) - 53) == 0)
                return uint.Parse((string)(object)value);
            return 0u;
        }

        internal static int GetCount<T0>(T0 collection, short key, short check) where T0 : System.Collections.CollectionBase
        {
            if (((check ^ key) - 96) == 0)
                return collection.Count;
            // A failing check returns 4 rather than the real count.
            return 4;
        }

        internal static System.Collections.IComparer GetListViewSorter<T0>(T0 listView, short key, int check) where T0 : System.Windows.Forms.ListView
        {
            if (((key ^ check) - 75) == 0)
                return listView.ListViewItemSorter;
            return null;
        }

        internal static void SetEnforceConstraints<T0>(T0 dataSet, bool value, short key, int check) where T0 : System.Data.DataSet
        {
            if (((key ^ check) - 75) == 0)
                dataSet.EnforceConstraints = value;
        }

        internal static bool ContainsHashKey<T0, T1>(T0 table, T1 key, char check, int salt) where T0 : System.Collections.Hashtable
        {
            if (((salt ^ check) - 20) == 0)
                return table.ContainsKey(key);
            return false;
        }

        internal static void SetRequestHeaders<T0, T1>(T0 request, T1 value, char key, int check) where T0 : System.Net.HttpWebRequest where T1 : class
        {
            // For example key 'A' (65) with check 85 gives 20, so selector 0 sets UserAgent; check
            // 84 gives 21, so selector 1 sets Accept. Any other value leaves the request
            // unchanged.
            int selector = (check ^ key) - 20;
            if (selector == 0)
                request.UserAgent = (string)(object)value;
            else if (selector == 1)
                request.Accept = (string)(object)value;
        }

        internal static void SetForeColor<T0>(T0 control, System.Drawing.Color color, char key, char check) where T0 : System.Windows.Forms.Control
        {
            if (((key ^ check) - 105) == 0)
                control.ForeColor = color;
        }

        internal static string GetRuntimeDirectory(char key, short check)
        {
            // Only when check XOR key equals 58 does this return the runtime's install directory;
            // otherwise it returns null.
            if (((check ^ key) - 58) == 0)
                return System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory();
            return null;
        }

    }
}
