/*
 * Provides a modal dialog for editing a download category made of a name, a list of file
 * extensions and a target folder. A constructor builds the controls through InitializeComponent
 * and, when given an AppSettings, copies its values into them through LoadCategory. The OK handler
 * checks the fields in order and may offer to create a missing folder through ConfirmCreateFolder
 * before it sets DialogResult to OK. The caller then reads the edited values back with
 * BuildCategory. The class also carries small static pass-through helpers that other code calls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace Helpers
{
    /// <summary>
    /// Dialog for editing a download category.
    /// </summary>
    public partial class CategoryForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The folder browser opens at whatever path is currently typed in groupBox. The box is
        /// only overwritten when the user confirms, so cancelling keeps the typed text.
        /// </summary>
        private void OnBrowseClicked(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = this.controls.groupBox.Text;
            if (dialog.ShowDialog(this) == DialogResult.OK)
                this.controls.groupBox.Text = dialog.SelectedPath;
        }

        /// <summary>
        /// Returns null unless key1 XOR key2 equals 116. Otherwise it lists the files in path that
        /// match searchPattern, and both arguments are cast to string first.
        /// </summary>
        internal static string[] GetFiles<T0, T1>(T0 path, T1 searchPattern, int key1, int key2) where T0 : class where T1 : class
        {
            if ((key1 ^ key2) != 116)
            {
                return null;
            }
            return System.IO.Directory.GetFiles((string)(object)path, (string)(object)searchPattern);
        }

        public const string NameRequiredMessage = "Enter a name for the category.";
        public const string ExtensionRequiredMessage = "Enter one or more associated file extension for the category.";
        public const string FolderMissingMessage = "The folder does not exist. Do you want to create it?";
        private System.Windows.Forms.TextBox extensionsTextBox;
        private System.Windows.Forms.Label extensionsHintLabel;
        private System.Windows.Forms.Button folderButton;
        private System.Windows.Forms.Button cancelButton;
        private System.ComponentModel.Container components;
        /// <summary>
        /// Several child controls live in this ControlSet rather than in their own fields, and so
        /// does the owner form stored in nameLabel. Every access goes through this.controls.
        /// </summary>
        private CookieDialog.ControlSet controls;

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used.
        /// </summary>
        static CategoryForm()
        {
            Record.Initialize();
        }

        public CategoryForm(MainForm owner)
        {
            // The value is stored before InitializeComponent runs. Later it is the owner passed to
            // ConfirmCreateFolder, which picks its prompt by the owner's type.
            this.controls.nameLabel = owner;
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
            ProfileEditorForm.ForceCollect('\u0275', 604);
        }
        /// <summary>
        /// This constructor never assigns controls.nameLabel, so the later ConfirmCreateFolder call
        /// gets whatever nameLabel holds. When that is null, the "is MainForm" test fails and the
        /// prompt that includes the folder path is used.
        /// </summary>
        public CategoryForm(AppSettings settings)
        {
            this.InitializeComponent();
            // Loading must follow InitializeComponent, because the text boxes it writes to are
            // only created there.
            this.LoadCategory(settings);
            // Styling runs after loading, on the controls gathered from the finished form.
            ControlStyler.ApplyFlatStyleToControls(BrowserScanner.GetControls<Control>(this, 35, '\u0006'));
            System.GC.Collect();
        }
        public AppSettings BuildCategory()
        {
            AppSettings settings = new AppSettings();
            // The values are read from the controls at call time, so this is meaningful only after
            // the OK checks have passed.
            settings.HostName = ControlHelper.TrimText<System.String>(RegistryHelper.GetControlText<Control>(this.controls.domainTextBox, 827, '\u0352'), 186, '\u009E');
            // The text is split on single spaces, so repeated spaces yield empty tokens. For
            // example, "zip  rar" becomes three entries: "zip", "" and "rar".
            settings.Tokens = ControlHelper.TrimText<System.String>(RegistryHelper.GetControlText<Control>(extensionsTextBox, 777, '\u0360'), 155, '\u00BF').Split(new char[] { ' ' });
            // Unlike the other two fields, the folder is trimmed directly from the Text property.
            settings.UserName = this.controls.groupBox.Text.Trim();
            return (settings);
        }
        public void LoadCategory(AppSettings settings)
        {
            // A null category leaves the fields with their InitializeComponent defaults.
            if (settings == null)
                return;
            // Each AppSettings field maps back to the same control BuildCategory reads it from, so
            // loading and building round-trip through the same three boxes.
            ControlHelper.SetText<System.String, Control>(this.controls.domainTextBox, settings.HostName, 694, 705);
            // The extension tokens are joined into one line with a looked-up separator so they can
            // be edited as text.
            ControlHelper.SetText<System.String, Control>(extensionsTextBox, EnvironmentChecks.JoinStrings<string>(StringDecoder.LookupString(242928795, 5, typeof(ResourceTypeD.TypeKey), 11L), settings.Tokens, 932, 993), 569, 590);
            this.controls.groupBox.Text = settings.UserName;
        }
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose. The finalizer path
            // skips them.
            if (disposing)
            {
                if (components != null)
                {
                    WebAndUiHelpers.DisposeContainer<System.ComponentModel.Container>(components, 14, 50);
                }
            }
            // The base form is disposed on both paths, whether or not the managed components were
            // released above.
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds ten controls stacked in one column from y 10 to y 134, with the two bottom
        /// buttons at y 174 in a 372 by 209 client area. folderButton is wired to OnBrowseClicked.
        /// browseButton is the AcceptButton and runs OnOkClicked, so Enter triggers validation.
        /// cancelButton is the CancelButton, carries DialogResult.Cancel and also runs
        /// OnCancelClicked.
        /// </summary>
        private void InitializeComponent()
        {
            this.controls.pathLabel = new System.Windows.Forms.Label();
            this.controls.domainTextBox = new System.Windows.Forms.TextBox();
            extensionsTextBox = new System.Windows.Forms.TextBox();
            this.controls.valueLabel = new System.Windows.Forms.Label();
            extensionsHintLabel = new System.Windows.Forms.Label();
            this.controls.domainLabel = new System.Windows.Forms.Label();
            this.controls.groupBox = new System.Windows.Forms.TextBox();
            folderButton = new System.Windows.Forms.Button();
            this.controls.browseButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            EntryRegistry.ShowControl<Control>(this, 54, 62);
            SettingsStore2.ApplyLocation<Control>(this.controls.pathLabel, new System.Drawing.Point(10, 10), 507, 426);
            CategoryView.SetControlName<string, Control>(this.controls.pathLabel, ChangeTracker.DecodeString(2104074399, 3, null, '\u00C2'), 210, '\u0082');
            PhotoDialog.ResizeControl<Control>(this.controls.pathLabel, new System.Drawing.Size(100, 14), 88, 49);
            ConfiguredWebClient.SetTabIndex<Control>(this.controls.pathLabel, 0, 365, '\u0138');
            ControlHelper.SetText<string, Control>(this.controls.pathLabel, ResourceHost.DecodeString(null, 1600165519, '\u00AA', 3), 380, 267);
            SettingsStore2.ApplyLocation<Control>(this.controls.domainTextBox, new System.Drawing.Point(10, 26), 687, 766);
            CategoryView.SetControlName<string, Control>(this.controls.domainTextBox, ChangeTracker.DecodeString(2104075030, 8, null, '\r'), 608, '\u0230');
            PhotoDialog.ResizeControl<Control>(this.controls.domainTextBox, new System.Drawing.Size(350, 20), 120, 17);
            ConfiguredWebClient.SetTabIndex<Control>(this.controls.domainTextBox, 1, 47, 'z');
            ControlHelper.SetText<string, Control>(this.controls.domainTextBox, ChangeTracker.DecodeString(2104074321, 5, null, '\u0007'), 338, 293);
            SettingsStore2.ApplyLocation<Control>(this.controls.valueLabel, new System.Drawing.Point(10, 56), 710, 663);
            CategoryView.SetControlName<string, Control>(this.controls.valueLabel, FileDownloader.AbortTransferException.ReadLookupString(1382833526, null, 1), 175, '\u00FF');
            PhotoDialog.ResizeControl<Control>(this.controls.valueLabel, new System.Drawing.Size(100, 14), 254, 151);
            ConfiguredWebClient.SetTabIndex<Control>(this.controls.valueLabel, 2, 66, '\u0017');
            ControlHelper.SetText<string, Control>(this.controls.valueLabel, ResourceHost.DecodeString(null, 1600165629, '\u00BE', 1), 311, 320);
            SettingsStore2.ApplyLocation<Control>(extensionsTextBox, new System.Drawing.Point(10, 72), 635, 554);
            CategoryView.SetControlName<string, Control>(extensionsTextBox, SocketWebResponse.DecodeString(25, 14, 1, 1544756464), 14, '^');
            PhotoDialog.ResizeControl<Control>(extensionsTextBox, new System.Drawing.Size(350, 20), 428, 453);
            ConfiguredWebClient.SetTabIndex<Control>(extensionsTextBox, 3, 850, '\u0307');
            ControlHelper.SetText<string, Control>(extensionsTextBox, ChangeTracker.DecodeString(2104074332, 8, null, '\u0098'), 286, 361);
            SettingsStore2.ApplyLocation<Control>(extensionsHintLabel, new System.Drawing.Point(10, 94), 387, 466);
            CategoryView.SetControlName<string, Control>(extensionsHintLabel, SocketWebResponse.DecodeString(30, 20, 6, 1544756475), 558, '\u027E');
            PhotoDialog.ResizeControl<Control>(extensionsHintLabel, new System.Drawing.Size(208, 14), 630, 543);
            ConfiguredWebClient.SetTabIndex<Control>(extensionsHintLabel, 4, 499, '\u01A6');
            ControlHelper.SetText<string, Control>(extensionsHintLabel, ResourceHost.DecodeString(null, 1600165606, 'w', 8), 731, 684);
            SettingsStore2.ApplyLocation<Control>(this.controls.domainLabel, new System.Drawing.Point(10, 118), 997, 948);
            CategoryView.SetControlName<string, Control>(this.controls.domainLabel, ImageResources.DecryptString(7, 875231076, '\u00C3'), 648, '\u02D8');
            PhotoDialog.ResizeControl<Control>(this.controls.domainLabel, new System.Drawing.Size(100, 14), 455, 430);
            ConfiguredWebClient.SetTabIndex<Control>(this.controls.domainLabel, 5, 362, '\u013F');
            ControlHelper.SetText<string, Control>(this.controls.domainLabel, ProfileEditorForm.Decode(1869461970, 5L, 4, null), 49, 70);
            SettingsStore2.ApplyLocation<Control>(this.controls.groupBox, new System.Drawing.Point(10, 134), 786, 835);
            CategoryView.SetControlName<string, Control>(this.controls.groupBox, StringDecoder.LookupString(242928034, 6, typeof(ChangeEventArgs), 0L), 821, '\u0365');
            OptionsPanel.ConfigureTextBox<System.Windows.Forms.TextBoxBase>(this.controls.groupBox, true, 304, 351);
            PhotoDialog.ResizeControl<Control>(this.controls.groupBox, new System.Drawing.Size(326, 20), 953, 976);
            ConfiguredWebClient.SetTabIndex<Control>(this.controls.groupBox, 6, 39, 'r');
            ControlHelper.SetText<string, Control>(this.controls.groupBox, ChangeTracker.DecodeString(2104074321, 5, null, '4'), 401, 486);
            UpdateChecker.ApplyFlatStyle<System.Windows.Forms.ButtonBase>(folderButton, System.Windows.Forms.FlatStyle.System, 140, 243);
            SettingsStore2.ApplyLocation<Control>(folderButton, new System.Drawing.Point(340, 134), 897, 976);
            CategoryView.SetControlName<string, Control>(folderButton, ProfileEditorForm.Decode(1869459852, 10L, 3, null), 529, '\u0241');
            PhotoDialog.ResizeControl<Control>(folderButton, new System.Drawing.Size(20, 20), 96, 9);
            ConfiguredWebClient.SetTabIndex<Control>(folderButton, 7, 636, '\u0229');
            ControlHelper.SetText<string, Control>(folderButton, SocketWebResponse.DecodeString(1, 21, 4, 1544756360), 811, 860);
            EnvironmentChecks.ShellInterop.AddClickHandler<System.EventHandler, Control>(folderButton, new System.EventHandler(this.OnBrowseClicked), 362, 327);
            UpdateChecker.ApplyFlatStyle<System.Windows.Forms.ButtonBase>(this.controls.browseButton, System.Windows.Forms.FlatStyle.System, 921, 998);
            SettingsStore2.ApplyLocation<Control>(this.controls.browseButton, new System.Drawing.Point(200, 174), 908, 989);
            CategoryView.SetControlName<string, Control>(this.controls.browseButton, StringDecoder.LookupString(242927928, 6, typeof(AuthTicket), 0L), 855, '\u0307');
            ConfiguredWebClient.SetTabIndex<Control>(this.controls.browseButton, 8, 572, '\u0269');
            ControlHelper.SetText<string, Control>(this.controls.browseButton, ProfileEditorForm.Decode(1869459842, 3L, 1, null), 44, 91);
            EnvironmentChecks.ShellInterop.AddClickHandler<System.EventHandler, Control>(this.controls.browseButton, new System.EventHandler(this.OnOkClicked), 456, 485);
            UserSettings.SetDialogResult<System.Windows.Forms.Button>(cancelButton, System.Windows.Forms.DialogResult.Cancel, '\u02CF', 660);
            UpdateChecker.ApplyFlatStyle<System.Windows.Forms.ButtonBase>(cancelButton, System.Windows.Forms.FlatStyle.System, 716, 691);
            cancelButton.Location = new System.Drawing.Point(285, 174);
            cancelButton.Name = StringDecoder.LookupString(242926633, 5, typeof(ResourceTypeD.DynamicTypeHolder), 5L);
            cancelButton.TabIndex = 9;
            cancelButton.Text = StringDecoder.LookupString(242928717, 0, typeof(EnvironmentChecks.ShellInterop.AssocFlags), 0L);
            cancelButton.Click += new System.EventHandler(this.OnCancelClicked);
            this.AcceptButton = this.controls.browseButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = cancelButton;
            this.ClientSize = new System.Drawing.Size(372, 209);
            System.Windows.Forms.Control.ControlCollection formControls = this.Controls;
            System.Windows.Forms.Control[] children;
            children = new System.Windows.Forms.Control[10];
            children[0] = cancelButton;
            children[1] = this.controls.browseButton;
            children[2] = folderButton;
            children[3] = this.controls.groupBox;
            children[4] = this.controls.domainLabel;
            children[5] = extensionsHintLabel;
            children[6] = extensionsTextBox;
            children[7] = this.controls.valueLabel;
            children[8] = this.controls.domainTextBox;
            children[9] = this.controls.pathLabel;
            formControls.AddRange(children);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ProfileEditorForm.Decode(1869461813, 8L, 8, null);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = ImageResources.DecryptString(7, 875231713, '\u00A8');
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Returns true when the folder already exists or was just created. Returns false when the
        /// user declines or creation throws, so callers can treat false as "stay here".
        /// </summary>
        public static bool ConfirmCreateFolder(System.Windows.Forms.Form owner, string folder)
        {
            if (ExceptionEventArgs.DirectoryExists<string>(folder, 565, 592))
                return (true);
            string message;
            // The prompt wording depends on whether the owner is a MainForm. Only the non-MainForm
            // branch passes the folder path into the message.
            if (owner is MainForm)
                message = ProfileEditorForm.Decode(1869459949, 3L, 4, null);
            else
                message = MenuPresenter.ResolveString(7, typeof(MessageDialog), 571030090, folder);
            // The prompt has no owner window and creates the folder only on Yes. Any other answer
            // falls to the else branch and returns false.
            if (DialogResult.Yes == WinFormsHelpers.ShowMessageBox<string, System.Windows.Forms.IWin32Window, string>(null, ChangeTracker.DecodeString(2104076771, 8, null, '\u00DD'), message, MessageBoxButtons.YesNo, 708, 763))
            {
                // A creation failure is reported to the user and turned into false rather than
                // propagated, so the dialog stays usable.
                try
                {
                    FontHelper.FontApplier.CreateDirectory(folder);
                }
                catch (System.Exception error)
                {
                    // The exception's message is shown to the user before false is returned.
                    WinFormsHelpers.ShowMessageBox<string, System.Windows.Forms.IWin32Window, string>(null, ComparerOps.GetMessage<System.Exception>(error, 760, 676), message, MessageBoxButtons.OK, 595, 620);
                    return (false);
                }
            }
            else return (false);
            // Reached only when the user agreed and CreateDirectory did not throw.
            return (true);
        }
        private void OnCancelClicked(object sender, EventArgs e)
        {
            // Closes the dialog explicitly with Cancel, in addition to the Cancel DialogResult
            // already set on the button.
            MenuController.CloseWithResult<System.Windows.Forms.Form>(this, DialogResult.Cancel, 787, 892);
        }
        private void OnOkClicked(object sender, EventArgs e)
        {
            // Each check compares the trimmed text, so input made only of spaces counts as empty.
            // The first failing field shows its message and stops the remaining checks.
            if (WrappedException.StringEquals<string, string>(ControlHelper.TrimText<string>(RegistryHelper.GetControlText<Control>(this.controls.domainTextBox, 604, '\u0235'), 577, '\u0265'), ChangeTracker.DecodeString(2104074326, 2, null, '2'), 744, 704))
            {
                WinFormsHelpers.ShowMessageBox<string, System.Windows.Forms.IWin32Window, string>(this, ProgramList.DecodeString(2119981238, null, 9, 6), ProfileEditorForm.Decode(1869459946, 15L, 3, null), MessageBoxButtons.OK, 360, 343);
                return;
            }
            if (WrappedException.StringEquals<string, string>(ControlHelper.TrimText<string>(RegistryHelper.GetControlText<Control>(extensionsTextBox, 117, '\u001C'), 189, '\u0099'), ChangeTracker.DecodeString(2104074323, 7, null, '\u001A'), 805, 781))
            {
                WinFormsHelpers.ShowMessageBox<string, System.Windows.Forms.IWin32Window, string>(this, ProgramList.DecodeString(2119981205, null, 11, 6), ProfileEditorForm.Decode(1869459950, 3L, 7, null), MessageBoxButtons.OK, 983, 1000);
                return;
            }
            if (WrappedException.StringEquals<string, string>(ControlHelper.TrimText<string>(RegistryHelper.GetControlText<Control>(this.controls.groupBox, 482, '\u018B'), 838, '\u0362'), ChangeTracker.DecodeString(2104074320, 4, null, '\u00C2'), 871, 847))
            {
                // This check calls MessageBox.Show directly, but it uses the same caption lookup
                // as the first check.
                System.Windows.Forms.MessageBox.Show(this, ProfileEditorForm.Decode(1869461812, 6L, 7, null), ProfileEditorForm.Decode(1869459946, 15L, 3, null), System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }
            // The folder is checked last, so creation is only offered once the name and extensions
            // are filled in. A false result keeps the dialog open with the entered values.
            if (!ConfirmCreateFolder(this.controls.nameLabel, (this.controls.groupBox.Text.Trim())))
                return;
            // Setting DialogResult closes a modal dialog. Every earlier failed check returns
            // before this point, so OK is only reported for a complete category.
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// The key and salt parameters are not used by this method, and the same holds for the
        /// helpers below.
        /// </summary>
        internal static string ConcatFour<T0, T1, T2, T3>(T1 first, T3 second, T0 third, T2 fourth, short key, int salt) where T0 : class where T1 : class where T2 : class where T3 : class
        {
            // Arguments that are not strings become null under "as", and Concat treats null as
            // empty. So for example ("a", 5, "b", null) yields "ab".
            return string.Concat(first as string, second as string, third as string, fourth as string);
        }
        /// <summary>
        /// In WinForms, setting CheckState also updates Checked. Unchecked gives false, while
        /// Checked and Indeterminate both give true.
        /// </summary>
        internal static void SetCheckState<T0>(T0 box, System.Windows.Forms.CheckState state, short key, char salt) where T0 : System.Windows.Forms.CheckBox
        {
            box.CheckState = state;
        }
        /// <summary>
        /// Returns the table's own row collection, so rows added or removed through it change the
        /// table itself.
        /// </summary>
        internal static System.Data.DataRowCollection GetRows<T0>(T0 table, short key, int salt) where T0 : System.Data.DataTable
        {
            return table.Rows;
        }
        internal static void ResumeControlLayout<T0>(T0 control, int key, int salt) where T0 : System.Windows.Forms.Control
        {
            // The parameterless ResumeLayout performs any layout that was pending while layout was
            // suspended.
            control.ResumeLayout();
        }
        internal static int GetImageWidth<T0>(T0 image, int key, int salt) where T0 : System.Drawing.Image
        {
            // Width is the image's size in pixels.
            return image.Width;
        }
    }
}
