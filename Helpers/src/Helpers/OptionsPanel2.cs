/*
 * Edits a CharTable's dial-up settings: an enable flag, an entry chosen from the names RasApi
 * returns, a user name and password, and a retry count and delay. The constructor builds the
 * controls, fills the entry list, then copies the settings into them through Reset. GetValue
 * writes the controls back into the same CharTable the panel was given and returns it, so the
 * caller's object changes in place. The enable check box turns both group boxes on or off.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Helpers {
	public class OptionsPanel2 : System.Windows.Forms.UserControl, IDataProvider {
		internal static string DecodeString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

		private System.Windows.Forms.Label modeCaptionLabel;
		private System.Windows.Forms.Label hostCaptionLabel;
		private System.Windows.Forms.Label valueCaptionLabel;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private CharTable settings;
		private FlatGroupBox connectionGroup;
		private FlatGroupBox redialGroup;
		private TreePickerForm owner;
		private InputHelpers.ServerControls controls;

		static OptionsPanel2() {
			Record.Initialize();
		}

		public OptionsPanel2(CharTable settings, TreePickerForm owner) {
			this.settings = settings;
			this.owner = owner;
			this.InitializeComponent();

			this.LoadEntries();

			this.Reset();
			// Runs the handler by hand so the groups' enabled state matches the flag Reset just
			// loaded, since setting Checked may not raise CheckedChanged.
			this.OnEnableCheckChanged(null, null);

			InputHelpers.AttachKeyPressFilter(controls.PasswordValueBox);
			InputHelpers.AttachKeyPressFilter(controls.UserNameBox);
		}

		/// <summary>
		/// A null array leaves the combo empty, and null names are skipped.
		/// </summary>
		private void LoadEntries() {
			string[] entries = RasApi.GetEntryNames();
			if (entries != null) {
				for (int i = 0; i < entries.Length; i++) {
					string entry = entries[i];
					if (entry != null) {
						controls.ModeCombo.Items.Add(entry);
					}
				}
			}
		}

		/// <summary>
		/// Fields are written in order, so a failed parse leaves the earlier ones already changed;
		/// focus moves to each numeric box before it is parsed, leaving the failing box active
		/// after the message is shown and the exception rethrown.
		/// </summary>
		public object GetValue() {
			try {
				settings.Enabled = controls.EnableCheck.Checked;
				settings.EntryName = controls.ModeCombo.Text;
				settings.UserName = controls.HostBox.Text;
				settings.Password = controls.PortBox.Text;
				this.ActiveControl = controls.UserNameBox;
				settings.RetryCount = short.Parse(controls.UserNameBox.Text);
				this.ActiveControl = controls.PasswordValueBox;
				settings.RetryDelay = short.Parse(controls.PasswordValueBox.Text);
			}
			catch (Exception ex) {
				MessageBox.Show(this.owner, SettingsStore.DecodeString(2119983055, null, 3, 4), this.owner.Text, MessageBoxButtons.OK);
				throw ex;
			}
			return this.settings;
		}
		
		public void Reset() {
			controls.EnableCheck.Checked = this.settings.Enabled;
			controls.ModeCombo.Text = this.settings.EntryName;
			// HostBox is filled here only when the entry text matches this one value.
			if (controls.ModeCombo.Text == ChangeTracker.DecodeString(2104074320, 4, null, 'þ')) {
				controls.HostBox.Text = this.settings.UserName;
			}
			controls.PortBox.Text = this.settings.Password;
			controls.UserNameBox.Text = this.settings.RetryCount.ToString();
			controls.PasswordValueBox.Text = this.settings.RetryDelay.ToString();
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (this.components != null) {
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.controls.EnableCheck = new System.Windows.Forms.CheckBox();
			this.connectionGroup = new FlatGroupBox();
			this.controls.PortBox = new System.Windows.Forms.TextBox();
			this.controls.HostBox = new System.Windows.Forms.TextBox();
			this.controls.ModeCombo = new System.Windows.Forms.ComboBox();
			this.controls.HostLabel = new System.Windows.Forms.Label();
			hostCaptionLabel = new System.Windows.Forms.Label();
			modeCaptionLabel = new System.Windows.Forms.Label();
			this.redialGroup = new FlatGroupBox();
			this.controls.PasswordValueBox = new System.Windows.Forms.TextBox();
			this.controls.UserNameBox = new System.Windows.Forms.TextBox();
			valueCaptionLabel = new System.Windows.Forms.Label();
			this.controls.PasswordLabel = new System.Windows.Forms.Label();
			this.controls.UserLabel = new System.Windows.Forms.Label();
			this.controls.PortLabel = new System.Windows.Forms.Label();
			this.connectionGroup.SuspendLayout();
			this.redialGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// EnableCheck
			// 
			this.controls.EnableCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.controls.EnableCheck.Location = new System.Drawing.Point(10, 15);
			this.controls.EnableCheck.Name = ImageResources.DecryptString(7, 875231076, 'S');
			this.controls.EnableCheck.Size = new System.Drawing.Size(375, 24);
			this.controls.EnableCheck.TabIndex = 0;
			this.controls.EnableCheck.Text = SettingsStore.DecodeString(2119981486, null, 10, 1);
			this.controls.EnableCheck.CheckedChanged += new System.EventHandler(this.OnEnableCheckChanged);
			// 
			// connectionGroup
			// 
			this.connectionGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																		 this.controls.PortBox,
																		 this.controls.HostBox,
																		 this.controls.ModeCombo,
																		 this.controls.HostLabel,
																		 hostCaptionLabel,
																		 modeCaptionLabel});
			this.connectionGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.connectionGroup.Location = new System.Drawing.Point(10, 44);
			this.connectionGroup.Name = FileDownloader.AbortTransferException.ReadLookupString(1382832655, null, 5);
			this.connectionGroup.Size = new System.Drawing.Size(375, 116);
			this.connectionGroup.TabIndex = 1;
			this.connectionGroup.TabStop = false;
			this.connectionGroup.Text = SocketWebResponse.DecodeString(30, 28, 3, 1544755621);
			// 
			// PortBox
			// 
			this.controls.PortBox.Location = new System.Drawing.Point(115, 81);
			this.controls.PortBox.Name = ImageResources.DecryptString(0, 875230516, '¬');
			this.controls.PortBox.PasswordChar = '*';
			this.controls.PortBox.Size = new System.Drawing.Size(205, 20);
			this.controls.PortBox.TabIndex = 5;
			this.controls.PortBox.Text = ChangeTracker.DecodeString(2104074322, 6, null, 'É');
			// 
			// HostBox
			// 
			this.controls.HostBox.Location = new System.Drawing.Point(115, 51);
			this.controls.HostBox.Name = ProfileEditorForm.Decode(1869459854, 8L, 1, null);
			this.controls.HostBox.Size = new System.Drawing.Size(205, 20);
			this.controls.HostBox.TabIndex = 4;
			this.controls.HostBox.Text = ChangeTracker.DecodeString(2104074322, 6, null, 'É');
			// 
			// ModeCombo
			// 
			this.controls.ModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.controls.ModeCombo.Location = new System.Drawing.Point(115, 20);
			this.controls.ModeCombo.Name = SocketWebResponse.DecodeString(11, 31, 3, 1544756478);
			this.controls.ModeCombo.Size = new System.Drawing.Size(205, 21);
			this.controls.ModeCombo.TabIndex = 3;
			this.controls.ModeCombo.SelectedIndexChanged += new System.EventHandler(this.OnModeSelected);
			// 
			// HostLabel
			// 
			this.controls.HostLabel.Location = new System.Drawing.Point(10, 76);
			this.controls.HostLabel.Name = ChangeTracker.DecodeString(2104074392, 4, null, '®');
			this.controls.HostLabel.TabIndex = 2;
			this.controls.HostLabel.Text = ImageResources.DecryptString(2, 875231069, 'O');
			this.controls.HostLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// hostCaptionLabel
			// 
			hostCaptionLabel.Location = new System.Drawing.Point(10, 48);
			hostCaptionLabel.Name = MenuPresenter.ResolveString(7, typeof(SplashForm), 571027601, null);
			hostCaptionLabel.TabIndex = 1;
			hostCaptionLabel.Text = SymmetricEncryptor.GetCachedString(1, 15L, 231391460, 6);
			hostCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// modeCaptionLabel
			// 
			modeCaptionLabel.Location = new System.Drawing.Point(10, 20);
			modeCaptionLabel.Name = StringDecoder.LookupString(242928675, 2, typeof(TreePickerForm.PageKind), 0L);
			modeCaptionLabel.TabIndex = 0;
			modeCaptionLabel.Text = FileDownloader.AbortTransferException.ReadLookupString(1382831458, null, 7);
			modeCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// redialGroup
			// 
			this.redialGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																		 this.controls.PasswordValueBox,
																		 this.controls.UserNameBox,
																		 valueCaptionLabel,
																		 this.controls.PasswordLabel,
																		 this.controls.UserLabel,
																		 this.controls.PortLabel});
			this.redialGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.redialGroup.Location = new System.Drawing.Point(10, 170);
			this.redialGroup.Name = FileDownloader.AbortTransferException.ReadLookupString(1382832515, null, 1);
			this.redialGroup.Size = new System.Drawing.Size(375, 85);
			this.redialGroup.TabIndex = 2;
			this.redialGroup.TabStop = false;
			this.redialGroup.Text = ChangeTracker.DecodeString(2104076342, 6, null, '/');
			// 
			// PasswordValueBox
			// 
			this.controls.PasswordValueBox.Location = new System.Drawing.Point(221, 50);
			this.controls.PasswordValueBox.Name = ResourceHost.DecodeString(null, 1600164601, 'ø', 6);
			this.controls.PasswordValueBox.Size = new System.Drawing.Size(48, 20);
			this.controls.PasswordValueBox.TabIndex = 5;
			this.controls.PasswordValueBox.Text = ChangeTracker.DecodeString(2104074321, 5, null, '\u0003');
			// 
			// UserNameBox
			// 
			this.controls.UserNameBox.Location = new System.Drawing.Point(221, 20);
			this.controls.UserNameBox.Name = StringDecoder.LookupString(242929484, 0, typeof(ExceptionFormatter), 3L);
			this.controls.UserNameBox.Size = new System.Drawing.Size(48, 20);
			this.controls.UserNameBox.TabIndex = 4;
			this.controls.UserNameBox.Text = ChangeTracker.DecodeString(2104074324, 0, null, '[');
			// 
			// valueCaptionLabel
			// 
			valueCaptionLabel.Location = new System.Drawing.Point(274, 48);
			valueCaptionLabel.Name = FileDownloader.AbortTransferException.ReadLookupString(1382833525, null, 2);
			valueCaptionLabel.Size = new System.Drawing.Size(94, 23);
			valueCaptionLabel.TabIndex = 3;
			valueCaptionLabel.Text = MenuPresenter.ResolveString(6, typeof(HttpHelper.RequestContext), 571029829, null);
			valueCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PasswordLabel
			// 
			this.controls.PasswordLabel.Location = new System.Drawing.Point(10, 48);
			this.controls.PasswordLabel.Name = SocketWebResponse.DecodeString(1, 9, 1, 1544756464);
			this.controls.PasswordLabel.Size = new System.Drawing.Size(206, 23);
			this.controls.PasswordLabel.TabIndex = 2;
			this.controls.PasswordLabel.Text = ProfileEditorForm.Decode(1869461013, 2L, 5, null);
			this.controls.PasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// UserLabel
			// 
			this.controls.UserLabel.Location = new System.Drawing.Point(274, 20);
			this.controls.UserLabel.Name = StringDecoder.LookupString(242928671, 2, typeof(Base32Encoder), 5L);
			this.controls.UserLabel.Size = new System.Drawing.Size(94, 23);
			this.controls.UserLabel.TabIndex = 1;
			this.controls.UserLabel.Text = ProfileEditorForm.Decode(1869461108, 0L, 4, null);
			this.controls.UserLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PortLabel
			// 
			this.controls.PortLabel.Location = new System.Drawing.Point(10, 20);
			this.controls.PortLabel.Name = ChangeTracker.DecodeString(2104075037, 3, null, 'Ô');
			this.controls.PortLabel.Size = new System.Drawing.Size(206, 23);
			this.controls.PortLabel.TabIndex = 0;
			this.controls.PortLabel.Text = ProfileEditorForm.Decode(1869461067, 7L, 3, null);
			this.controls.PortLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// OptionsPanel2
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	this.redialGroup,
																	this.connectionGroup,
																	this.controls.EnableCheck});
			this.Name = SettingsStore.DecodeString(2119981442, null, 9, 4);
			this.Size = new System.Drawing.Size(400, 350);
			this.connectionGroup.ResumeLayout(false);
			this.redialGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void OnEnableCheckChanged(object sender, System.EventArgs e) {
			this.connectionGroup.Enabled = controls.EnableCheck.Checked;
			this.redialGroup.Enabled = controls.EnableCheck.Checked;
		}

		/// <summary>
		/// Choosing the stored entry again restores its saved user name and password; any other
		/// entry clears both boxes.
		/// </summary>
		private void OnModeSelected(object sender, System.EventArgs e) {
			if (controls.ModeCombo.Text == this.settings.EntryName) {
				controls.HostBox.Text = this.settings.UserName;
				controls.PortBox.Text = this.settings.Password;
			}
			else {
				controls.HostBox.Text = null;
				controls.PortBox.Text = null;
			}
		}
	}
}
