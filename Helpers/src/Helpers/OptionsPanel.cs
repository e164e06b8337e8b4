using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Helpers
{
	/// <summary>
	/// Options page with grouped check boxes that edit the application settings.
	/// </summary>
	public class OptionsPanel : System.Windows.Forms.UserControl, IDataProvider
	{
		private FlatGroupBox primaryGroup;
		private FlatGroupBox middleGroup;
		private FlatGroupBox secondaryGroup;
		private FlatGroupBox bottomGroup;
		private System.Windows.Forms.CheckBox restrictedCheckA;
		private System.Windows.Forms.CheckBox restrictedCheckB;
		private System.Windows.Forms.CheckBox enableCheck;
		private System.Windows.Forms.CheckBox middleCheck;
		private System.Windows.Forms.CheckBox secondaryCheckA;
		private System.Windows.Forms.CheckBox secondaryCheckB;
		private System.Windows.Forms.CheckBox trayIconCheck;
		private System.Windows.Forms.CheckBox bottomCheckB;
		private System.Windows.Forms.CheckBox bottomCheckC;
		private ListItemAccess settings;
		private TreePickerForm optionsDialog;
		private System.ComponentModel.Container components;

		internal static void EnsureResolverHooked() => Record.Initialize();

		static OptionsPanel()
		{
			Record.Initialize();
		}

		/// <summary>
		/// Initialize the options page.
		/// </summary>
		/// <param name="settings">Settings edited by this page.</param>
		/// <param name="dialog">Options dialog that hosts this page.</param>
		public OptionsPanel(ListItemAccess settings, TreePickerForm dialog)
		{
			this.settings = settings;
			optionsDialog = dialog;

			this.InitializeComponent();
			// Runs after InitializeComponent, because the designer starts every box as checked;
			// loading overwrites those defaults.
			this.LoadSettings();

			ControlStyler.ApplyFlatStyleToControls(this.Controls);

			GC.Collect();
		}


		/// <summary>
		/// Copy the settings into the check boxes.
		/// </summary>
		private void LoadSettings()
		{
			secondaryCheckB.Checked = settings.SecondaryOptionB;
			secondaryCheckA.Checked = settings.SecondaryOptionA;
			// The settings store these two as "Disabled" flags, so the check box shows the negated
			// value.
			restrictedCheckA.Checked = !settings.RestrictedOptionADisabled;
			restrictedCheckB.Checked = !settings.RestrictedOptionBDisabled;
			enableCheck.Checked = settings.MiddleOptionEnabled;
			middleCheck.Checked = settings.MiddleOption;
			bottomCheckC.Checked = settings.BottomOptionC;
			trayIconCheck.Checked = settings.ShowTrayIcon;
			bottomCheckB.Checked = settings.BottomOptionB;
		}


		/// <summary>
		/// Reload the check boxes from the settings.
		/// </summary>
		public void Reset()
		{
			// Drops any unsaved edits on the page.
			this.LoadSettings();
		}


		/// <summary>
		/// Store the check boxes in the settings.
		/// </summary>
		/// <returns>The updated settings.</returns>
		public object GetValue()
		{
			// Limited edition: both restricted options are always stored as disabled, whatever
			// their check boxes show. The settings hold "Disabled" flags, so a checked box is
			// stored as false.
			settings.RestrictedOptionADisabled = MainForm.ItemKind.Unregistered == optionsDialog.GetContext().currentState || !restrictedCheckA.Checked;
			settings.RestrictedOptionBDisabled = MainForm.ItemKind.Unregistered == optionsDialog.GetContext().currentState || !restrictedCheckB.Checked;
			settings.SecondaryOptionB = secondaryCheckB.Checked;
			settings.SecondaryOptionA = secondaryCheckA.Checked;
			settings.MiddleOptionEnabled = enableCheck.Checked;
			settings.MiddleOption = middleCheck.Checked;
			settings.BottomOptionC = bottomCheckC.Checked;
			settings.ShowTrayIcon = trayIconCheck.Checked;
			// Applied right away rather than on the next start, so the tray icon matches the saved
			// choice.
			optionsDialog.GetContext().trayIcon.Visible = settings.ShowTrayIcon;

			// With no tray icon to restore it from, the main window is brought back so it stays
			// reachable.
			if (!settings.ShowTrayIcon)
			{
				optionsDialog.GetContext().RestoreWindow();
			}

			// Stored after the tray handling; the order has no effect on this value.
			settings.BottomOptionB = bottomCheckB.Checked;

			// Returns the same instance that was passed to the constructor, now updated in place.
			return settings;
		}

		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Owned components are released only on an explicit Dispose, not from the finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.primaryGroup = new FlatGroupBox();
			this.restrictedCheckB = new System.Windows.Forms.CheckBox();
			this.restrictedCheckA = new System.Windows.Forms.CheckBox();
			this.middleGroup = new FlatGroupBox();
			this.middleCheck = new System.Windows.Forms.CheckBox();
			this.enableCheck = new System.Windows.Forms.CheckBox();
			this.secondaryGroup = new FlatGroupBox();
			this.secondaryCheckB = new System.Windows.Forms.CheckBox();
			this.secondaryCheckA = new System.Windows.Forms.CheckBox();
			this.bottomGroup = new FlatGroupBox();
			this.bottomCheckC = new System.Windows.Forms.CheckBox();
			this.bottomCheckB = new System.Windows.Forms.CheckBox();
			this.trayIconCheck = new System.Windows.Forms.CheckBox();
			this.primaryGroup.SuspendLayout();
			this.middleGroup.SuspendLayout();
			this.secondaryGroup.SuspendLayout();
			this.bottomGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// primaryGroup
			// 
			this.primaryGroup.Controls.AddRange(new System.Windows.Forms.Control[] { this.restrictedCheckB, this.restrictedCheckA });
			this.primaryGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.primaryGroup.Location = new System.Drawing.Point(10, 10);
			this.primaryGroup.Name = ImageResources.DecryptString(7, 875231076, '\u0083');
			this.primaryGroup.Size = new System.Drawing.Size(375, 68);
			this.primaryGroup.TabIndex = 0;
			this.primaryGroup.TabStop = false;
			this.primaryGroup.Text = SettingsStore.DecodeString(2119982258, null, 6, 0);
			// 
			// restrictedCheckB
			// 
			this.restrictedCheckB.Checked = true;
			this.restrictedCheckB.CheckState = System.Windows.Forms.CheckState.Checked;
			this.restrictedCheckB.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.restrictedCheckB.Location = new System.Drawing.Point(10, 43);
			this.restrictedCheckB.Name = StringDecoder.LookupString(242928037, 1, typeof(ControlHelper), 4L);
			this.restrictedCheckB.Size = new System.Drawing.Size(355, 18);
			this.restrictedCheckB.TabIndex = 2;
			this.restrictedCheckB.Text = MenuPresenter.ResolveString(3, typeof(RecordSet), 571029189, null);
			this.restrictedCheckB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.restrictedCheckB_KeyDown);
			this.restrictedCheckB.MouseDown += new System.Windows.Forms.MouseEventHandler(this.restrictedCheckB_MouseDown);
			// 
			// restrictedCheckA
			// 
			this.restrictedCheckA.Checked = true;
			this.restrictedCheckA.CheckState = System.Windows.Forms.CheckState.Checked;
			this.restrictedCheckA.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.restrictedCheckA.Location = new System.Drawing.Point(10, 20);
			this.restrictedCheckA.Name = StringDecoder.LookupString(242928044, 7, typeof(FileDownloader.AsyncReadState), 0L);
			this.restrictedCheckA.Size = new System.Drawing.Size(355, 18);
			this.restrictedCheckA.TabIndex = 1;
			this.restrictedCheckA.Text = MenuPresenter.ResolveString(1, typeof(ObjectHelpers), 571029217, null);
			this.restrictedCheckA.KeyDown += new System.Windows.Forms.KeyEventHandler(this.restrictedCheckA_KeyDown);
			this.restrictedCheckA.MouseDown += new System.Windows.Forms.MouseEventHandler(this.restrictedCheckA_MouseDown);
			// 
			// middleGroup
			// 
			this.middleGroup.Controls.AddRange(new System.Windows.Forms.Control[] { this.middleCheck, this.enableCheck });
			this.middleGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.middleGroup.Location = new System.Drawing.Point(10, 83);
			this.middleGroup.Name = StringDecoder.LookupString(242928668, 1, typeof(FontHelper.ColumnCollections.ColumnSet), 6L);
			this.middleGroup.Size = new System.Drawing.Size(375, 68);
			this.middleGroup.TabIndex = 1;
			this.middleGroup.TabStop = false;
			this.middleGroup.Text = FileDownloader.AbortTransferException.ReadLookupString(1382832647, null, 0);
			// 
			// middleCheck
			// 
			this.middleCheck.Checked = true;
			this.middleCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.middleCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.middleCheck.Location = new System.Drawing.Point(10, 43);
			this.middleCheck.Name = ChangeTracker.DecodeString(2104075035, 5, null, 'á');
			this.middleCheck.Size = new System.Drawing.Size(355, 18);
			this.middleCheck.TabIndex = 1;
			this.middleCheck.Text = ProfileEditorForm.Decode(1869459973, 4L, 7, null);
			// 
			// enableCheck
			// 
			this.enableCheck.Checked = true;
			this.enableCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.enableCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.enableCheck.Location = new System.Drawing.Point(10, 20);
			this.enableCheck.Name = ChangeTracker.DecodeString(2104074395, 7, null, '=');
			this.enableCheck.Size = new System.Drawing.Size(355, 18);
			this.enableCheck.TabIndex = 0;
			this.enableCheck.Text = ProfileEditorForm.Decode(1869460066, 9L, 3, null);
			// 
			// secondaryGroup
			// 
			this.secondaryGroup.Controls.AddRange(new System.Windows.Forms.Control[] { this.secondaryCheckB, this.secondaryCheckA });
			this.secondaryGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.secondaryGroup.Location = new System.Drawing.Point(10, 156);
			this.secondaryGroup.Name = FileDownloader.AbortTransferException.ReadLookupString(1382833522, null, 5);
			this.secondaryGroup.Size = new System.Drawing.Size(375, 68);
			this.secondaryGroup.TabIndex = 2;
			this.secondaryGroup.TabStop = false;
			this.secondaryGroup.Text = MenuPresenter.ResolveString(4, typeof(ControlHolder.Entry), 571029142, null);
			// 
			// secondaryCheckB
			// 
			this.secondaryCheckB.Checked = true;
			this.secondaryCheckB.CheckState = System.Windows.Forms.CheckState.Checked;
			this.secondaryCheckB.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.secondaryCheckB.Location = new System.Drawing.Point(10, 43);
			this.secondaryCheckB.Name = ChangeTracker.DecodeString(2104075846, 8, null, '\u0012');
			this.secondaryCheckB.Size = new System.Drawing.Size(355, 18);
			this.secondaryCheckB.TabIndex = 1;
			this.secondaryCheckB.Text = FileDownloader.AbortTransferException.ReadLookupString(1382832757, null, 2);
			// 
			// secondaryCheckA
			// 
			this.secondaryCheckA.Checked = true;
			this.secondaryCheckA.CheckState = System.Windows.Forms.CheckState.Checked;
			this.secondaryCheckA.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.secondaryCheckA.Location = new System.Drawing.Point(10, 20);
			this.secondaryCheckA.Name = SocketWebResponse.DecodeString(9, 20, 8, 1544756473);
			this.secondaryCheckA.Size = new System.Drawing.Size(355, 18);
			this.secondaryCheckA.TabIndex = 0;
			this.secondaryCheckA.Text = ProfileEditorForm.Decode(1869460044, 15L, 0, null);
			// 
			// bottomGroup
			// 
			this.bottomGroup.Controls.AddRange(new System.Windows.Forms.Control[] { this.bottomCheckC, this.bottomCheckB, this.trayIconCheck });
			this.bottomGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bottomGroup.Location = new System.Drawing.Point(10, 229);
			this.bottomGroup.Name = StringDecoder.LookupString(242928679, 6, typeof(TextSettings), 10L);
			this.bottomGroup.Size = new System.Drawing.Size(375, 92);
			this.bottomGroup.TabIndex = 3;
			this.bottomGroup.TabStop = false;
			this.bottomGroup.Text = SocketWebResponse.DecodeString(25, 20, 1, 1544757137);
			// 
			// bottomCheckC
			// 
			this.bottomCheckC.Checked = true;
			this.bottomCheckC.CheckState = System.Windows.Forms.CheckState.Checked;
			this.bottomCheckC.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bottomCheckC.Location = new System.Drawing.Point(10, 65);
			this.bottomCheckC.Name = ProfileEditorForm.Decode(1869459848, 5L, 7, null);
			this.bottomCheckC.Size = new System.Drawing.Size(355, 18);
			this.bottomCheckC.TabIndex = 2;
			this.bottomCheckC.Text = StringDecoder.LookupString(242928040, 6, typeof(ControlBinder.Binding), 7L);
			// 
			// bottomCheckB
			// 
			this.bottomCheckB.Checked = true;
			this.bottomCheckB.CheckState = System.Windows.Forms.CheckState.Checked;
			this.bottomCheckB.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bottomCheckB.Location = new System.Drawing.Point(10, 43);
			this.bottomCheckB.Name = MenuPresenter.ResolveString(8, typeof(BrowserScanner), 571027614, null);
			this.bottomCheckB.Size = new System.Drawing.Size(355, 18);
			this.bottomCheckB.TabIndex = 1;
			this.bottomCheckB.Text = ChangeTracker.DecodeString(2104075848, 3, null, '\u009C');
			// 
			// trayIconCheck
			// 
			this.trayIconCheck.Checked = true;
			this.trayIconCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.trayIconCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.trayIconCheck.Location = new System.Drawing.Point(10, 20);
			this.trayIconCheck.Name = SocketWebResponse.DecodeString(16, 27, 0, 1544756477);
			this.trayIconCheck.Size = new System.Drawing.Size(355, 18);
			this.trayIconCheck.TabIndex = 0;
			this.trayIconCheck.Text = SymmetricEncryptor.GetCachedString(4, 11L, 231392627, 13);
			// 
			// OptionsPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.bottomGroup, this.secondaryGroup, this.middleGroup, this.primaryGroup });
			this.Name = SocketWebResponse.DecodeString(17, 25, 8, 1544757166);
			this.Size = new System.Drawing.Size(400, 350);
			this.primaryGroup.ResumeLayout(false);
			this.middleGroup.ResumeLayout(false);
			this.secondaryGroup.ResumeLayout(false);
			this.bottomGroup.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Unchecks an option that the current edition does not allow and shows the upgrade dialog.
		/// </summary>
		/// <param name="checkBox">Check box of the restricted option.</param>
		private void RejectRestrictedOption(System.Windows.Forms.CheckBox checkBox)
		{
			// Other editions can change the option freely.
			if (MainForm.ItemKind.Unregistered != optionsDialog.GetContext().currentState)
			{
				return;
			}

			new PhotoDialog(PhotoDialog.DisplayMode.Compact).ShowDialog(optionsDialog.GetContext());

			// Runs after the modal dialog closes. GetValue still stores the option as disabled in
			// the limited edition.
			checkBox.Checked = false;
		}


		/// <summary>
		/// Handle mouse press on the first restricted option.
		/// </summary>
		/// <param name="sender">Object.</param>
		/// <param name="e">MouseEventArgs.</param>
		private void restrictedCheckA_MouseDown(object sender, MouseEventArgs e)
		{
			this.RejectRestrictedOption(restrictedCheckA);
		}

		
		/// <summary>
		/// Handle mouse press on the second restricted option.
		/// </summary>
		/// <param name="sender">Object.</param>
		/// <param name="e">MouseEventArgs.</param>
		private void restrictedCheckB_MouseDown(object sender, MouseEventArgs e)
		{
			this.RejectRestrictedOption(restrictedCheckB);
		}

		
		/// <summary>
		/// Handle key press on the first restricted option.
		/// </summary>
		/// <param name="sender">Object.</param>
		/// <param name="e">KeyEventArgs.</param>
		private void restrictedCheckA_KeyDown(object sender, KeyEventArgs e)
		{
			// Any key, not only Space, triggers the check. The null arguments are fine because the
			// handler does not read them.
			this.restrictedCheckA_MouseDown(null, null);
		}
		
		/// <summary>
		/// Handle key press on the second restricted option.
		/// </summary>
		/// <param name="sender">Object.</param>
		/// <param name="e">KeyEventArgs.</param>
		private void restrictedCheckB_KeyDown(object sender, KeyEventArgs e)
		{
			this.restrictedCheckB_MouseDown(null, null);
		}

		internal static void ConfigureTextBox<T>(T textBox, bool readOnly, int key1, int key2) where T : TextBoxBase
		{
			if ((key1 ^ key2) != 111)
			{
				return;
			}
			textBox.ReadOnly = readOnly;
		}

		internal static System.Net.ICredentials GetCredentials(int key1, int key2)
		{
			if ((key1 ^ key2) != 10)
			{
				return null;
			}
			return System.Net.CredentialCache.DefaultCredentials;
		}
	}
}
