/*
 * A modal dialog edits one registry entry holding a site address, user name, password and proxy
 * setting. The constructor copies an existing entry into the controls and then sets the proxy
 * controls' enabled state. OnOkClick checks the address by building a Uri and writes the fields
 * back into the entry, creating one first if the dialog was opened without one. The caller reads
 * the result through GetSettings once the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Helpers
{
    public partial class SiteInputForm : System.Windows.Forms.Form
    {
        private void OnAdvancedClick(object sender, EventArgs e)
        {
            // Opens the options dialog at its proxy page.
            MainForm mainForm = this.Owner as MainForm;
            // If the owner is not a MainForm, the button does nothing.
            if (mainForm == null)
                return;
            TreePickerForm options = new TreePickerForm(mainForm.GetNotifyStore(), mainForm);
            options.SelectPage(TreePickerForm.PageKind.Reports);
            options.ShowDialog(this);
        }

        /// <summary>
        /// The entry may be null for a new site; the same object is kept and edited in place on OK,
        /// so the caller's instance changes too.
        /// </summary>
        public SiteInputForm(EntryRegistry.RegistryEntry entry)
        {
            this.entry = entry;
            InitializeComponent();

            this.ActiveControl = urlTextBox;
            LoadEntry();
            // Called directly because the CheckedChanged handler is wired after useIeSettingsRadio
            // is checked in InitializeComponent, so without this the proxy box and Advanced button
            // would start enabled when no entry or an IE-settings entry is loaded.
            OnProxyModeChanged(null, null);
        }

        private void LoadEntry()
        {
            if (entry != null)
            {
                urlTextBox.Text = entry.Name;

                controlSet.UserNameBox.Text = entry.Path;

                passwordTextBox.Text = entry.Value;

                // A Kind that is null or equals the string returned by DecodeString selects IE
                // settings; any other value is shown as the proxy address.
                if (entry.Kind != null && entry.Kind != ChangeTracker.DecodeString(2104074327, 3, null, '/'))
                {
                    // Both radios share the proxy group box, so checking this one clears
                    // useIeSettingsRadio and raises OnProxyModeChanged.
                    controlSet.UseProxyRadio.Checked = true;
                    controlSet.ProxyBox.Text = entry.Kind;
                }
                else
                {
                    useIeSettingsRadio.Checked = true;
                }
            }
        }

        public EntryRegistry.RegistryEntry GetSettings()
        {
            return entry;
        }


        public const string InvalidSiteMessage = "The site is incorrect.";
        private System.Windows.Forms.TextBox urlTextBox;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.RadioButton useIeSettingsRadio;

        private ResourceTypeD.IconHelper.ControlSet controlSet = new ResourceTypeD.IconHelper.ControlSet();

        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button okButton;
        private EntryRegistry.RegistryEntry entry;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            controlSet.FileNameLabel = new System.Windows.Forms.Label();
            urlTextBox = new System.Windows.Forms.TextBox();
            controlSet.CredentialsGroup = new System.Windows.Forms.GroupBox();
            passwordTextBox = new System.Windows.Forms.TextBox();
            controlSet.UserNameBox = new System.Windows.Forms.TextBox();
            controlSet.PasswordLabel = new System.Windows.Forms.Label();
            controlSet.UserNameLabel = new System.Windows.Forms.Label();
            controlSet.ProxyGroup = new System.Windows.Forms.GroupBox();
            controlSet.AdvancedButton = new System.Windows.Forms.Button();
            controlSet.ProxyBox = new System.Windows.Forms.TextBox();
            controlSet.UseProxyRadio = new System.Windows.Forms.RadioButton();
            useIeSettingsRadio = new System.Windows.Forms.RadioButton();
            this.okButton = new System.Windows.Forms.Button();
            controlSet.CancelButton = new System.Windows.Forms.Button();
            controlSet.CredentialsGroup.SuspendLayout();
            controlSet.ProxyGroup.SuspendLayout();
            this.SuspendLayout();

            controlSet.FileNameLabel.Location = new System.Drawing.Point(10, 10);
            controlSet.FileNameLabel.Name = "lblFilename";
            controlSet.FileNameLabel.Size = new System.Drawing.Size(100, 15);
            controlSet.FileNameLabel.TabIndex = 0;
            controlSet.FileNameLabel.Text = "Unknown File Name";
            controlSet.FileNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            urlTextBox.Location = new System.Drawing.Point(10, 25);
            urlTextBox.Name = "txtUrl";
            urlTextBox.Size = new System.Drawing.Size(275, 20);
            urlTextBox.TabIndex = 1;
            urlTextBox.Text = "";

            controlSet.CredentialsGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                            passwordTextBox,
                                                                                            controlSet.UserNameBox,
                                                                                            controlSet.PasswordLabel,
                                                                                            controlSet.UserNameLabel});
            controlSet.CredentialsGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            controlSet.CredentialsGroup.Location = new System.Drawing.Point(10, 55);
            controlSet.CredentialsGroup.Name = "grpCredentials";
            controlSet.CredentialsGroup.Size = new System.Drawing.Size(275, 70);
            controlSet.CredentialsGroup.TabIndex = 2;
            controlSet.CredentialsGroup.TabStop = false;
            controlSet.CredentialsGroup.Text = "Authentication";

            passwordTextBox.Location = new System.Drawing.Point(142, 35);
            passwordTextBox.Name = "txtPassword";
            passwordTextBox.PasswordChar = '*';
            passwordTextBox.Size = new System.Drawing.Size(122, 20);
            passwordTextBox.TabIndex = 3;
            passwordTextBox.Text = "";

            controlSet.UserNameBox.Location = new System.Drawing.Point(10, 35);
            controlSet.UserNameBox.Name = "txtUsername";
            controlSet.UserNameBox.Size = new System.Drawing.Size(122, 20);
            controlSet.UserNameBox.TabIndex = 2;
            controlSet.UserNameBox.Text = "";

            controlSet.PasswordLabel.Location = new System.Drawing.Point(142, 20);
            controlSet.PasswordLabel.Name = "lblPassword";
            controlSet.PasswordLabel.Size = new System.Drawing.Size(122, 15);
            controlSet.PasswordLabel.TabIndex = 1;
            controlSet.PasswordLabel.Text = "Password:";
            controlSet.PasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            controlSet.UserNameLabel.Location = new System.Drawing.Point(10, 20);
            controlSet.UserNameLabel.Name = "lblUsername";
            controlSet.UserNameLabel.Size = new System.Drawing.Size(122, 15);
            controlSet.UserNameLabel.TabIndex = 0;
            controlSet.UserNameLabel.Text = "Username:";
            controlSet.UserNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            controlSet.ProxyGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                            controlSet.AdvancedButton,
                                                                                            controlSet.ProxyBox,
                                                                                            controlSet.UseProxyRadio,
                                                                                            useIeSettingsRadio});
            controlSet.ProxyGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            controlSet.ProxyGroup.Location = new System.Drawing.Point(10, 135);
            controlSet.ProxyGroup.Name = "grpProxy";
            controlSet.ProxyGroup.Size = new System.Drawing.Size(275, 95);
            controlSet.ProxyGroup.TabIndex = 3;
            controlSet.ProxyGroup.TabStop = false;
            controlSet.ProxyGroup.Text = "Proxy Server";

            controlSet.AdvancedButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            controlSet.AdvancedButton.Location = new System.Drawing.Point(190, 60);
            controlSet.AdvancedButton.Name = "btn2";
            controlSet.AdvancedButton.Size = new System.Drawing.Size(75, 20);
            controlSet.AdvancedButton.TabIndex = 3;
            controlSet.AdvancedButton.Text = "Advanced ...";
            controlSet.AdvancedButton.Click += new System.EventHandler(this.OnAdvancedClick);

            controlSet.ProxyBox.Location = new System.Drawing.Point(25, 60);
            controlSet.ProxyBox.Name = "txtProxy";
            OptionsPanel.ConfigureTextBox(controlSet.ProxyBox, true, 108, 3);
            controlSet.ProxyBox.Size = new System.Drawing.Size(159, 20);
            controlSet.ProxyBox.TabIndex = 2;
            controlSet.ProxyBox.Text = "";

            controlSet.UseProxyRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
            controlSet.UseProxyRadio.Location = new System.Drawing.Point(10, 40);
            controlSet.UseProxyRadio.Name = "rd2";
            controlSet.UseProxyRadio.Size = new System.Drawing.Size(250, 20);
            controlSet.UseProxyRadio.TabIndex = 1;
            controlSet.UseProxyRadio.Text = "Use the following server and port";

            useIeSettingsRadio.Checked = true;
            useIeSettingsRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
            useIeSettingsRadio.Location = new System.Drawing.Point(10, 20);
            useIeSettingsRadio.Name = "rd1";
            useIeSettingsRadio.Size = new System.Drawing.Size(250, 20);
            useIeSettingsRadio.TabIndex = 0;
            useIeSettingsRadio.TabStop = true;
            useIeSettingsRadio.Text = "Use Microsoft Internet Explorer settings";
            useIeSettingsRadio.CheckedChanged += new System.EventHandler(this.OnProxyModeChanged);

            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(125, 245);
            this.okButton.Name = "btnOK";
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.OnOkClick);

            controlSet.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            controlSet.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            controlSet.CancelButton.Location = new System.Drawing.Point(210, 245);
            controlSet.CancelButton.Name = "btnCancel";
            controlSet.CancelButton.TabIndex = 5;
            controlSet.CancelButton.Text = "Cancel";
            controlSet.CancelButton.Click += new System.EventHandler(this.OnCancelClick);

            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = controlSet.CancelButton;
            this.ClientSize = new System.Drawing.Size(294, 274);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   controlSet.CancelButton,
                                                                                   this.okButton,
                                                                                   controlSet.ProxyGroup,
                                                                                   controlSet.CredentialsGroup,
                                                                                   urlTextBox,
                                                                                   controlSet.FileNameLabel});

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced";

            controlSet.CredentialsGroup.ResumeLayout(false);
            controlSet.ProxyGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void OnProxyModeChanged(System.Object sender, System.EventArgs e)
        {
            // The arguments are not read, which lets the constructor pass nulls.
            controlSet.ProxyBox.Enabled = !useIeSettingsRadio.Checked;
            controlSet.AdvancedButton.Enabled = !useIeSettingsRadio.Checked;
        }

        private void OnOkClick(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The Uri is built only to validate the text; an empty box throws, so nothing is
                // written to the entry.
                new Uri(urlTextBox.Text);
                if (entry == null)
                {
                    // A new entry is created only when the dialog opened without one and the
                    // address is valid, so GetSettings stays null after a cancel.
                    entry = new EntryRegistry.RegistryEntry(null, null, null, null);
                }
                entry.Name = urlTextBox.Text;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Failed to parse URL: " + UrlCookieForm.ExtractErrorDetail(ex) + MenuPresenter.ResolveString(5, typeof(Scheduler), 571027626, null), this.Text, System.Windows.Forms.MessageBoxButtons.OK);
                // None keeps the modal dialog open for correction.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }

            entry.Path = controlSet.UserNameBox.Text;
            entry.Value = passwordTextBox.Text;
            // A null Kind records IE settings, which LoadEntry reads back the same way.
            entry.Kind = useIeSettingsRadio.Checked ? null : controlSet.ProxyBox.Text;

            this.Close();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }


        private void OnCancelClick(System.Object sender, System.EventArgs e)
        {
            this.Close();
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        internal static Microsoft.Win32.RegistryKey CreateSubKey<T0, T1>(T0 key, T1 name, int key1, int key2) where T0 : class where T1 : class
        {
            // Returns null unless key1 XOR key2 is 74; for example 70 and 12 give 74 and pass,
            // while 70 and 70 give 0 and return null.
            if ((key1 ^ key2) != 74)
            {
                return null;
            }
            return ((Microsoft.Win32.RegistryKey)(object)key).CreateSubKey((string)(object)name);
        }
    }
}
