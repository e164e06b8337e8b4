/*
 * Shows one DownloadItem in a fixed-size dialog and lets the user edit some of its fields. The
 * constructor builds the controls, then PopulateControls copies the item into them. The controls
 * are split between the form's own fields and a shared InputHelpers.DialogControls holder.
 * OnOkClick writes the edited boxes back into the same item and asks the main form to refresh, and
 * GetSettings returns that item. The check box decides whether the login boxes can be edited and
 * whether they are saved. When the item has tags, an extra multi-line box appears and the bottom
 * button row and the form are moved down to make room.
 */
namespace Helpers
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Properties dialog for one DownloadItem; edits are written back to that same instance only
    /// when OK is clicked.
    /// </summary>
    public class ExportForm : Form
    {
        private PictureBox fileIcon;
        private TextBox fileNameBox;
        private Label typeLabel;
        private Label sizeLabel;
        private GroupBox separator1;
        private Label nameLabel;
        private Label creatorLabel;
        private GroupBox separator2;
        private Label loginUserLabel;
        private TextBox loginUserBox;
        private Label loginPasswordLabel;
        private TextBox loginPasswordBox;
        private Label startLabel;
        private TextBox startTimeBox;
        private Button startButton;
        private Button closeButton;
        private TextBox creatorBox;
        /// <summary>
        /// The item being edited; OK writes straight into this reference, so the caller sees
        /// changes without any copy.
        /// </summary>
        private DownloadItem item;
        private Label serverLabel;
        /// <summary>
        /// Supplies the dialog icon, the download manager used by the start button, and the display
        /// refresh after OK.
        /// </summary>
        private MainForm mainForm;
        private InputHelpers.DialogControls dialogControls;

        public ExportForm(DownloadItem item, MainForm mainForm)
        {
            // Must be created before InitializeComponent, which assigns the holder's controls; in
            // the other order those assignments would throw NullReferenceException.
            dialogControls = new InputHelpers.DialogControls();
            this.item = item;
            this.mainForm = mainForm;
            InitializeComponent();
            // Owner is not set yet inside the constructor, so CenterParent from the designer is
            // replaced with CenterScreen.
            if (Owner == null)
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
            // Runs after InitializeComponent because it writes into the controls and may move
            // buttons away from their designer positions.
            PopulateControls(item);
            Icon = mainForm.Icon;
            DownloadControls.BindStartButton(startButton, null, item);
            // Focus goes to the OK button so Enter saves straight away.
            ActiveControl = (Control)AcceptButton;
            GC.Collect();
        }

        /// <summary>
        /// A null item returns before touching anything, leaving the designer texts in place.
        /// </summary>
        public void PopulateControls(DownloadItem file)
        {
            if (file == null)
            {
                return;
            }
            // A missing or unreadable icon must not stop the dialog from opening, so any failure
            // leaves the picture empty.
            try
            {
                fileIcon.Image = ShellFileHelper.GetFileIcon(file.Group, false);
            }
            catch (Exception)
            {
            }

            fileNameBox.Text = file.Owner;
            dialogControls.NoteBox.Text = file.Name;
            dialogControls.UserBox.Text = file.Group;
            creatorBox.Text = file.Creator;
            // Joins the size with the progress text; when GetProgressText returns one particular
            // value, a fixed text takes the place of the wrapped progress part.
            dialogControls.TitleBox.Text = file.Size.ToString() + ProfileEditorForm.Decode(1869462406, 3L, 6, null)
                + (file.GetProgressText() == ChangeTracker.DecodeString(2104074323, 7, null, 'ê')
                    ? ChangeTracker.DecodeString(2104074323, 7, null, 'M')
                    : ProfileEditorForm.Decode(1869460224, 0L, 8, null) + file.GetProgressText() + SymmetricEncryptor.GetCachedString(5, 7L, 231394464, 5));
            // An Offset of -1 selects a fixed suffix; any other value is placed between two
            // strings, so 500 gives prefix + 500 + suffix.
            dialogControls.ValueBox.Text = file.GetSizeText()
                + (file.Offset == -1L
                    ? ChangeTracker.DecodeString(2104074321, 5, null, ';')
                    : SocketWebResponse.DecodeString(4, 13, 5, 1544754840) + file.Offset + MenuPresenter.ResolveString(8, typeof(MainForm6.EditMode), 571030696, null));
            dialogControls.DescriptionBox.Text = ShellFileHelper.GetFileTypeName(file.Group);
            startTimeBox.Text = file.GetStartTimeText();
            dialogControls.CommentBox.Text = file.GetEndTimeText();
            loginUserBox.Text = file.Publisher;
            loginPasswordBox.Text = file.Source;
            dialogControls.UrlBox.Text = file.Summary;
            dialogControls.ServerBox.Text = file.Hash;
            dialogControls.RememberCheck.Checked = file.IsResumable;
            // Called by hand because setting Checked to its current value raises no
            // CheckedChanged, and the login boxes' ReadOnly state must match it either way.
            OnRememberCheckChanged(null, null);
            // Only a finished download (Stopped, 7) has this button on.
            startButton.Enabled = file.State == DownloadItem.DownloadState.Stopped;
            // Hidden first on every call, so the two early returns below leave an item without
            // usable tags with no extra box.
            dialogControls.PasswordBox.Hide();
            // With no tags the extra text box stays hidden and the layout keeps its designer size.
            if (file.Tags == null)
            {
                return;
            }
            // A second specific Tags value also keeps the box hidden.
            if (file.Tags == ChangeTracker.DecodeString(2104074321, 5, null, '\u0015'))
            {
                return;
            }

            dialogControls.PasswordBox.Show();
            dialogControls.PasswordBox.Text = StringDecoder.LookupString(242927218, 5, typeof(MainForm.InvokeCallback), 8L) + file.Tags;
            // Width fills the form minus the left margin on both sides and 5 more pixels, so a box
            // at X=10 on a 450-wide form gets 450-20-5=425.
            dialogControls.PasswordBox.Width = Size.Width - dialogControls.PasswordBox.Location.X * 2 - 5;
            // The line count is read after the width is set, because wrapping depends on the width
            // and the height is derived from it.
            int lineCount = FontHelper.GetLineCount(dialogControls.PasswordBox.Handle);
            // Height is (font size + 5) truncated, times the line count: a 8.25pt font over 3
            // lines gives 13*3=39.
            dialogControls.PasswordBox.Height = (int)(dialogControls.PasswordBox.Font.Size + 5f) * lineCount;

            // The four bottom buttons are moved below the extra text box and the form grows by the
            // same amount, so nothing overlaps.
            int y = closeButton.Location.Y;
            // Top of the new button row: the bottom edge of the box plus a 15-pixel gap. With the
            // box at Y=406 and 39 high this is 460, so buttons at 407 move by 53 and the form
            // grows by 53.
            int height = dialogControls.PasswordBox.Location.Y + dialogControls.PasswordBox.Size.Height + 15;
            closeButton.Location = new Point(closeButton.Location.X, height);
            dialogControls.OkButton.Location = new Point(dialogControls.OkButton.Location.X, height);
            startButton.Location = new Point(startButton.Location.X, height);
            dialogControls.CancelButton.Location = new Point(dialogControls.CancelButton.Location.X, height);
            Height += height - y;
        }

        /// <summary>
        /// Returns the instance passed in whether or not OK was pressed; callers must check
        /// DialogResult to know if it was edited.
        /// </summary>
        public DownloadItem GetSettings()
        {
            return item;
        }

        protected override void Dispose(bool disposing)
        {
            // Only the holder's Components container is disposed here; the child controls are
            // released by base.Dispose through the Controls collection.
            if (disposing && dialogControls.Components != null)
            {
                dialogControls.Components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places every control at fixed pixel positions and wires the button handlers. closeButton
        /// carries DialogResult.Cancel and is the form's CancelButton, so Escape closes the dialog
        /// without saving.
        /// </summary>
        private void InitializeComponent()
        {
            fileIcon = new PictureBox();
            fileNameBox = new TextBox();
            dialogControls.Components2 = new GroupBox();
            typeLabel = new Label();
            dialogControls.DescriptionBox = new TextBox();
            dialogControls.DescriptionLabel = new Label();
            dialogControls.TitleBox = new TextBox();
            sizeLabel = new Label();
            dialogControls.ValueBox = new TextBox();
            separator1 = new GroupBox();
            dialogControls.ValueLabel = new Label();
            dialogControls.UserBox = new TextBox();
            dialogControls.BrowseButton = new Button();
            nameLabel = new Label();
            dialogControls.NoteBox = new TextBox();
            creatorLabel = new Label();
            creatorBox = new TextBox();
            dialogControls.NoteLabel = new Label();
            dialogControls.UrlBox = new TextBox();
            separator2 = new GroupBox();
            dialogControls.RememberCheck = new CheckBox();
            loginUserLabel = new Label();
            loginUserBox = new TextBox();
            loginPasswordLabel = new Label();
            loginPasswordBox = new TextBox();
            dialogControls.ActionsGroup = new GroupBox();
            startLabel = new Label();
            startTimeBox = new TextBox();
            dialogControls.StatusLabel = new Label();
            dialogControls.CommentBox = new TextBox();
            startButton = new Button();
            dialogControls.CancelButton = new Button();
            dialogControls.OkButton = new Button();
            closeButton = new Button();
            dialogControls.CredentialsGroup = new GroupBox();
            dialogControls.PasswordBox = new TextBox();
            serverLabel = new Label();
            dialogControls.ServerBox = new TextBox();
            dialogControls.TestButton = new Button();
            SuspendLayout();

            fileIcon.Location = new Point(10, 10);
            fileIcon.Name = StringDecoder.LookupString(242928677, 4, typeof(MainForm6.FileEntry), 14L);
            fileIcon.Size = new Size(32, 32);
            fileIcon.TabIndex = 0;
            fileIcon.TabStop = false;

            fileNameBox.BorderStyle = BorderStyle.None;
            fileNameBox.Location = new Point(88, 16);
            fileNameBox.Name = SocketWebResponse.DecodeString(0, 1, 2, 1544756479);
            fileNameBox.ReadOnly = true;
            fileNameBox.Size = new Size(347, 13);
            fileNameBox.TabIndex = 1;
            fileNameBox.Text = ChangeTracker.DecodeString(2104074320, 4, null, 'Õ');

            dialogControls.Components2.Location = new Point(10, 52);
            dialogControls.Components2.Name = StringDecoder.LookupString(242928661, 8, typeof(MainForm6.ConnectionMode), 6L);
            dialogControls.Components2.Size = new Size(425, 2);
            dialogControls.Components2.TabIndex = 2;
            dialogControls.Components2.TabStop = false;

            typeLabel.Location = new Point(10, 64);
            typeLabel.Name = MenuPresenter.ResolveString(8, typeof(ActionToolBar), 571027614, null);
            typeLabel.Size = new Size(76, 13);
            typeLabel.TabIndex = 3;
            typeLabel.Text = SymmetricEncryptor.GetCachedString(3, 13L, 231394485, 1);

            dialogControls.DescriptionBox.BorderStyle = BorderStyle.None;
            dialogControls.DescriptionBox.Location = new Point(88, 64);
            dialogControls.DescriptionBox.Name = ImageResources.DecryptString(0, 875231075, '\\');
            dialogControls.DescriptionBox.ReadOnly = true;
            dialogControls.DescriptionBox.Size = new Size(347, 13);
            dialogControls.DescriptionBox.TabIndex = 4;
            dialogControls.DescriptionBox.Text = ChangeTracker.DecodeString(2104074321, 5, null, '\u0001');

            dialogControls.DescriptionLabel.Location = new Point(10, 87);
            dialogControls.DescriptionLabel.Name = FileDownloader.AbortTransferException.ReadLookupString(1382833524, null, 3);
            dialogControls.DescriptionLabel.Size = new Size(76, 13);
            dialogControls.DescriptionLabel.TabIndex = 5;
            dialogControls.DescriptionLabel.Text = ImageResources.DecryptString(5, 875232789, '\u009B');

            dialogControls.TitleBox.BorderStyle = BorderStyle.None;
            dialogControls.TitleBox.Location = new Point(88, 87);
            dialogControls.TitleBox.Name = ChangeTracker.DecodeString(2104075039, 1, null, '\u009D');
            dialogControls.TitleBox.ReadOnly = true;
            dialogControls.TitleBox.Size = new Size(347, 13);
            dialogControls.TitleBox.TabIndex = 6;
            dialogControls.TitleBox.Text = ChangeTracker.DecodeString(2104074332, 8, null, ']');

            sizeLabel.Location = new Point(10, 110);
            sizeLabel.Name = ChangeTracker.DecodeString(2104074395, 7, null, 'Ø');
            sizeLabel.Size = new Size(76, 13);
            sizeLabel.TabIndex = 7;
            sizeLabel.Text = SymmetricEncryptor.GetCachedString(0, 15L, 231394502, 13);

            dialogControls.ValueBox.BorderStyle = BorderStyle.None;
            dialogControls.ValueBox.Location = new Point(88, 110);
            dialogControls.ValueBox.Name = SocketWebResponse.DecodeString(21, 10, 8, 1544756473);
            dialogControls.ValueBox.ReadOnly = true;
            dialogControls.ValueBox.Size = new Size(347, 13);
            dialogControls.ValueBox.TabIndex = 8;
            dialogControls.ValueBox.Text = ChangeTracker.DecodeString(2104074321, 5, null, '\u001D');

            separator1.Location = new Point(10, 133);
            separator1.Name = ProfileEditorForm.Decode(1869459849, 9L, 6, null);
            separator1.Size = new Size(425, 2);
            separator1.TabIndex = 9;
            separator1.TabStop = false;

            dialogControls.ValueLabel.Location = new Point(10, 145);
            dialogControls.ValueLabel.Name = SymmetricEncryptor.GetCachedString(3, 12L, 231391395, 15);
            dialogControls.ValueLabel.Size = new Size(76, 20);
            dialogControls.ValueLabel.TabIndex = 10;
            dialogControls.ValueLabel.Text = FileDownloader.AbortTransferException.ReadLookupString(1382830277, null, 2);
            dialogControls.ValueLabel.TextAlign = ContentAlignment.MiddleLeft;

            dialogControls.UserBox.Location = new Point(88, 145);
            dialogControls.UserBox.Name = ImageResources.DecryptString(3, 875229404, 'µ');
            dialogControls.UserBox.ReadOnly = true;
            dialogControls.UserBox.Size = new Size(278, 20);
            dialogControls.UserBox.TabIndex = 11;
            dialogControls.UserBox.Text = ChangeTracker.DecodeString(2104074320, 4, null, '\u000C');

            dialogControls.BrowseButton.FlatStyle = FlatStyle.System;
            dialogControls.BrowseButton.Location = new Point(371, 145);
            dialogControls.BrowseButton.Name = ImageResources.DecryptString(8, 875229373, '½');
            dialogControls.BrowseButton.Size = new Size(64, 20);
            dialogControls.BrowseButton.TabIndex = 12;
            dialogControls.BrowseButton.Text = SymmetricEncryptor.GetCachedString(1, 9L, 231394527, 11);
            dialogControls.BrowseButton.Click += new EventHandler(OnBrowseClick);

            nameLabel.Location = new Point(10, 175);
            nameLabel.Name = SettingsStore.DecodeString(2119982814, null, 11, 8);
            nameLabel.Size = new Size(76, 20);
            nameLabel.TabIndex = 13;
            nameLabel.Text = ResourceHost.DecodeString(null, 1600164783, 'è', 1);
            nameLabel.TextAlign = ContentAlignment.MiddleLeft;

            dialogControls.NoteBox.Location = new Point(88, 175);
            dialogControls.NoteBox.Name = ImageResources.DecryptString(6, 875226729, '²');
            dialogControls.NoteBox.Size = new Size(347, 20);
            dialogControls.NoteBox.TabIndex = 14;
            dialogControls.NoteBox.Text = ChangeTracker.DecodeString(2104074322, 6, null, '\u000C');

            creatorLabel.Location = new Point(10, 205);
            creatorLabel.Name = ResourceHost.DecodeString(null, 1600164675, '±', 6);
            creatorLabel.Size = new Size(76, 20);
            creatorLabel.TabIndex = 15;
            creatorLabel.Text = ImageResources.DecryptString(8, 875226732, 'ù');
            creatorLabel.TextAlign = ContentAlignment.MiddleLeft;

            creatorBox.Location = new Point(88, 205);
            creatorBox.Name = StringDecoder.LookupString(242927499, 2, typeof(LinkReader.LinkEnumerator), 15L);
            creatorBox.Size = new Size(347, 20);
            creatorBox.TabIndex = 16;
            creatorBox.Text = ChangeTracker.DecodeString(2104074325, 1, null, '\u0004');

            dialogControls.NoteLabel.Location = new Point(10, 277);
            dialogControls.NoteLabel.Name = StringDecoder.LookupString(242928227, 1, typeof(NumericHelper), 5L);
            dialogControls.NoteLabel.Size = new Size(76, 20);
            dialogControls.NoteLabel.TabIndex = 17;
            dialogControls.NoteLabel.Text = ChangeTracker.DecodeString(2104077341, 7, null, '6');
            dialogControls.NoteLabel.TextAlign = ContentAlignment.MiddleLeft;

            dialogControls.UrlBox.Location = new Point(88, 277);
            dialogControls.UrlBox.Name = SymmetricEncryptor.GetCachedString(1, 6L, 231392385, 4);
            dialogControls.UrlBox.Size = new Size(347, 20);
            dialogControls.UrlBox.TabIndex = 20;
            dialogControls.UrlBox.Text = ChangeTracker.DecodeString(2104074326, 2, null, 'x');

            separator2.Location = new Point(10, 235);
            separator2.Name = ResourceHost.DecodeString(null, 1600164343, 'ç', 1);
            separator2.Size = new Size(425, 2);
            separator2.TabIndex = 19;
            separator2.TabStop = false;

            dialogControls.RememberCheck.FlatStyle = FlatStyle.System;
            dialogControls.RememberCheck.Location = new Point(88, 247);
            dialogControls.RememberCheck.Name = SymmetricEncryptor.GetCachedString(4, 1L, 231392630, 11);
            dialogControls.RememberCheck.Size = new Size(60, 20);
            dialogControls.RememberCheck.TabIndex = 17;
            dialogControls.RememberCheck.Text = MenuPresenter.ResolveString(3, typeof(PhotoDialog), 571030606, null);
            dialogControls.RememberCheck.TextAlign = ContentAlignment.MiddleRight;
            dialogControls.RememberCheck.CheckedChanged += new EventHandler(OnRememberCheckChanged);

            loginUserLabel.Location = new Point(10, 247);
            loginUserLabel.Name = MenuPresenter.ResolveString(7, typeof(ControlStyler), 571028386, null);
            loginUserLabel.Size = new Size(76, 20);
            loginUserLabel.TabIndex = 21;
            loginUserLabel.Text = ChangeTracker.DecodeString(2104077321, 4, null, 'n');
            loginUserLabel.TextAlign = ContentAlignment.MiddleLeft;

            loginUserBox.Location = new Point(160, 247);
            loginUserBox.Name = ProfileEditorForm.Decode(1869459854, 6L, 8, null);
            loginUserBox.TabIndex = 18;
            loginUserBox.Text = ChangeTracker.DecodeString(2104074324, 0, null, '\u0083');

            loginPasswordLabel.Location = new Point(269, 247);
            loginPasswordLabel.Name = ResourceHost.DecodeString(null, 1600164678, '\u001A', 6);
            loginPasswordLabel.Size = new Size(64, 20);
            loginPasswordLabel.TabIndex = 23;
            loginPasswordLabel.Text = ImageResources.DecryptString(8, 875231063, 'X');
            loginPasswordLabel.TextAlign = ContentAlignment.MiddleLeft;

            loginPasswordBox.Location = new Point(335, 247);
            loginPasswordBox.Name = StringDecoder.LookupString(242928036, 0, typeof(Counter), 7L);
            loginPasswordBox.PasswordChar = '*';
            loginPasswordBox.TabIndex = 19;
            loginPasswordBox.Text = ChangeTracker.DecodeString(2104074323, 7, null, 'ç');

            dialogControls.ActionsGroup.Location = new Point(10, 337);
            dialogControls.ActionsGroup.Name = SymmetricEncryptor.GetCachedString(4, 2L, 231391999, 4);
            dialogControls.ActionsGroup.Size = new Size(425, 2);
            dialogControls.ActionsGroup.TabIndex = 25;
            dialogControls.ActionsGroup.TabStop = false;

            startLabel.Location = new Point(10, 349);
            startLabel.Name = StringDecoder.LookupString(242926628, 8, typeof(ႣႤႤ), 8L);
            startLabel.Size = new Size(76, 13);
            startLabel.TabIndex = 26;
            startLabel.Text = ResourceHost.DecodeString(null, 1600165702, '¡', 6);

            startTimeBox.BorderStyle = BorderStyle.None;
            startTimeBox.Location = new Point(88, 349);
            startTimeBox.Name = StringDecoder.LookupString(242927933, 3, typeof(FontHelper.ColorTypeRef), 9L);
            startTimeBox.ReadOnly = true;
            startTimeBox.Size = new Size(347, 13);
            startTimeBox.TabIndex = 27;
            startTimeBox.Text = ChangeTracker.DecodeString(2104074325, 1, null, ';');

            dialogControls.StatusLabel.Location = new Point(10, 372);
            dialogControls.StatusLabel.Name = ChangeTracker.DecodeString(2104075851, 5, null, 'L');
            dialogControls.StatusLabel.Size = new Size(76, 13);
            dialogControls.StatusLabel.TabIndex = 28;
            dialogControls.StatusLabel.Text = SymmetricEncryptor.GetCachedString(5, 0L, 231394543, 11);

            dialogControls.CommentBox.BorderStyle = BorderStyle.None;
            dialogControls.CommentBox.Location = new Point(88, 372);
            dialogControls.CommentBox.Name = ProfileEditorForm.Decode(1869460960, 10L, 6, null);
            dialogControls.CommentBox.ReadOnly = true;
            dialogControls.CommentBox.Size = new Size(347, 13);
            dialogControls.CommentBox.TabIndex = 29;
            dialogControls.CommentBox.Text = ChangeTracker.DecodeString(2104074321, 5, null, '>');

            startButton.FlatStyle = FlatStyle.System;
            startButton.Location = new Point(110, 407);
            startButton.Name = ResourceHost.DecodeString(null, 1600166066, 'P', 4);
            startButton.TabIndex = 31;
            startButton.Text = ImageResources.DecryptString(2, 875232818, '{');
            startButton.Click += new EventHandler(OnStartClick);

            dialogControls.CancelButton.FlatStyle = FlatStyle.System;
            dialogControls.CancelButton.Location = new Point(190, 407);
            dialogControls.CancelButton.Name = StringDecoder.LookupString(242928043, 0, typeof(TextSettings), 14L);
            dialogControls.CancelButton.TabIndex = 32;
            dialogControls.CancelButton.Text = MenuPresenter.ResolveString(1, typeof(ႣႥႰ), 571029486, null);
            dialogControls.CancelButton.Click += new EventHandler(OnOpenFolderClick);

            dialogControls.OkButton.FlatStyle = FlatStyle.System;
            dialogControls.OkButton.Location = new Point(280, 407);
            dialogControls.OkButton.Name = ProfileEditorForm.Decode(1869460966, 0L, 5, null);
            dialogControls.OkButton.TabIndex = 33;
            dialogControls.OkButton.Text = ProfileEditorForm.Decode(1869459847, 9L, 4, null);
            dialogControls.OkButton.Click += new EventHandler(OnOkClick);

            closeButton.DialogResult = DialogResult.Cancel;
            closeButton.FlatStyle = FlatStyle.System;
            closeButton.Location = new Point(360, 407);
            closeButton.Name = ResourceHost.DecodeString(null, 1600164755, '\'', 4);
            closeButton.TabIndex = 34;
            closeButton.Text = StringDecoder.LookupString(242928718, 3, typeof(StringDecoder), 11L);
            closeButton.Click += new EventHandler(OnCloseClick);

            dialogControls.CredentialsGroup.Location = new Point(10, 395);
            dialogControls.CredentialsGroup.Name = ResourceHost.DecodeString(null, 1600166074, 'Í', 7);
            dialogControls.CredentialsGroup.Size = new Size(425, 2);
            dialogControls.CredentialsGroup.TabIndex = 35;
            dialogControls.CredentialsGroup.TabStop = false;

            dialogControls.PasswordBox.BackColor = SystemColors.Control;
            dialogControls.PasswordBox.BorderStyle = BorderStyle.None;
            dialogControls.PasswordBox.Location = new Point(10, 406);
            dialogControls.PasswordBox.Multiline = true;
            dialogControls.PasswordBox.Name = ResourceHost.DecodeString(null, 1600166076, '1', 4);
            dialogControls.PasswordBox.ReadOnly = true;
            dialogControls.PasswordBox.Size = new Size(8, 13);
            dialogControls.PasswordBox.TabIndex = 30;
            dialogControls.PasswordBox.Text = ChangeTracker.DecodeString(2104074327, 3, null, '^');

            serverLabel.Location = new Point(10, 307);
            serverLabel.Name = SymmetricEncryptor.GetCachedString(4, 8L, 231392608, 11);
            serverLabel.Size = new Size(76, 20);
            serverLabel.TabIndex = 36;
            serverLabel.Text = FileDownloader.AbortTransferException.ReadLookupString(1382832663, null, 7);
            serverLabel.TextAlign = ContentAlignment.MiddleLeft;

            dialogControls.ServerBox.Location = new Point(88, 307);
            dialogControls.ServerBox.Name = SocketWebResponse.DecodeString(14, 23, 0, 1544757190);
            dialogControls.ServerBox.Size = new Size(278, 20);
            dialogControls.ServerBox.TabIndex = 21;
            dialogControls.ServerBox.Text = ChangeTracker.DecodeString(2104074326, 2, null, 'Q');

            dialogControls.TestButton.FlatStyle = FlatStyle.System;
            dialogControls.TestButton.Location = new Point(371, 307);
            dialogControls.TestButton.Name = StringDecoder.LookupString(242927502, 2, typeof(ProfileEditorForm), 15L);
            dialogControls.TestButton.Size = new Size(64, 20);
            dialogControls.TestButton.TabIndex = 22;
            dialogControls.TestButton.Text = StringDecoder.LookupString(242928004, 5, typeof(MainForm6.EditMode), 6L);
            dialogControls.TestButton.Click += new EventHandler(OnTestClick);

            AcceptButton = dialogControls.OkButton;
            AutoScaleBaseSize = new Size(5, 13);
            CancelButton = closeButton;
            ClientSize = new Size(444, 437);
            Controls.AddRange(new Control[] {
                dialogControls.TestButton,
                dialogControls.ServerBox,
                serverLabel,
                dialogControls.PasswordBox,
                dialogControls.CredentialsGroup,
                closeButton,
                dialogControls.OkButton,
                dialogControls.CancelButton,
                startButton,
                dialogControls.CommentBox,
                dialogControls.StatusLabel,
                startTimeBox,
                startLabel,
                dialogControls.ActionsGroup,
                loginPasswordBox,
                loginPasswordLabel,
                loginUserBox,
                loginUserLabel,
                dialogControls.RememberCheck,
                separator2,
                dialogControls.UrlBox,
                dialogControls.NoteLabel,
                creatorBox,
                creatorLabel,
                dialogControls.NoteBox,
                nameLabel,
                dialogControls.BrowseButton,
                dialogControls.UserBox,
                dialogControls.ValueLabel,
                separator1,
                dialogControls.ValueBox,
                sizeLabel,
                dialogControls.TitleBox,
                dialogControls.DescriptionLabel,
                dialogControls.DescriptionBox,
                typeLabel,
                dialogControls.Components2,
                fileNameBox,
                fileIcon });
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = SettingsStore.DecodeString(2119980530, null, 11, 2);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = MenuPresenter.ResolveString(2, typeof(MenuCheckHandler), 571030616, null);
            ResumeLayout(false);
        }

        /// <summary>
        /// The login boxes are editable only while the box is checked; OnOkClick uses the same
        /// check to decide whether to save them.
        /// </summary>
        private void OnRememberCheckChanged(object sender, EventArgs e)
        {
            loginUserBox.ReadOnly = !dialogControls.RememberCheck.Checked;
            loginPasswordBox.ReadOnly = !dialogControls.RememberCheck.Checked;
        }

        /// <summary>
        /// The dialog starts from the text currently in the path box; cancelling it changes
        /// nothing.
        /// </summary>
        private void OnBrowseClick(object sender, EventArgs e)
        {
            object dialog = ProfileEditorForm.CreateSaveDialog(item);
            ((SaveFileDialog)dialog).FileName = dialogControls.UserBox.Text;
            if (DialogResult.OK == ((SaveFileDialog)dialog).ShowDialog(this))
            {
                dialogControls.UserBox.Text = ((SaveFileDialog)dialog).FileName;
                // The name box follows the newly chosen path, so saving keeps name and path in
                // step.
                fileNameBox.Text = PathHelper.ToSafeKeyStrict(((SaveFileDialog)dialog).FileName, '\\');
            }
        }

        private void OnStartClick(object sender, EventArgs e)
        {
            // Acts on the main form's download manager, which is given no reference to this item;
            // the dialog stays open.
            mainForm.downloadManager.Start();
        }

        private void OnOpenFolderClick(object sender, EventArgs e)
        {
            // Opens the item's stored path (Group), not the text typed in the box; a new path only
            // becomes the item's after OK.
            DownloadMenuForm.OpenFileLocation(this, item.Group);
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            // Same outcome as Escape; nothing is written to the item.
            DialogResult = DialogResult.Cancel;
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            // Each editable box is copied back whether or not it changed.
            item.Group = dialogControls.UserBox.Text;
            item.Owner = fileNameBox.Text;
            item.Name = dialogControls.NoteBox.Text;
            item.Creator = creatorBox.Text;
            // A box equal to the placeholder text is saved as null, not as that text.
            item.Summary = dialogControls.UrlBox.Text == ChangeTracker.DecodeString(2104074332, 8, null, '\u001F') ? null : dialogControls.UrlBox.Text;
            item.Hash = dialogControls.ServerBox.Text == ChangeTracker.DecodeString(2104074322, 6, null, '\u0006') ? null : dialogControls.ServerBox.Text;
            item.IsResumable = dialogControls.RememberCheck.Checked;
            // Login fields are written back only while the check box is on; otherwise the stored
            // values are kept.
            if (dialogControls.RememberCheck.Checked)
            {
                item.Publisher = loginUserBox.Text;
                item.Source = loginPasswordBox.Text;
            }
            // The result is set before the main window refreshes, so the refresh already sees the
            // edited item.
            DialogResult = DialogResult.OK;
            mainForm.RefreshDisplay();
        }

        private void OnTestClick(object sender, EventArgs e)
        {
            // The fetched cookie string replaces whatever the box held.
            dialogControls.ServerBox.Text = UrlCookieForm.LoadCookies(item.Name, MainForm.CookieJar, true, this);
        }

        static ExportForm()
        {
            // Runs once, before the first ExportForm is created or any static member is used.
            Record.Initialize();
        }
    }
}
