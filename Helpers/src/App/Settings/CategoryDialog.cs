/*
 * A modal WinForms dialog for editing a category's name, space-separated file extensions and
 * folder. LoadCategory fills the three text boxes from an AppSettings, and BuildCategory reads
 * them back into a new AppSettings. The OK handler checks each field in turn and then confirms the
 * folder through EnsureFolderExists, which can offer to create it. The dialog only closes with OK
 * once every check passes.
 */
namespace App.Settings
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public partial class CategoryDialog : Form
    {
        private Button browseButton;
        public const string NameRequiredMessage = "Enter a name for the category.";
        private MainForm2 owner;
        public const string ExtensionRequiredMessage = "Enter one or more associated file extension for the category.";
        public const string FolderMissingMessage = "The folder does not exist. Do you want to create it?";
        private Button okButton;
        private RegistryWriter.ControlSet controls = new RegistryWriter.ControlSet();

        public CategoryDialog(MainForm2 owner)
        {
            // The owner is kept so that EnsureFolderExists can choose its caption based on whether
            // the owner is a MainForm2.
            this.owner = owner;
            this.InitializeComponent();
            Settings2.ShutdownApp(0x290, 0x2b9);
        }

        public CategoryDialog(AppSettings settings)
        {
            this.InitializeComponent();
            // InitializeComponent must run first because it creates the text boxes that
            // LoadCategory writes to; in the other order the first assignment would throw a
            // NullReferenceException.
            this.LoadCategory(settings);
            LayoutHelper.Apply(ControlLocator.Locate<Control>(this, 757, 723));
            GC.Collect();
        }

        public AppSettings BuildCategory()
        {
            // Extensions are split on single spaces, so "a  b" with two spaces gives three tags:
            // "a", "", "b". Only the folder text is trimmed.
            return new AppSettings { DataFolder = this.controls.NameTextBox.Text, Tags = this.controls.ExtensionsTextBox.Text.Split(new char[] { ' ' }), DefaultName = this.controls.FolderTextBox.Text.Trim() };
        }

        public void LoadCategory(AppSettings settings)
        {
            // A null settings leaves the text boxes as InitializeComponent set them.
            if (settings != null)
            {
                this.controls.NameTextBox.Text = settings.DataFolder;
                this.controls.ExtensionsTextBox.Text = string.Join(SettingsControl.DecryptString(5, 645184966, '"'), settings.Tags);
                this.controls.FolderTextBox.Text = settings.DefaultName;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Components is disposed only when the call comes from Dispose() rather than from a
            // finalizer.
            if (disposing && (this.controls.Components != null))
            {
                this.controls.Components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.controls.NameLabel = new Label();
            this.controls.NameTextBox = new TextBox();
            this.controls.ExtensionsLabel = new Label();
            this.controls.ExtensionsTextBox = new TextBox();
            this.controls.HintLabel = new Label();
            this.controls.FolderLabel = new Label();
            this.controls.FolderTextBox = new TextBox();
            this.browseButton = new Button();
            this.okButton = new Button();
            this.controls.CancelDialogButton = new Button();
            base.SuspendLayout();
            this.controls.NameLabel.Location = new Point(10, 10);
            this.controls.NameLabel.Name = StringLookup.GetString(null, 2, 1524087746, null);
            this.controls.NameLabel.Size = new Size(100, 14);
            this.controls.NameLabel.TabIndex = 0;
            this.controls.NameLabel.Text = SettingsControl.DecryptString(3, 645182833, 'O');
            this.controls.NameTextBox.Location = new Point(10, 0x1a);
            this.controls.NameTextBox.Name = StringTable.DecodeString(typeof(ContextTypes.ContextTypeA), 4, 606653306, 0x10);
            this.controls.NameTextBox.Size = new Size(350, 20);
            this.controls.NameTextBox.TabIndex = 1;
            this.controls.NameTextBox.Text = UrlFetchForm.DecodeString(2, 1848154111, 1);
            this.controls.ExtensionsLabel.Location = new Point(10, 0x38);
            this.controls.ExtensionsLabel.Name = RegistryBackup.LookupString(2036988591, '\u0086', 4, typeof(EventBinding.Entry));
            this.controls.ExtensionsLabel.Size = new Size(100, 14);
            this.controls.ExtensionsLabel.TabIndex = 2;
            this.controls.ExtensionsLabel.Text = SettingsControl.DecryptString(1, 645182787, '\u00B8');
            this.controls.ExtensionsTextBox.Location = new Point(10, 0x48);
            this.controls.ExtensionsTextBox.Name = TimedWebClient.DecodeString(19, 183009177, 7);
            this.controls.ExtensionsTextBox.Size = new Size(350, 20);
            this.controls.ExtensionsTextBox.TabIndex = 3;
            this.controls.ExtensionsTextBox.Text = UrlFetchForm.DecodeString(5, 1848154104, 5);
            this.controls.HintLabel.Location = new Point(10, 0x5e);
            this.controls.HintLabel.Name = SettingsControl.DecryptString(5, 645184915, 'n');
            this.controls.HintLabel.Size = new Size(0xd0, 14);
            this.controls.HintLabel.TabIndex = 4;
            this.controls.HintLabel.Text = SettingsControl.DecryptString(5, 645182805, '\u00B3');
            this.controls.FolderLabel.Location = new Point(10, 0x76);
            this.controls.FolderLabel.Name = TimedWebClient.DecodeString(14, 183009161, 3);
            this.controls.FolderLabel.Size = new Size(100, 14);
            this.controls.FolderLabel.TabIndex = 5;
            this.controls.FolderLabel.Text = ConfigPanel.DecodeString(366543861, 1L, 8);
            this.controls.FolderTextBox.Location = new Point(10, 0x86);
            this.controls.FolderTextBox.Name = SettingsControl.DecryptString(4, 645183762, '>');
            FileLineProcessor.ConfigureTextBox<TextBoxBase>(this.controls.FolderTextBox, true, 882, 793);
            this.controls.FolderTextBox.Size = new Size(0x146, 20);
            this.controls.FolderTextBox.TabIndex = 6;
            this.controls.FolderTextBox.Text = UrlFetchForm.DecodeString(8, 1848154101, 5);
            this.browseButton.FlatStyle = FlatStyle.System;
            this.browseButton.Location = new Point(340, 0x86);
            this.browseButton.Name = UrlFetchForm.DecodeString(3, 1848154000, 0);
            this.browseButton.Size = new Size(20, 20);
            this.browseButton.TabIndex = 7;
            this.browseButton.Text = StringLookup.GetString(null, 3, 1524087716, null);
            this.browseButton.Click += new EventHandler(this.OnBrowseClick);
            this.okButton.FlatStyle = FlatStyle.System;
            this.okButton.Location = new Point(200, 0xae);
            this.okButton.Name = Shared.LookupString(1132628182, null, 5);
            this.okButton.TabIndex = 8;
            this.okButton.Text = ToolBarController.DecodeString(5, 1264501300, typeof(CaptionText));
            this.okButton.Click += new EventHandler(this.OnOkClick);
            this.controls.CancelDialogButton.DialogResult = DialogResult.Cancel;
            this.controls.CancelDialogButton.FlatStyle = FlatStyle.System;
            this.controls.CancelDialogButton.Location = new Point(0x11d, 0xae);
            this.controls.CancelDialogButton.Name = TimedWebClient.DecodeString(24, 183008467, 5);
            this.controls.CancelDialogButton.TabIndex = 9;
            this.controls.CancelDialogButton.Text = UrlFetchForm.DecodeString(2, 1848154023, 4);
            this.controls.CancelDialogButton.Click += new EventHandler(this.OnCancelClick);
            base.AcceptButton = this.okButton;
            base.AutoScaleBaseSize = new Size(5, 13);
            base.CancelButton = this.controls.CancelDialogButton;
            base.ClientSize = new Size(0x174, 0xd1);
            base.Controls.AddRange(new Control[] { this.controls.CancelDialogButton, this.okButton, this.browseButton, this.controls.FolderTextBox, this.controls.FolderLabel, this.controls.HintLabel, this.controls.ExtensionsTextBox, this.controls.ExtensionsLabel, this.controls.NameTextBox, this.controls.NameLabel });
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            this.Name = ToolBarController.DecodeString(6, 1264503269, typeof(FlatGroupBox));
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = ConfigPanel.DecodeString(366543368, 13L, 0);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Returns true at once if the folder exists. Otherwise it asks Yes/No and returns false on
        /// No. If creation throws, it shows the formatted exception and returns false. When the
        /// owner is null, the `is MainForm2` test fails and the second caption is used.
        /// </summary>
        public static bool EnsureFolderExists(Form owner, string path)
        {
            string title;
            if (Directory.Exists(path))
            {
                return true;
            }
            if (owner is MainForm2)
            {
                title = StringTable.DecodeString(typeof(DownloadPresenter), 7, 606653383, 0x12);
            }
            else
            {
                title = ToolBarController.DecodeString(5, 1264503276, typeof(ResourceKeys));
            }
            if (DialogResult.Yes != MessageBox.Show(null, Shared.LookupString(1132627299, null, 4), title, MessageBoxButtons.YesNo))
            {
                return false;
            }
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception exception)
            {
                MessageBox.Show(null, ExceptionFormatter.Format<Exception>(exception, 0x2d2, '\u02C1'), title, MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The button's own DialogResult is Cancel as well, and Esc triggers it through the form's
        /// CancelButton.
        /// </summary>
        private void OnCancelClick(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            // Each failed check shows a message and returns before DialogResult is set, so the
            // modal dialog stays open for correction.
            if (RuleCollection.CompareStrings<string, string>(this.controls.NameTextBox.Text, UrlFetchForm.DecodeString(5, 1848154104, 12), 511, 415))
            {
                MessageBox.Show(this, TimedWebClient.DecodeString(1, 183006627, 1), StringTable.DecodeString(typeof(ToolBarController), 3, 606653379, 30), MessageBoxButtons.OK);
                return;
            }
            if (RuleCollection.CompareStrings<string, string>(this.controls.ExtensionsTextBox.Text, UrlFetchForm.DecodeString(3, 1848154110, 7), 644, 740))
            {
                MessageBox.Show(this, StringTable.DecodeString(typeof(ContextTypes), 6, 606650880, 7), StringTable.DecodeString(typeof(MessageKeys), 7, 606653383, 14), MessageBoxButtons.OK);
                return;
            }
            if (RuleCollection.CompareStrings<string, string>(this.controls.FolderTextBox.Text, UrlFetchForm.DecodeString(0, 1848154109, 8), 53, 85))
            {
                MessageBox.Show(this, ToolBarController.DecodeString(1, 1264503260, typeof(TreePickerForm)), StringTable.DecodeString(typeof(DynamicAccessorFactory), 0, 606653376, 0), MessageBoxButtons.OK);
                return;
            }
            // The folder is created from the trimmed text, which matches what BuildCategory
            // stores.
            if (!EnsureFolderExists(this.owner, this.controls.FolderTextBox.Text.Trim()))
            {
                return;
            }
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The static constructor runs OptionsPanel.EnsureResolverHooked once, before any member of
        /// this type is first used.
        /// </summary>
        static CategoryDialog()
        {
            OptionsPanel.EnsureResolverHooked();
        }
    }
}
