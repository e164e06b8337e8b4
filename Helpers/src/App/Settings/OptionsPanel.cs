/*
 * A WinForms user control that shows a RegistryFlags object as grouped checkboxes and edits that
 * same object. LoadOptions copies the flags into the boxes at construction and on RefreshOptions,
 * and CollectOptions writes the boxes back and returns the flags. The two license boxes show their
 * flags inverted. When the owner's settings are in Unlicensed mode, a mouse or key press on either
 * license box shows a not-licensed dialog and clears it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace App.Settings
{
	public class OptionsPanel : System.Windows.Forms.UserControl, IConfigHost
	{
		private FlatGroupBox m_ConnectionGroup;
		private FlatGroupBox m_GeneralGroup;
		private FlatGroupBox m_LicenseGroup;
		private FlatGroupBox m_UpdateGroup;
		private System.Windows.Forms.CheckBox m_ServerSyncCheckbox;
		private System.Windows.Forms.CheckBox m_LogCheckbox;
		private System.Windows.Forms.CheckBox m_AutoUpdateCheckbox;
		private System.Windows.Forms.CheckBox m_ActivationCheckbox;
		private System.Windows.Forms.CheckBox m_TrialCheckbox;
		private System.Windows.Forms.CheckBox m_OfflineModeCheckbox;
		private System.Windows.Forms.CheckBox m_UsageCheckbox;
		private System.Windows.Forms.CheckBox m_ReportCheckbox;
		private System.Windows.Forms.CheckBox m_TrayIconCheckbox;
		private System.ComponentModel.Container components = null;
		private RegistryFlags m_Flags;
		private TreePickerForm m_Owner;

		public OptionsPanel(RegistryFlags flags, TreePickerForm owner)
		{
			m_Flags = flags;
			m_Owner = owner;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Runs after InitializeComponent because the checkboxes must exist, and it replaces
			// the designer's default of every box checked.
			LoadOptions();

			ControlStyler.Apply(this.Controls);
			GC.Collect();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_LicenseGroup = new FlatGroupBox();
			this.m_TrialCheckbox = new System.Windows.Forms.CheckBox();
			this.m_ActivationCheckbox = new System.Windows.Forms.CheckBox();
			this.m_ConnectionGroup = new FlatGroupBox();
			this.m_OfflineModeCheckbox = new System.Windows.Forms.CheckBox();
			this.m_ServerSyncCheckbox = new System.Windows.Forms.CheckBox();
			this.m_UpdateGroup = new FlatGroupBox();
			this.m_AutoUpdateCheckbox = new System.Windows.Forms.CheckBox();
			this.m_UsageCheckbox = new System.Windows.Forms.CheckBox();
			this.m_GeneralGroup = new FlatGroupBox();
			this.m_ReportCheckbox = new System.Windows.Forms.CheckBox();
			this.m_LogCheckbox = new System.Windows.Forms.CheckBox();
			this.m_TrayIconCheckbox = new System.Windows.Forms.CheckBox();
			this.m_LicenseGroup.SuspendLayout();
			this.m_ConnectionGroup.SuspendLayout();
			this.m_UpdateGroup.SuspendLayout();
			this.m_GeneralGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_LicenseGroup
			// 
			this.m_LicenseGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_TrialCheckbox,
																		  this.m_ActivationCheckbox});
			this.m_LicenseGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_LicenseGroup.Location = new System.Drawing.Point(10, 10);
			this.m_LicenseGroup.Name = "m_LicenseGroup";
			this.m_LicenseGroup.Size = new System.Drawing.Size(375, 68);
			this.m_LicenseGroup.TabIndex = 0;
			this.m_LicenseGroup.TabStop = false;
			this.m_LicenseGroup.Text = "License";
			// 
			// m_TrialCheckbox
			// 
			this.m_TrialCheckbox.Checked = true;
			this.m_TrialCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_TrialCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_TrialCheckbox.Location = new System.Drawing.Point(10, 43);
			this.m_TrialCheckbox.Name = "m_TrialCheckbox";
			this.m_TrialCheckbox.Size = new System.Drawing.Size(355, 18);
			this.m_TrialCheckbox.TabIndex = 2;
			this.m_TrialCheckbox.Text = "Trial";
			this.m_TrialCheckbox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TrialCheckbox_KeyDown);
			this.m_TrialCheckbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_TrialCheckbox_MouseDown);
			// 
			// m_ActivationCheckbox
			// 
			this.m_ActivationCheckbox.Checked = true;
			this.m_ActivationCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_ActivationCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_ActivationCheckbox.Location = new System.Drawing.Point(10, 20);
			this.m_ActivationCheckbox.Name = "m_ActivationCheckbox";
			this.m_ActivationCheckbox.Size = new System.Drawing.Size(355, 18);
			this.m_ActivationCheckbox.TabIndex = 1;
			this.m_ActivationCheckbox.Text = "Activation";
			this.m_ActivationCheckbox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_ActivationCheckbox_KeyDown);
			this.m_ActivationCheckbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_ActivationCheckbox_MouseDown);
			// 
			// m_ConnectionGroup
			// 
			this.m_ConnectionGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_OfflineModeCheckbox,
																		  this.m_ServerSyncCheckbox});
			this.m_ConnectionGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_ConnectionGroup.Location = new System.Drawing.Point(10, 83);
			this.m_ConnectionGroup.Name = "m_ConnectionGroup";
			this.m_ConnectionGroup.Size = new System.Drawing.Size(375, 68);
			this.m_ConnectionGroup.TabIndex = 1;
			this.m_ConnectionGroup.TabStop = false;
			this.m_ConnectionGroup.Text = "Connection";
			// 
			// m_OfflineModeCheckbox
			// 
			this.m_OfflineModeCheckbox.Checked = true;
			this.m_OfflineModeCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_OfflineModeCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_OfflineModeCheckbox.Location = new System.Drawing.Point(10, 43);
			this.m_OfflineModeCheckbox.Name = "m_OfflineModeCheckbox";
			this.m_OfflineModeCheckbox.Size = new System.Drawing.Size(355, 18);
			this.m_OfflineModeCheckbox.TabIndex = 1;
			this.m_OfflineModeCheckbox.Text = "OfflineMode";
			// 
			// m_ServerSyncCheckbox
			// 
			this.m_ServerSyncCheckbox.Checked = true;
			this.m_ServerSyncCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_ServerSyncCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_ServerSyncCheckbox.Location = new System.Drawing.Point(10, 20);
			this.m_ServerSyncCheckbox.Name = "m_ServerSyncCheckbox";
			this.m_ServerSyncCheckbox.Size = new System.Drawing.Size(355, 18);
			this.m_ServerSyncCheckbox.TabIndex = 0;
			this.m_ServerSyncCheckbox.Text = "ServerSync";
			// 
			// m_UpdateGroup
			// 
			this.m_UpdateGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_AutoUpdateCheckbox,
																		  this.m_UsageCheckbox});
			this.m_UpdateGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_UpdateGroup.Location = new System.Drawing.Point(10, 156);
			this.m_UpdateGroup.Name = "m_UpdateGroup";
			this.m_UpdateGroup.Size = new System.Drawing.Size(375, 68);
			this.m_UpdateGroup.TabIndex = 2;
			this.m_UpdateGroup.TabStop = false;
			this.m_UpdateGroup.Text = "Updates";
			// 
			// m_AutoUpdateCheckbox
			// 
			this.m_AutoUpdateCheckbox.Checked = true;
			this.m_AutoUpdateCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_AutoUpdateCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_AutoUpdateCheckbox.Location = new System.Drawing.Point(10, 43);
			this.m_AutoUpdateCheckbox.Name = "m_AutoUpdateCheckbox";
			this.m_AutoUpdateCheckbox.Size = new System.Drawing.Size(355, 18);
			this.m_AutoUpdateCheckbox.TabIndex = 1;
			this.m_AutoUpdateCheckbox.Text = "AutoUpdate";
			// 
			// m_UsageCheckbox
			// 
			this.m_UsageCheckbox.Checked = true;
			this.m_UsageCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_UsageCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_UsageCheckbox.Location = new System.Drawing.Point(10, 20);
			this.m_UsageCheckbox.Name = "m_UsageCheckbox";
			this.m_UsageCheckbox.Size = new System.Drawing.Size(355, 18);
			this.m_UsageCheckbox.TabIndex = 0;
			this.m_UsageCheckbox.Text = "Usage";
			// 
			// m_GeneralGroup
			// 
			this.m_GeneralGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_ReportCheckbox,
																		  this.m_LogCheckbox,
																		  this.m_TrayIconCheckbox});
			this.m_GeneralGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_GeneralGroup.Location = new System.Drawing.Point(10, 229);
			this.m_GeneralGroup.Name = "m_GeneralGroup";
			this.m_GeneralGroup.Size = new System.Drawing.Size(375, 92);
			this.m_GeneralGroup.TabIndex = 3;
			this.m_GeneralGroup.TabStop = false;
			this.m_GeneralGroup.Text = "General";
			// 
			// m_ReportCheckbox
			// 
			this.m_ReportCheckbox.Checked = true;
			this.m_ReportCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_ReportCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_ReportCheckbox.Location = new System.Drawing.Point(10, 65);
			this.m_ReportCheckbox.Name = "m_ReportCheckbox";
			this.m_ReportCheckbox.Size = new System.Drawing.Size(355, 18);
			this.m_ReportCheckbox.TabIndex = 2;
			this.m_ReportCheckbox.Text = "Report";
			// 
			// m_LogCheckbox
			// 
			this.m_LogCheckbox.Checked = true;
			this.m_LogCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_LogCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_LogCheckbox.Location = new System.Drawing.Point(10, 43);
			this.m_LogCheckbox.Name = "m_LogCheckbox";
			this.m_LogCheckbox.Size = new System.Drawing.Size(355, 18);
			this.m_LogCheckbox.TabIndex = 1;
			this.m_LogCheckbox.Text = "Log";
			// 
			// m_TrayIconCheckbox
			// 
			this.m_TrayIconCheckbox.Checked = true;
			this.m_TrayIconCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_TrayIconCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_TrayIconCheckbox.Location = new System.Drawing.Point(10, 20);
			this.m_TrayIconCheckbox.Name = "m_TrayIconCheckbox";
			this.m_TrayIconCheckbox.Size = new System.Drawing.Size(355, 18);
			this.m_TrayIconCheckbox.TabIndex = 0;
			this.m_TrayIconCheckbox.Text = "TrayIcon";
			// 
			// OptionsPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_GeneralGroup,
																		  this.m_UpdateGroup,
																		  this.m_ConnectionGroup,
																		  this.m_LicenseGroup});
			this.Name = "OptionsPanel";
			this.Size = new System.Drawing.Size(400, 350);
			this.m_LicenseGroup.ResumeLayout(false);
			this.m_ConnectionGroup.ResumeLayout(false);
			this.m_UpdateGroup.ResumeLayout(false);
			this.m_GeneralGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		public void RefreshOptions()
		{
			LoadOptions();
		}

		/// <summary>
		/// Writes every checkbox into m_Flags and returns that same object, so the caller gets the
		/// panel's shared flags rather than a copy made here.
		/// </summary>
		public object CollectOptions()
		{
			// In Unlicensed mode this stores true whatever the box shows. Otherwise a checked box
			// stores false, which undoes the inversion in LoadOptions.
			m_Flags.ProductActivated = m_Owner.GetSettings().Mode == MainForm2.WindowMode.Unlicensed || !m_ActivationCheckbox.Checked;
			m_Flags.TrialExpired     = m_Owner.GetSettings().Mode == MainForm2.WindowMode.Unlicensed || !m_TrialCheckbox.Checked;
			m_Flags.AutoUpdate       = m_AutoUpdateCheckbox.Checked;
			m_Flags.UsageRecorded    = m_UsageCheckbox.Checked;
			m_Flags.ServerSynced     = m_ServerSyncCheckbox.Checked;
			m_Flags.OfflineMode      = m_OfflineModeCheckbox.Checked;
			m_Flags.ReportSent       = m_ReportCheckbox.Checked;
			m_Flags.ShowTrayIcon     = m_TrayIconCheckbox.Checked;

			// Applies the tray setting to the owner's settings window at once, and brings its main
			// window forward when the icon is hidden.
			m_Owner.GetSettings().TrayIcon.Visible = m_Flags.ShowTrayIcon;
			if (!m_Flags.ShowTrayIcon)
			{
				m_Owner.GetSettings().ActivateMainWindow();
			}

			m_Flags.LogEnabled = m_LogCheckbox.Checked;
			return m_Flags;
		}

		private void LoadOptions()
		{
			m_AutoUpdateCheckbox.Checked   = m_Flags.AutoUpdate;
			m_UsageCheckbox.Checked        = m_Flags.UsageRecorded;
			// The box is checked when ProductActivated is false, and the trial box likewise
			// mirrors TrialExpired.
			m_ActivationCheckbox.Checked   = !m_Flags.ProductActivated;
			m_TrialCheckbox.Checked        = !m_Flags.TrialExpired;
			m_ServerSyncCheckbox.Checked   = m_Flags.ServerSynced;
			m_OfflineModeCheckbox.Checked  = m_Flags.OfflineMode;
			m_ReportCheckbox.Checked       = m_Flags.ReportSent;
			m_TrayIconCheckbox.Checked     = m_Flags.ShowTrayIcon;
			m_LogCheckbox.Checked          = m_Flags.LogEnabled;
		}

		/// <summary>
		/// Does nothing outside Unlicensed mode. The box is cleared only after the modal dialog
		/// closes.
		/// </summary>
		private void ShowNotLicensedMessage(System.Windows.Forms.CheckBox checkBox)
		{
			if (m_Owner.GetSettings().Mode == MainForm2.WindowMode.Unlicensed)
			{
				new MessageDialog(MessageDialog.DialogKind.NotLicensed).ShowDialog(m_Owner.GetSettings());
				checkBox.Checked = false;
			}
		}

		private void m_ActivationCheckbox_MouseDown(object sender, MouseEventArgs e)
		{
			ShowNotLicensedMessage(m_ActivationCheckbox);
		}

		private void m_TrialCheckbox_MouseDown(object sender, MouseEventArgs e)
		{
			ShowNotLicensedMessage(m_TrialCheckbox);
		}

		/// <summary>
		/// Passes null arguments, which the mouse handler does not read.
		/// </summary>
		private void m_ActivationCheckbox_KeyDown(object sender, KeyEventArgs e)
		{
			m_ActivationCheckbox_MouseDown(null, null);
		}

		private void m_TrialCheckbox_KeyDown(object sender, KeyEventArgs e)
		{
			m_TrialCheckbox_MouseDown(null, null);
		}
	}
}
