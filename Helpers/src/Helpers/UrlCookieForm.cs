/*
 * Shows a fixed-size dialog that collects a URL, optional user ID and password, a path value and a
 * cookie header, and packs them into a DownloadItem. The constructor builds the controls, fills
 * the URL combo box from the main form's parser and collapses the options group. The button held
 * in model.CancelButton shows or hides that group by resizing the form. The accept handler checks
 * the URL with Uri and against the scheme list in Messages, builds model.Job and records the URL
 * with the parser; callers read the job through GetSettings once the dialog returns OK.
 * LoadCookies reads a header from a CookieContainer for both the get-cookies button and the accept
 * handler.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

#endregion
namespace Helpers
{
    public class UrlCookieForm : System.Windows.Forms.Form
    {
        #region Constants

        public const string UrlInvalidMessage = "The URL is incorrect.";
        public const string UnsupportedProtocolMessage = "data transmission protocol is currently not supported by DAM, or it might be a spelling error. Check the spelling and try again.";
        public const string NoCookiesMessage = "No cookies found.";

        #endregion

        #region Public Fields

        /// <summary>
        /// Schemes the accept handler allows; FindMatchingOption compares them by exact string
        /// equality with a trimmed, lower-cased scheme that has no colon, so an entry only matches
        /// if it is written the same way.
        /// </summary>
        public readonly string[] Messages;

        #endregion

        #region Member Variables

        private System.Windows.Forms.Label listLabel;
        private System.Windows.Forms.ComboBox urlComboBox;
        private System.Windows.Forms.Label userIDLabel;
        private System.Windows.Forms.TextBox userIDTextBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordTextBox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        private System.Windows.Forms.Label realmLabel;
        private System.Windows.Forms.Label cookiesLabel;
        /// <summary>
        /// Holds the options controls, the main form (SummaryPanel) and the resulting Job; its
        /// control slots stay null until InitializeComponents fills them, so SetToolTips and
        /// ToggleOptions must run after that call.
        /// </summary>
        private DownloadForm.FormControls model = new DownloadForm.FormControls();

        #endregion

        #region Construction and Destruction

        public UrlCookieForm(MainForm mainForm)
        {
            Messages = new string[]
                       {
                           ResourceHost.DecodeString(null, 1600163860, 'u', 4),
                           ImageResources.DecryptString(4, 875231010, 'á'),
                           StringDecoder.LookupString(242927568, 1, typeof(LinkReader), 1L)
                       };

            // Must be set before SetToolTips, because setURLComboBox reads the URL list through
            // SummaryPanel.
            model.SummaryPanel = mainForm;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponents();
            // Appends to the title that InitializeComponents assigns; running this first would let
            // that assignment overwrite the suffix.
            Text = Text + StringDecoder.LookupString(242927575, 0, typeof(App.Settings.RegistrySettings2), 5L);
            // Also fills the URL combo box, and attaches tips to model controls that exist only
            // after InitializeComponents.
            SetToolTips();
            Icon = mainForm.Icon;
            // Starts the dialog collapsed: the group's bottom edge is 57 + 106 = 163, and the
            // 173-pixel client area alone already makes Height larger, so the group is hidden and
            // the form shrinks by 106.
            ToggleOptions(null, null);
            urlComboBox.Focus();
            // releasing the resources
            System.GC.Collect();
        }

        private void setURLComboBox()
        {
            // Clearing first keeps repeated calls from listing the same URLs twice.
            urlComboBox.Items.Clear();
            // Copies the parser's list at this moment; URLs added later through AddUrl appear only
            // when this runs again.
            urlComboBox.Items.AddRange(model.SummaryPanel.GetNotifyStore().Parser.Urls.ToArray());
        }

        private void SetToolTips()
        {
            this.setURLComboBox();
            var tooltip = new System.Windows.Forms.ToolTip();
            // The tips go on controls inside the options group, so they only show while
            // ToggleOptions has that group visible.
            tooltip.SetToolTip(model.OptionCheckBox, ChangeTracker.DecodeString(2104077468, 1, null, '\\'));
            tooltip.SetToolTip(model.PathTextBox, ProfileEditorForm.Decode(1869462484, 11L, 4, null));
            tooltip.SetToolTip(model.UrlTextBox, StringDecoder.LookupString(242927583, 3, typeof(PhotoDialog.DisplayMode), 6L));
            tooltip.SetToolTip(model.OpenButton, FileDownloader.AbortTransferException.ReadLookupString(1382830346, null, 0));
        }

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from the finalizer
			// path; the base call runs in both cases.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
        
        /// <summary>
        /// Creates the controls, including those stored in model, and sets their layout, tab order
        /// and event handlers; positions of controls inside OptionsGroup are relative to the group,
        /// not to the form.
        /// </summary>
        private void InitializeComponents()
		{
			this.listLabel = new System.Windows.Forms.Label();
			this.urlComboBox = new System.Windows.Forms.ComboBox();
			this.model.OptionsGroup = new System.Windows.Forms.GroupBox();
			this.model.OpenButton = new System.Windows.Forms.Button();
			this.model.UrlTextBox = new System.Windows.Forms.TextBox();
			this.cookiesLabel = new System.Windows.Forms.Label();
			this.model.PathTextBox = new System.Windows.Forms.TextBox();
			this.realmLabel = new System.Windows.Forms.Label();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.userIDTextBox = new System.Windows.Forms.TextBox();
			this.userIDLabel = new System.Windows.Forms.Label();
			this.model.OptionCheckBox = new System.Windows.Forms.CheckBox();
			this.model.PrimaryButton = new System.Windows.Forms.Button();
			this.model.SecondaryButton = new System.Windows.Forms.Button();
			this.model.CancelButton = new System.Windows.Forms.Button();
			// Layout stays suspended while properties are set, and resumes at the end of this
			// method without forcing an immediate layout pass.
			this.model.OptionsGroup.SuspendLayout();
			this.SuspendLayout();
			//
			// listLabel
			//
			this.listLabel.Location = new System.Drawing.Point(10, 10);
			this.listLabel.Name = ChangeTracker.DecodeString(2104074388, 8, null, 'Í');
			this.listLabel.Size = new System.Drawing.Size(30, 21);
			this.listLabel.TabIndex = 0;
			this.listLabel.Text = ResourceHost.DecodeString(null, 1600164774, 'ì', 8);
			this.listLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// urlComboBox
			//
			this.urlComboBox.Location = new System.Drawing.Point(40, 10);
			this.urlComboBox.Name = StringDecoder.LookupString(242928676, 5, typeof(StartupOptionsPanel), 7L);
			this.urlComboBox.Size = new System.Drawing.Size(455, 21);
			this.urlComboBox.TabIndex = 1;
			//
			// OptionsGroup
			//
			this.model.OptionsGroup.Controls.AddRange(new System.Windows.Forms.Control[]
			                      {
			                          this.model.OpenButton,
			                          this.model.UrlTextBox,
			                          this.cookiesLabel,
			                          this.model.PathTextBox,
			                          this.realmLabel,
			                          this.passwordTextBox,
			                          this.passwordLabel,
			                          this.userIDTextBox,
			                          this.userIDLabel,
			                          this.model.OptionCheckBox
			                      });
			this.model.OptionsGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.model.OptionsGroup.Location = new System.Drawing.Point(10, 57);
			this.model.OptionsGroup.Name = SymmetricEncryptor.GetCachedString(2, 5L, 231394427, 6);
			this.model.OptionsGroup.Size = new System.Drawing.Size(485, 106);
			this.model.OptionsGroup.TabIndex = 5;
			this.model.OptionsGroup.TabStop = false;
			//
			// OpenButton
			//
			this.model.OpenButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.model.OpenButton.Location = new System.Drawing.Point(410, 76);
			this.model.OpenButton.Name = SymmetricEncryptor.GetCachedString(8, 2L, 231394426, 9);
			this.model.OpenButton.Size = new System.Drawing.Size(60, 20);
			this.model.OpenButton.TabIndex = 9;
			this.model.OpenButton.Text = StringDecoder.LookupString(242928000, 1, typeof(UserPreferences), 6L);
			// Fills UrlTextBox with the cookie header that the container holds for the combo box
			// URL.
			this.model.OpenButton.Click += new System.EventHandler(this.getCookiesButton_Click);
			//
			// UrlTextBox
			//
			this.model.UrlTextBox.Location = new System.Drawing.Point(96, 76);
			this.model.UrlTextBox.Name = ResourceHost.DecodeString(null, 1600164757, 'y', 2);
			this.model.UrlTextBox.Size = new System.Drawing.Size(309, 20);
			this.model.UrlTextBox.TabIndex = 8;
			// The initial text is compared with a resolved value in okButton_Click, which decides
			// whether the accept handler loads cookies itself.
			this.model.UrlTextBox.Text = ChangeTracker.DecodeString(2104074326, 2, null, 'º');
			//
			// cookiesLabel
			//
			this.cookiesLabel.Location = new System.Drawing.Point(8, 76);
			this.cookiesLabel.Name = ProfileEditorForm.Decode(1869460967, 0L, 4, null);
			this.cookiesLabel.Size = new System.Drawing.Size(85, 20);
			this.cookiesLabel.TabIndex = 7;
			this.cookiesLabel.Text = FileDownloader.AbortTransferException.ReadLookupString(1382832656, null, 0);
			this.cookiesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// PathTextBox
			//
			this.model.PathTextBox.Location = new System.Drawing.Point(96, 46);
			this.model.PathTextBox.Name = StringDecoder.LookupString(242927934, 0, typeof(PageListForm), 9L);
			this.model.PathTextBox.Size = new System.Drawing.Size(374, 20);
			this.model.PathTextBox.TabIndex = 6;
			this.model.PathTextBox.Text = ChangeTracker.DecodeString(2104074324, 0, null, '§');
			//
			// realmLabel
			//
			this.realmLabel.Location = new System.Drawing.Point(8, 46);
			this.realmLabel.Name = SymmetricEncryptor.GetCachedString(0, 0L, 231391995, 14);
			this.realmLabel.Size = new System.Drawing.Size(85, 20);
			this.realmLabel.TabIndex = 5;
			this.realmLabel.Text = ChangeTracker.DecodeString(2104077338, 0, null, 'ã');
			this.realmLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// passwordTextBox
			//
			this.passwordTextBox.Enabled = false;
			this.passwordTextBox.Location = new System.Drawing.Point(370, 16);
			this.passwordTextBox.Name = ProfileEditorForm.Decode(1869459854, 3L, 1, null);
			this.passwordTextBox.PasswordChar = '*';
			this.passwordTextBox.TabIndex = 4;
			this.passwordTextBox.Text = ChangeTracker.DecodeString(2104074324, 0, null, '\u0092');
			//
			// passwordLabel
			//
			this.passwordLabel.Location = new System.Drawing.Point(295, 16);
			this.passwordLabel.Name = MenuPresenter.ResolveString(5, typeof(EntryScanner), 571027603, null);
			this.passwordLabel.Size = new System.Drawing.Size(70, 20);
			this.passwordLabel.TabIndex = 3;
			this.passwordLabel.Text = SocketWebResponse.DecodeString(13, 30, 7, 1544756369);
			this.passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// userIDTextBox
			//
			this.userIDTextBox.Enabled = false;
			this.userIDTextBox.Location = new System.Drawing.Point(188, 16);
			this.userIDTextBox.Name = SocketWebResponse.DecodeString(22, 3, 2, 1544756467);
			this.userIDTextBox.TabIndex = 2;
			this.userIDTextBox.Text = ChangeTracker.DecodeString(2104074327, 3, null, 'Æ');
			//
			// userIDLabel
			//
			this.userIDLabel.Location = new System.Drawing.Point(113, 16);
			this.userIDLabel.Name = SocketWebResponse.DecodeString(21, 4, 8, 1544756469);
			this.userIDLabel.Size = new System.Drawing.Size(70, 20);
			this.userIDLabel.TabIndex = 1;
			this.userIDLabel.Text = ResourceHost.DecodeString(null, 1600164361, 'ö', 3);
			this.userIDLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// OptionCheckBox
			//
			this.model.OptionCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.model.OptionCheckBox.Location = new System.Drawing.Point(8, 16);
			this.model.OptionCheckBox.Name = ChangeTracker.DecodeString(2104075854, 0, null, '°');
			// Places the check box to the right of its caption, so the box sits next to the user
			// ID field.
			this.model.OptionCheckBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.model.OptionCheckBox.Size = new System.Drawing.Size(100, 20);
			this.model.OptionCheckBox.TabIndex = 0;
			this.model.OptionCheckBox.Text = FileDownloader.AbortTransferException.ReadLookupString(1382833527, null, 4);
			this.model.OptionCheckBox.CheckedChanged += new System.EventHandler(this.loginCheckBox_CheckedChanged);
			//
			// PrimaryButton
			//
			this.model.PrimaryButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.model.PrimaryButton.Location = new System.Drawing.Point(335, 36);
			this.model.PrimaryButton.Name = ResourceHost.DecodeString(null, 1600166065, '»', 7);
			this.model.PrimaryButton.Size = new System.Drawing.Size(75, 21);
			this.model.PrimaryButton.TabIndex = 3;
			this.model.PrimaryButton.Text = ProfileEditorForm.Decode(1869459851, 4L, 8, null);
			// PrimaryButton sets no DialogResult of its own, so the dialog closes only when
			// okButton_Click assigns OK.
			this.model.PrimaryButton.Click += new System.EventHandler(this.okButton_Click);
			//
			// SecondaryButton
			//
			this.model.SecondaryButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.model.SecondaryButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.model.SecondaryButton.Location = new System.Drawing.Point(420, 36);
			this.model.SecondaryButton.Name = StringDecoder.LookupString(242926636, 0, typeof(ConfiguredWebClient), 12L);
			this.model.SecondaryButton.Size = new System.Drawing.Size(75, 21);
			this.model.SecondaryButton.TabIndex = 4;
			this.model.SecondaryButton.Text = StringDecoder.LookupString(242928719, 2, typeof(MainForm6.FileEntry), 8L);
			this.model.SecondaryButton.Click += new System.EventHandler(this.cancelButton_Click);
			//
			// CancelButton
			//
			this.model.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.model.CancelButton.Location = new System.Drawing.Point(10, 36);
			this.model.CancelButton.Name = StringDecoder.LookupString(242928044, 8, typeof(MainForm6), 6L);
			this.model.CancelButton.Size = new System.Drawing.Size(75, 21);
			this.model.CancelButton.TabIndex = 2;
			this.model.CancelButton.Text = ImageResources.DecryptString(8, 875232847, '\u00AD');
			// In spite of its name, this button does not cancel; it shows or hides the options
			// group.
			this.model.CancelButton.Click += new System.EventHandler(this.ToggleOptions);
			//
			// UrlCookieForm
			//
			this.AcceptButton = this.model.PrimaryButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.model.SecondaryButton;
			this.ClientSize = new System.Drawing.Size(504, 173);
			this.Controls.AddRange(new System.Windows.Forms.Control[]
			                      {
			                          this.model.CancelButton,
			                          this.model.SecondaryButton,
			                          this.model.PrimaryButton,
			                          this.model.OptionsGroup,
			                          this.urlComboBox,
			                          this.listLabel
			                      });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = ProfileEditorForm.Decode(1869462365, 12L, 7, null);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = ImageResources.DecryptString(6, 875227112, 'm');
			// Keeps the dialog above other windows while it is open.
			this.TopMost = true;
			this.model.OptionsGroup.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#endregion

		#region Member Methods

		/// <summary>
		/// Returns null until okButton_Click gets past URL validation. If a later step in that
		/// handler throws, the partly filled Job stays here even though the dialog stays open.
		/// </summary>
		public DownloadItem GetSettings()
		{
		    return model.Job;
		}

        public static string FindMatchingOption(string name, string[] siteNames)
        {
            string scheme = name.Substring(0, name.IndexOf(':')).Trim().ToLower();
            for (int i = 0; i < siteNames.Length; i++)
            {
                if (scheme == siteNames[i])
                {
                    return null;
                }
            }
            return scheme;
        }

        /// <summary>
        /// Returns the message text after its first colon, leading space included, so "Bad: x"
        /// gives " x"; a message without a colon comes back whole.
        /// </summary>
        public static string ExtractErrorDetail(Exception exception)
        {
            int index = exception.Message.IndexOf(':');
            if (index == -1)
            {
                return exception.Message;
            }
            return exception.Message.Substring(index + 1);
        }

        /// <summary>
        /// Gets the Cookie header the container would send to url. A header equal to a resolved
        /// value is mapped to null. When showErrors is false, every failure is silent and null is
        /// returned; when it is true, a message box reports either the exception or the missing
        /// cookies.
        /// </summary>
        public static string LoadCookies(string url, System.Net.CookieContainer cookieContainer, bool showErrors,
                                     IWin32Window owner)
        {
            string cookies = null;
            try
            {
                // new Uri throws for a malformed URL, and that lands in the catch below instead of
                // reaching the caller.
                cookies = cookieContainer.GetCookieHeader(new Uri(url));
                if (cookies != null && cookies == ChangeTracker.DecodeString(2104074326, 2, null, '¼'))
                {
                    cookies = null;
                }
            }
            catch (Exception ex)
            {
                if (showErrors)
                {
                    MessageBox.Show(owner, MenuPresenter.ResolveString(2, typeof(TreePickerForm), 571030541, null) + ex.Message);
                }
                // Returning here means the "no cookies" message further down is not also shown
                // after an exception.
                return null;
            }

            if (showErrors && cookies == null)
            {
                MessageBox.Show(owner, SymmetricEncryptor.GetCachedString(8, 2L, 231394708, 2));
            }
            return cookies;
        }

        private void loginCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Credentials can only be typed while the check box is checked, which matches
            // okButton_Click copying them only in that case.
            userIDTextBox.Enabled = model.OptionCheckBox.Checked;
            passwordTextBox.Enabled = model.OptionCheckBox.Checked;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Validates the URL, builds a new DownloadItem from the fields and closes with OK. Any
        /// exception becomes a message box and keeps the dialog open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                string url = urlComboBox.Text.Trim();
                // The Uri is built only for validation; a UriFormatException goes to the catch,
                // whose message then shows the text after the exception's colon.
                new Uri(url);
                // A non-null result is a scheme that Messages does not list, and it is quoted in
                // the warning.
                string unsupported = FindMatchingOption(url, Messages);
                if (unsupported != null)
                {
                    MessageBox.Show(this,
                                    ImageResources.DecryptString(2, 875230293, '\u0099') + unsupported +
                                    FileDownloader.AbortTransferException.ReadLookupString(1382830504, null, 7),
                                    ProfileEditorForm.Decode(1869459946, 15L, 3, null), MessageBoxButtons.OK);
                    // Setting None stops the modal dialog from closing, so the user can correct
                    // the URL.
                    DialogResult = DialogResult.None;
                    return;
                }

                // A fresh job is made on each accepted click, so values from an earlier attempt
                // are not carried over.
                model.Job = new DownloadItem();
                model.Job.Name = urlComboBox.Text.Trim();
                model.Job.Owner = PathHelper.ToSafeKeyStrict(model.Job.Name, '/');
                // Publisher and Source are copied from the credential boxes only when the check
                // box is ticked; otherwise they keep whatever DownloadItem sets by default.
                model.Job.IsResumable = model.OptionCheckBox.Checked;
                if (model.Job.IsResumable)
                {
                    model.Job.Publisher = userIDTextBox.Text.Trim();
                    model.Job.Source = passwordTextBox.Text.Trim();
                }

                // Summary becomes null when the trimmed path text equals the resolved value, and
                // otherwise takes the trimmed text.
                model.Job.Summary = model.PathTextBox.Text.Trim() == ChangeTracker.DecodeString(2104074326, 2, null, 'Ð')
                                        ? null
                                        : model.PathTextBox.Text.Trim();
                // When the cookie box holds the resolved value, the header is read silently
                // (showErrors false) from MainForm.CookieJar; any failure there gives a null Hash
                // with no message.
                model.Job.Hash = model.UrlTextBox.Text.Trim() == ChangeTracker.DecodeString(2104074324, 0, null, 'û')
                                     ? LoadCookies(model.Job.Name, MainForm.CookieJar, false, this)
                                     : model.UrlTextBox.Text.Trim();

                // The URL is added to the parser's list only when RememberUrls is on;
                // setURLComboBox shows it on a later fill.
                if (model.SummaryPanel.GetNotifyStore().Parser.RememberUrls)
                {
                    model.SummaryPanel.GetNotifyStore().Parser.AddUrl(model.Job.Name);
                }
                // SelectedItem is set only when an entry from the list was chosen, so typed URLs
                // are not passed to SelectUrl.
                if (urlComboBox.SelectedItem != null)
                {
                    model.SummaryPanel.GetNotifyStore().Parser.SelectUrl(urlComboBox.SelectedItem.ToString());
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Shows a resolved prefix plus the part of the exception message after its first
                // colon, then keeps the dialog open.
                MessageBox.Show(this, SymmetricEncryptor.GetCachedString(7, 10L, 231394416, 15) + ExtractErrorDetail(ex),
                                ProfileEditorForm.Decode(1869459945, 3L, 0, null), MessageBoxButtons.OK);
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Uses the form height to tell whether the group is open. If Height is above the group's
        /// bottom (163), it collapses by 106 pixels; otherwise it grows by 106. Once collapsed,
        /// Height is 173 - 106 = 67 plus the borders, so the next call expands again as long as the
        /// borders add no more than 96 pixels.
        /// </summary>
        private void ToggleOptions(object sender, EventArgs e)
        {
            if (this.Height > model.OptionsGroup.Location.Y + model.OptionsGroup.Height)
            {
                this.Height = this.Height - model.OptionsGroup.Height;
                model.OptionsGroup.Visible = false;
                // The button caption changes with the state, one resolved text when collapsed and
                // another when expanded.
                model.CancelButton.Text = ImageResources.DecryptString(5, 875232834, 'Y');
                return;
            }

            this.Height += model.OptionsGroup.Height;
            model.OptionsGroup.Visible = true;
            model.CancelButton.Text = ResourceHost.DecodeString(null, 1600164774, '®', 2);
        }

        private void getCookiesButton_Click(object sender, EventArgs e)
        {
            // Errors are shown here (showErrors true), and a failed lookup writes null into the
            // box.
            model.UrlTextBox.Text = LoadCookies(urlComboBox.Text, MainForm.CookieJar, true, this);
        }

        /// <summary>
        /// Runs once, before the first use of the type, and calls Record.Initialize.
        /// </summary>
        static UrlCookieForm()
        {
            Record.Initialize();
        }

        /// <summary>
        /// Calls the list view's own Sort, which orders items by its ListViewItemSorter or Sorting
        /// setting; key and salt play no part in the result.
        /// </summary>
        internal static void SortListItems<T0>(T0 listView, short key, char salt) where T0 : System.Windows.Forms.ListView
        {
            listView.Sort();
        }

        /// <summary>
        /// HideSelection decides whether selected items stop showing as highlighted when the list
        /// view loses focus.
        /// </summary>
        internal static void ConfigureListView<T0>(T0 listView, bool hideSelection, short key, short salt) where T0 : System.Windows.Forms.ListView
        {
            listView.HideSelection = hideSelection;
        }
        #endregion
    }
}
