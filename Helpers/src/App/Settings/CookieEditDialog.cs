/*
 * A modal WinForms dialog for adding or editing one cookie stored in a
 * RegistryBackup.RegistryEntry. The parameterless constructor starts from a fresh entry, while the
 * other copies an existing entry's fields into four text boxes through LoadValues. When OK is
 * clicked, OnOkClick runs ValidateInput; only when every check passes does it write the trimmed
 * text back into the same entry and set DialogResult.OK, after which GetCookie hands that entry
 * back. One text box, three labels and both buttons are held in a shared FormControls object
 * rather than in fields of the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;

namespace App.Settings {
    public class CookieEditDialog : System.Windows.Forms.Form {
        public const string EmptyNameMessage				= "Enter a name for the cookie.";
        public const string InvalidNameStartMessage			= "The first character of a cookie name must not be the dollarsign($).";
        public const string InvalidNameCharsMessage			= "A cookie name must not contain any of these characters: equalsign(=), semicolon(;), comma(,), newline(\\n), return(\\r), and tab(\\t).";
        public const string InvalidValueCharsMessage		= "A cookie value must not contain any of these characters: semicolon(;) and comma(,).";
        public const string EmptyDomainMessage				= "Enter a domain for the cookie.";
        
		// UI Controls
		private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.Label pathLabel;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.TextBox domainTextBox;
        private System.Windows.Forms.TextBox cookiePathTextBox;
		private System.Windows.Forms.PictureBox iconPictureBox;
		// END - UI Controls

		// Data
		private RegistryBackup.RegistryEntry cookie;
		// END - Data
		private BrowserScanner.FormControls formControls = new BrowserScanner.FormControls();

        public CookieEditDialog() {
			InitializeComponent();
			// A new entry for Add, which OnOkClick fills and GetCookie returns.
			this.cookie = new RegistryBackup.RegistryEntry();
			LayoutHelper.ApplyLayout(ControlLocator.GetControl<Control>(this, 0x2cb, 0x2ed));
			GC.Collect();
		}

		/// <summary>
		/// The given entry is edited in place: OnOkClick writes into this same object, so after a
		/// successful OK the caller's entry already holds the new values, whether or not GetCookie
		/// is called. Cancel leaves it untouched.
		/// </summary>
		public CookieEditDialog(RegistryBackup.RegistryEntry cookie) {
			InitializeComponent();
			this.cookie = cookie;

			LoadValues();
			LayoutHelper.ApplyLayout(ControlLocator.GetControl<Control>(this, 0x1bb, 0x19d));
			GC.Collect();
		}

		/// <summary>
		/// InitializeResources must run first, because InitializeUIResources attaches tool tips to
		/// the text boxes that it creates.
		/// </summary>
		private void InitializeComponent() {
			InitializeResources();

			InitializeUIResources();
		}

		private void InitializeUIResources() {
			System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
			toolTip.SetToolTip(nameTextBox, StringLookup.DecodeString(null, 7, 1524088699, null));
			toolTip.SetToolTip(formControls.PathTextBox, ToolBarController.DecodeString(4, 1264502108, typeof(RegistryWriter)));
			toolTip.SetToolTip(domainTextBox, ExceptionMessages.DecodeString(0L, 315539202, 5));
			toolTip.SetToolTip(cookiePathTextBox, RegistryBackup.LookupString(2036989345, 'ø', 4, typeof(TextCutter.Range<,,>)));
		}

		private void InitializeResources() {
			groupBox = new System.Windows.Forms.GroupBox();
			iconPictureBox = new System.Windows.Forms.PictureBox();
			cookiePathTextBox = new System.Windows.Forms.TextBox();
			domainTextBox = new System.Windows.Forms.TextBox();
			formControls.PathTextBox = new System.Windows.Forms.TextBox();
			nameTextBox = new System.Windows.Forms.TextBox();
			pathLabel = new System.Windows.Forms.Label();
			formControls.InfoLabel = new System.Windows.Forms.Label();
			formControls.TitleLabel = new System.Windows.Forms.Label();
			formControls.StatusLabel = new System.Windows.Forms.Label();
			formControls.OkButton = new System.Windows.Forms.Button();
			formControls.CancelButton = new System.Windows.Forms.Button();
			// Layout is suspended while every child property is set, then resumed at the end with
			// false so no immediate layout pass is forced.
			groupBox.SuspendLayout();
			this.SuspendLayout();

			// The group holds the icon, the four text boxes and the four labels; the two buttons
			// go on the form itself further down.
			groupBox.Controls.AddRange(new Control[] { iconPictureBox, cookiePathTextBox, domainTextBox, formControls.PathTextBox, nameTextBox, pathLabel, formControls.InfoLabel, formControls.TitleLabel, formControls.StatusLabel });
			groupBox.FlatStyle = FlatStyle.System;
			groupBox.Location = new Point(10, 5);
			groupBox.Name = ConfigPanel.DecodeString(366545422, 5L, 1);
			groupBox.Size = new Size(360, 123);
			groupBox.TabIndex = 0;
			groupBox.TabStop = false;

			// No .resx: a blank icon.
			iconPictureBox.Image = new System.Drawing.Bitmap(32, 32);
			iconPictureBox.Location = new Point(8, 20);
			iconPictureBox.Name = ToolBarController.DecodeString(5, 1264501632, typeof(EventBinding.Entry));
			iconPictureBox.Size = new Size(32, 32);
			iconPictureBox.TabIndex = 8;
			iconPictureBox.TabStop = false;

			// The text boxes stack at x=104 in 22-pixel steps: name at y=20, path at 42, domain at
			// 64 and cookie path at 86. Their tab indices 4 to 7 follow the same top-to-bottom
			// order.
			cookiePathTextBox.Location = new Point(104, 86);
			cookiePathTextBox.Name = ExceptionMessages.DecodeString(10L, 315537452, 2);
			cookiePathTextBox.Size = new Size(240, 20);
			cookiePathTextBox.TabIndex = 7;
			cookiePathTextBox.Text = UrlFetchForm.DecodeString(4, 1848154105, 1);

			domainTextBox.Location = new Point(104, 64);
			domainTextBox.Name = ExceptionMessages.DecodeString(4L, 315537466, 2);
			domainTextBox.Size = new Size(240, 20);
			domainTextBox.TabIndex = 6;
			domainTextBox.Text = UrlFetchForm.DecodeString(5, 1848154104, 11);

			formControls.PathTextBox.Location = new Point(104, 42);
			formControls.PathTextBox.Name = ExceptionMessages.DecodeString(0L, 315537441, 4);
			formControls.PathTextBox.Size = new Size(240, 20);
			formControls.PathTextBox.TabIndex = 5;
			formControls.PathTextBox.Text = UrlFetchForm.DecodeString(7, 1848154106, 15);

			nameTextBox.Location = new Point(104, 20);
			nameTextBox.Name = TimedWebClient.DecodeString(1, 183008741, 7);
			nameTextBox.Size = new Size(240, 20);
			nameTextBox.TabIndex = 4;
			nameTextBox.Text = UrlFetchForm.DecodeString(6, 1848154107, 4);

			// The labels sit at x=48 beside the text boxes, from y=22 to y=88, with tab indices 0
			// to 3.
			pathLabel.Location = new Point(48, 88);
			pathLabel.Name = UrlFetchForm.DecodeString(4, 1848154007, 2);
			pathLabel.Size = new Size(32, 23);
			pathLabel.TabIndex = 3;
			pathLabel.Text = RegistryBackup.LookupString(2036989182, 'à', 5, typeof(MainForm.PassMode));

			formControls.InfoLabel.Location = new Point(48, 66);
			formControls.InfoLabel.Name = StringTable.DecodeString(typeof(SymmetricEncryptor.SymmetricCryptographyProviderEnum), 7, 606653285, 23);
			formControls.InfoLabel.Size = new Size(56, 23);
			formControls.InfoLabel.TabIndex = 2;
			formControls.InfoLabel.Text = StringLookup.DecodeString(null, 6, 1524088666, null);

			formControls.TitleLabel.Location = new Point(48, 44);
			formControls.TitleLabel.Name = SettingsControl.DecryptString(6, 645184912, 'é');
			formControls.TitleLabel.Size = new Size(48, 23);
			formControls.TitleLabel.TabIndex = 1;
			formControls.TitleLabel.Text = RegistryBackup.LookupString(2036989153, 'Ë', 2, typeof(CharFinder));

			formControls.StatusLabel.Location = new Point(48, 22);
			formControls.StatusLabel.Name = StringLookup.DecodeString(null, 6, 1524087750, null);
			formControls.StatusLabel.Size = new Size(48, 23);
			formControls.StatusLabel.TabIndex = 0;
			formControls.StatusLabel.Text = StringLookup.DecodeString(null, 3, 1524088659, null);

			// The OK button has no DialogResult of its own, so clicking it does not close the form
			// by itself; OnOkClick decides whether the dialog closes.
			formControls.OkButton.FlatStyle = FlatStyle.System;
			formControls.OkButton.Location = new Point(110, 136);
			formControls.OkButton.Name = TimedWebClient.DecodeString(11, 183008743, 8);
			formControls.OkButton.TabIndex = 1;
			formControls.OkButton.Text = ToolBarController.DecodeString(6, 1264501303, typeof(ControlText));
			formControls.OkButton.Click += new System.EventHandler(this.OnOkClick);

			// Setting DialogResult.Cancel here and making this the form's CancelButton below means
			// both a click and the Esc key close the dialog with Cancel.
			formControls.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			formControls.CancelButton.FlatStyle = FlatStyle.System;
			formControls.CancelButton.Location = new Point(205, 136);
			formControls.CancelButton.Name = Shared.LookupString(1132629167, null, 6);
			formControls.CancelButton.TabIndex = 2;
			formControls.CancelButton.Text = UrlFetchForm.DecodeString(7, 1848154018, 5);
			formControls.CancelButton.Click += new System.EventHandler(this.OnCancelClick);

			// Enter raises the OK button's Click, so validation also runs when the user confirms
			// from the keyboard.
			AcceptButton = formControls.OkButton;
			AutoScaleBaseSize = new Size(5, 13);
			CancelButton = formControls.CancelButton;
			ClientSize = new Size(382, 166);
			this.Controls.AddRange(new Control[] { formControls.CancelButton, formControls.OkButton, groupBox });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			this.Name = UrlFetchForm.DecodeString(1, 1848152716, 3);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			this.Text = StringLookup.DecodeString(null, 7, 1524088609, null);
			groupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Mapping used both here and in OnOkClick: Name to the name box, Path to the path box,
		/// Data to the domain box, Kind to the cookie path box.
		/// </summary>
		protected void LoadValues() {
			nameTextBox.Text = cookie.Name;
			formControls.PathTextBox.Text = cookie.Path;
			domainTextBox.Text = cookie.Data;
			cookiePathTextBox.Text = cookie.Kind;
		}

		/// <summary>
		/// Returns the same instance the dialog was built with or created. It holds the edited
		/// values only after OK passed validation.
		/// </summary>
		public RegistryBackup.RegistryEntry GetCookie() {
			return cookie;
		}

		/// <summary>
		/// Disposes the shared component container when it exists, before the base form releases
		/// its own controls.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && formControls.ComponentContainer != null) {
				formControls.ComponentContainer.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The text of the name, path and domain boxes is trimmed before it is checked, and the
		/// checks run in order. Only the first failure is reported; for example, a name of a=b
		/// together with a value of x;y reports only the name error. The cookie path box is not
		/// checked here.
		/// </summary>
		private bool ValidateInput() {
			string name = nameTextBox.Text.Trim();
			string value = formControls.PathTextBox.Text.Trim();
			string domain = domainTextBox.Text.Trim();
			string message = null;

			if (name == UrlFetchForm.DecodeString(7, 1848154106, 9)) {
				message = ExceptionMessages.DecodeString(9L, 315539384, 1);
			}
			else if (name[0] == '$') {
				message = StringLookup.DecodeString(null, 1, 1524088638, null);
			}
			else if (name.IndexOfAny(new char[] { '=', ';', ',', '\n', '\r', '\t' }) != -1) {
				message = Shared.LookupString(1132628467, null, 2);
			}
			else if (value.IndexOfAny(new char[] { ';', ',' }) != -1) {
				message = RegistryBackup.LookupString(2036989164, '\t', 4, typeof(MessageBoxHelper));
			}
			else if (domain.Equals(UrlFetchForm.DecodeString(8, 1848154101, 0))) {
				message = UrlFetchForm.DecodeString(7, 1848152704, 12);
			}

			// The message box is shown with no owner. Returning false makes OnOkClick stop before
			// anything is written to the entry.
			if (message != null) {
				MessageBox.Show(null, message, TimedWebClient.DecodeString(7, 183007913, 3), MessageBoxButtons.OK);
				return false;
			}
			return true;
		}

		private void OnOkClick(object sender, EventArgs e) {
			if (!this.ValidateInput()) {
				// DialogResult.None keeps the modal dialog open so the user can correct the input.
				DialogResult = DialogResult.None;
				return;
			}

			// The trimmed text is stored, matching what ValidateInput checked.
			cookie.Name = nameTextBox.Text.Trim();
			cookie.Path = formControls.PathTextBox.Text.Trim();
			cookie.Kind = cookiePathTextBox.Text.Trim();
			cookie.Data = domainTextBox.Text.Trim();
			// A non-empty cookie path is forced to start with a slash: docs becomes /docs, /docs
			// stays as it is, and an empty path stays empty.
			if (cookie.Kind.Length > 0 && cookie.Kind[0] != '/') {
				cookie.Kind = "/" + cookie.Kind;
			}
			DialogResult = DialogResult.OK;
		}

		private void OnCancelClick(object sender, EventArgs e) {
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Runs once, before the first instance is created or any static member is used.
		/// </summary>
		static CookieEditDialog() {
			OptionsPanel.EnsureResolverHooked();
		}

		/// <summary>
		/// Returns null unless key1 XOR key2 equals 0x51. For example, key1=0x50 and key2=0x01 give
		/// 0x51, so 0x51-0x51 is 0 and Enum.Parse runs on value cast to string. That parse is
		/// case-sensitive and throws if the name is not a member of enumType.
		/// </summary>
		internal static object ParseEnum<T0, T1>(T1 enumType, T0 value, short key1, int key2) where T0 : class where T1 : System.Type {
			if (((key1 ^ key2) - 0x51) != 0) {
				return null;
			}
			return Enum.Parse(enumType, (string)(object)value);
		}

		/// <summary>
		/// Sets ShowLines only when key1 XOR key2 equals 0x69; any other pair leaves the tree view
		/// unchanged without an error.
		/// </summary>
		internal static void SetTreeLines<T0>(T0 treeView, bool showLines, char key1, int key2) where T0 : System.Windows.Forms.TreeView {
			if (((key1 ^ key2) - 0x69) == 0) {
				treeView.ShowLines = showLines;
			}
		}

		/// <summary>
		/// The same kind of gate, with 0x54: IsBalloon changes only when key1 XOR key2 equals 0x54,
		/// for example key1=0x50 with key2 as the character whose code is 4.
		/// </summary>
		internal static void SetToolTipBalloon<T0>(T0 toolTip, bool isBalloon, int key1, char key2) where T0 : System.Windows.Forms.ToolTip {
			if (((key1 ^ key2) - 0x54) == 0) {
				toolTip.IsBalloon = isBalloon;
			}
		}

		/// <summary>
		/// TextAlign changes only when key1 XOR key2 equals 6, for example key1=2 and key2=4;
		/// otherwise the call has no effect.
		/// </summary>
		internal static void SetButtonTextAlign<T0>(T0 button, ContentAlignment alignment, short key1, int key2) where T0 : System.Windows.Forms.ButtonBase {
			if (((key1 ^ key2) - 6) == 0) {
				button.TextAlign = alignment;
			}
		}

		/// <summary>
		/// LayoutKind.Auto lets the runtime choose the field order, so this struct cannot be
		/// marshaled to unmanaged code.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		internal struct ColumnSet {
			internal System.Windows.Forms.ColumnHeader headerOne;
			internal System.Windows.Forms.ColumnHeader headerTwo;
			internal System.Windows.Forms.ColumnHeader headerThree;
			internal System.Windows.Forms.ColumnHeader headerFour;
			internal System.Windows.Forms.Button browseButton;
			internal FlatGroupBox details;
		}
    }
}
