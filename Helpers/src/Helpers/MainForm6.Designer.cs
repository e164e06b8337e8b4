namespace Helpers
{
    public partial class MainForm6 : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            this.infoLabel = new System.Windows.Forms.Label();
            this.state.filterListView = new System.Windows.Forms.ListView();
            this.state.nameHeader = new System.Windows.Forms.ColumnHeader();
            this.state.defaultSizeHeader = new System.Windows.Forms.ColumnHeader();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.state.defaultConnectionsHeader = new System.Windows.Forms.ColumnHeader();
            this.valueColumn = new System.Windows.Forms.ColumnHeader();
            this.state.extensionsHeader = new System.Windows.Forms.ColumnHeader();
            this.upButton = new System.Windows.Forms.Button();
            this.browseButton2 = new System.Windows.Forms.Button();
            this.state.collectUrlButton = new System.Windows.Forms.Button();
            this.state.useCookiesCheckBox = new System.Windows.Forms.CheckBox();
            this.state.fileTypeGroup = new System.Windows.Forms.GroupBox();
            this.entryList = new System.Windows.Forms.ListView();
            this.state.existingListView = new System.Windows.Forms.ListView();
            this.countLabel2 = new System.Windows.Forms.Label();
            this.countLabel = new System.Windows.Forms.Label();
            this.state.proxyGroup = new System.Windows.Forms.GroupBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.state.otherProxyTextBox = new System.Windows.Forms.TextBox();
            this.radioFirst = new System.Windows.Forms.RadioButton();
            this.passwordRadio = new System.Windows.Forms.RadioButton();
            this.optionsGroup = new System.Windows.Forms.GroupBox();
            this.closeButton = new System.Windows.Forms.Button();
            this.state.userAgentTextBox = new System.Windows.Forms.TextBox();
            this.state.userAgentLabel = new System.Windows.Forms.Label();
            this.firstTextBox = new System.Windows.Forms.TextBox();
            this.state.browserIpLabel = new System.Windows.Forms.Label();
            this.state.networkAddressTextBox = new System.Windows.Forms.TextBox();
            this.detailTextBox = new System.Windows.Forms.TextBox();
            this.state.networkAddressLabel = new System.Windows.Forms.Label();
            this.statusLabel = new System.Windows.Forms.Label();
            this.state.showBrowserInfoCheckBox = new System.Windows.Forms.CheckBox();
            this.state.updateButton = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.state.importButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            this.state.wildcardCheckBox = new System.Windows.Forms.CheckBox();
            rememberCheckBox = new System.Windows.Forms.CheckBox();
            this.state.fileTypeGroup.SuspendLayout();
            this.state.proxyGroup.SuspendLayout();
            this.optionsGroup.SuspendLayout();
            this.SuspendLayout();
            // lblRight
            this.infoLabel.Location = new System.Drawing.Point(10, 10);
            this.infoLabel.Size = new System.Drawing.Size(780, 27);
            this.infoLabel.TabIndex = 0;
            // lvFilter
            this.state.filterListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.state.filterListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.state.filterListView.CheckBoxes = true;
            this.state.filterListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.state.nameHeader,
            this.state.defaultSizeHeader,
            this.nameColumn,
            this.state.defaultConnectionsHeader,
            this.valueColumn,
            this.state.extensionsHeader});
            this.state.filterListView.FullRowSelect = true;
            this.state.filterListView.HideSelection = false;
            this.state.filterListView.Location = new System.Drawing.Point(10, 37);
            this.state.filterListView.Size = new System.Drawing.Size(775, 276);
            this.state.filterListView.TabIndex = 1;
            this.state.filterListView.View = System.Windows.Forms.View.Details;
            this.state.filterListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnColumnClick);
            this.state.filterListView.DoubleClick += new System.EventHandler(this.OnSelectionChanged);
            // chName
            this.state.nameHeader.Text = "Name";
            this.state.nameHeader.Width = 118;
            // chDefSize
            this.state.defaultSizeHeader.Text = "Default Size";
            this.state.defaultSizeHeader.Width = 70;
            // nameColumn
            this.nameColumn.Width = 70;
            // chDefVars
            this.state.defaultConnectionsHeader.Text = "Default Con.";
            this.state.defaultConnectionsHeader.Width = 200;
            // chVarSplit
            this.valueColumn.Text = "Split File Type";
            this.valueColumn.Width = 203;
            // chExtensions
            this.state.extensionsHeader.Text = "Extentions";
            this.state.extensionsHeader.Width = 100;
            // btnSelectAll
            this.upButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.upButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.upButton.Location = new System.Drawing.Point(10, 323);
            this.upButton.Size = new System.Drawing.Size(112, 23);
            this.upButton.TabIndex = 2;
            this.upButton.Text = "&Select All";
            this.upButton.Click += new System.EventHandler(this.SelectAllItems);
            // btnSelectNone
            this.browseButton2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.browseButton2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.browseButton2.Location = new System.Drawing.Point(142, 323);
            this.browseButton2.Size = new System.Drawing.Size(112, 23);
            this.browseButton2.TabIndex = 3;
            this.browseButton2.Text = "Select &None";
            this.browseButton2.Click += new System.EventHandler(this.DeselectAllItems);
            // btnColUrl
            this.state.collectUrlButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.state.collectUrlButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.state.collectUrlButton.Location = new System.Drawing.Point(274, 323);
            this.state.collectUrlButton.Size = new System.Drawing.Size(112, 23);
            this.state.collectUrlButton.TabIndex = 4;
            this.state.collectUrlButton.Text = "&Collect URL";
            this.state.collectUrlButton.Click += new System.EventHandler(this.EditSelectedItem);
            // cbUseHTTPCookies
            this.state.useCookiesCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.state.useCookiesCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.state.useCookiesCheckBox.Location = new System.Drawing.Point(10, 354);
            this.state.useCookiesCheckBox.Size = new System.Drawing.Size(382, 24);
            this.state.useCookiesCheckBox.TabIndex = 5;
            this.state.useCookiesCheckBox.Text = "&Use HTTP Cookies";
            this.state.useCookiesCheckBox.CheckedChanged += new System.EventHandler(this.OnFirstAction);
            // cbAutoExitApplication
            rememberCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            rememberCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            rememberCheckBox.Location = new System.Drawing.Point(10, 378);
            rememberCheckBox.Size = new System.Drawing.Size(382, 24);
            rememberCheckBox.TabIndex = 6;
            rememberCheckBox.Text = "A&uto exit application when all tasks are done";
            rememberCheckBox.CheckedChanged += new System.EventHandler(this.OnSecondAction);
            // gbFileType
            this.state.fileTypeGroup.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.state.fileTypeGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.entryList,
            this.state.existingListView,
            this.countLabel2,
            this.countLabel});
            this.state.fileTypeGroup.Location = new System.Drawing.Point(402, 318);
            this.state.fileTypeGroup.Size = new System.Drawing.Size(382, 112);
            this.state.fileTypeGroup.TabIndex = 8;
            this.state.fileTypeGroup.TabStop = false;
            this.state.fileTypeGroup.Text = "Fil&e Type - Unavailable - Import";
            // UnavailableColumns
            this.entryList.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.entryList.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.entryList.CheckBoxes = true;
            this.entryList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.entryList.Location = new System.Drawing.Point(196, 32);
            this.entryList.Size = new System.Drawing.Size(176, 72);
            this.entryList.TabIndex = 3;
            this.entryList.View = System.Windows.Forms.View.List;
            this.entryList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnListItemCheckStateChanged);
            // ExistingColumns
            this.state.existingListView.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.state.existingListView.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.state.existingListView.CheckBoxes = true;
            this.state.existingListView.GridLines = true;
            this.state.existingListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.state.existingListView.Location = new System.Drawing.Point(10, 32);
            this.state.existingListView.Size = new System.Drawing.Size(176, 72);
            this.state.existingListView.TabIndex = 2;
            this.state.existingListView.View = System.Windows.Forms.View.List;
            this.state.existingListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnItemCheckStateChanged);
            // lblUnavailable
            this.countLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.countLabel2.Location = new System.Drawing.Point(196, 15);
            this.countLabel2.Size = new System.Drawing.Size(176, 13);
            this.countLabel2.TabIndex = 1;
            // lblExisting
            this.countLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.countLabel.Location = new System.Drawing.Point(10, 15);
            this.countLabel.Size = new System.Drawing.Size(176, 13);
            this.countLabel.TabIndex = 0;
            // gbProxySettings
            this.state.proxyGroup.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.state.proxyGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.browseButton,
            this.state.otherProxyTextBox,
            this.radioFirst,
            this.passwordRadio});
            this.state.proxyGroup.Location = new System.Drawing.Point(10, 435);
            this.state.proxyGroup.Size = new System.Drawing.Size(382, 108);
            this.state.proxyGroup.TabIndex = 9;
            this.state.proxyGroup.TabStop = false;
            this.state.proxyGroup.Text = "Prox&y Settings";
            // btnProxyAdvSettings
            this.browseButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.browseButton.Location = new System.Drawing.Point(302, 77);
            this.browseButton.Size = new System.Drawing.Size(70, 20);
            this.browseButton.TabIndex = 3;
            this.browseButton.Text = "A&dvanced...";
            this.browseButton.Click += new System.EventHandler(this.OnBrowseClicked);
            // tbOtherProxy
            this.state.otherProxyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.state.otherProxyTextBox.Location = new System.Drawing.Point(28, 77);
            this.state.otherProxyTextBox.ReadOnly = true;
            this.state.otherProxyTextBox.Size = new System.Drawing.Size(270, 20);
            this.state.otherProxyTextBox.TabIndex = 2;
            // rbNoProxy
            this.radioFirst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.radioFirst.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioFirst.Location = new System.Drawing.Point(10, 44);
            this.radioFirst.Size = new System.Drawing.Size(362, 24);
            this.radioFirst.TabIndex = 1;
            this.radioFirst.Text = "Use &none";
            // rbAutoProxy
            this.passwordRadio.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.passwordRadio.Checked = true;
            this.passwordRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.passwordRadio.Location = new System.Drawing.Point(10, 14);
            this.passwordRadio.Size = new System.Drawing.Size(362, 24);
            this.passwordRadio.TabIndex = 0;
            this.passwordRadio.TabStop = true;
            this.passwordRadio.Text = "As reported by Windows &internet settings";
            this.passwordRadio.CheckedChanged += new System.EventHandler(this.UpdateItemTexts);
            // gbBrowserInformation
            this.optionsGroup.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.optionsGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.closeButton,
            this.state.userAgentTextBox,
            this.state.userAgentLabel,
            this.firstTextBox,
            this.state.browserIpLabel,
            this.state.networkAddressTextBox,
            this.detailTextBox,
            this.state.networkAddressLabel,
            this.statusLabel,
            this.state.showBrowserInfoCheckBox});
            this.optionsGroup.Location = new System.Drawing.Point(402, 435);
            this.optionsGroup.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optionsGroup.Size = new System.Drawing.Size(382, 108);
            this.optionsGroup.TabIndex = 10;
            this.optionsGroup.TabStop = false;
            this.optionsGroup.Text = "Browser Information";
            // btnChangeUserAgent
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.closeButton.Location = new System.Drawing.Point(302, 77);
            this.closeButton.Size = new System.Drawing.Size(70, 20);
            this.closeButton.TabIndex = 9;
            this.closeButton.Text = "Chan&ge...";
            this.closeButton.Click += new System.EventHandler(this.OnPromptForText);
            // tbUserAgent
            this.state.userAgentTextBox.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.state.userAgentTextBox.Location = new System.Drawing.Point(96, 77);
            this.state.userAgentTextBox.Size = new System.Drawing.Size(201, 20);
            this.state.userAgentTextBox.TabIndex = 8;
            // lblUserAgent
            this.state.userAgentLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.state.userAgentLabel.Location = new System.Drawing.Point(10, 74);
            this.state.userAgentLabel.Size = new System.Drawing.Size(85, 23);
            this.state.userAgentLabel.TabIndex = 7;
            this.state.userAgentLabel.Text = "User Agent";
            this.state.userAgentLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // tbBrowserIP
            this.firstTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.firstTextBox.Location = new System.Drawing.Point(96, 47);
            this.firstTextBox.Size = new System.Drawing.Size(276, 20);
            this.firstTextBox.TabIndex = 6;
            // lblBrowserIP
            this.state.browserIpLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.state.browserIpLabel.Location = new System.Drawing.Point(10, 44);
            this.state.browserIpLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.state.browserIpLabel.Size = new System.Drawing.Size(85, 24);
            this.state.browserIpLabel.TabIndex = 5;
            this.state.browserIpLabel.Text = "Browser IP";
            this.state.browserIpLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // tbNetworkAddress
            this.state.networkAddressTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.state.networkAddressTextBox.Location = new System.Drawing.Point(302, 17);
            this.state.networkAddressTextBox.PasswordChar = '*';
            this.state.networkAddressTextBox.Size = new System.Drawing.Size(70, 20);
            this.state.networkAddressTextBox.TabIndex = 4;
            // tbBrowserName
            this.detailTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.detailTextBox.Location = new System.Drawing.Point(165, 17);
            this.detailTextBox.Size = new System.Drawing.Size(70, 20);
            this.detailTextBox.TabIndex = 3;
            // lblNetworkAddress
            this.state.networkAddressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.state.networkAddressLabel.Location = new System.Drawing.Point(240, 14);
            this.state.networkAddressLabel.Size = new System.Drawing.Size(56, 24);
            this.state.networkAddressLabel.TabIndex = 2;
            this.state.networkAddressLabel.Text = "Network address:";
            this.state.networkAddressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // lblBrowserName
            this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.statusLabel.Location = new System.Drawing.Point(110, 14);
            this.statusLabel.Size = new System.Drawing.Size(55, 24);
            this.statusLabel.TabIndex = 1;
            this.statusLabel.Text = "Browser name";
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // cbShowBrowserInformation
            this.state.showBrowserInfoCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.state.showBrowserInfoCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.state.showBrowserInfoCheckBox.Location = new System.Drawing.Point(10, 14);
            this.state.showBrowserInfoCheckBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.state.showBrowserInfoCheckBox.Size = new System.Drawing.Size(100, 24);
            this.state.showBrowserInfoCheckBox.TabIndex = 0;
            this.state.showBrowserInfoCheckBox.Text = "&Show browser\'s information";
            this.state.showBrowserInfoCheckBox.CheckedChanged += new System.EventHandler(this.OnOptionToggled);
            // btnUpdate
            this.state.updateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.state.updateButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.state.updateButton.Location = new System.Drawing.Point(10, 548);
            this.state.updateButton.Size = new System.Drawing.Size(180, 23);
            this.state.updateButton.TabIndex = 10;
            this.state.updateButton.Text = "&Apply Update from Core Server";
            this.state.updateButton.Click += new System.EventHandler(this.SelectPrimaryMode);
            // btnOk
            this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.applyButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.applyButton.Location = new System.Drawing.Point(208, 548);
            this.applyButton.Size = new System.Drawing.Size(180, 23);
            this.applyButton.TabIndex = 11;
            this.applyButton.Text = "&OK";
            this.applyButton.Click += new System.EventHandler(this.SelectSecondaryMode);
            // btnImport
            this.state.importButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.state.importButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.state.importButton.Location = new System.Drawing.Point(406, 548);
            this.state.importButton.Size = new System.Drawing.Size(180, 23);
            this.state.importButton.TabIndex = 12;
            this.state.importButton.Text = "&Import";
            this.state.importButton.Click += new System.EventHandler(this.SelectTertiaryMode);
            // btnCancel
            cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            cancelButton.Location = new System.Drawing.Point(604, 548);
            cancelButton.Size = new System.Drawing.Size(180, 23);
            cancelButton.TabIndex = 13;
            cancelButton.Text = "&Cancel";
            cancelButton.Click += new System.EventHandler(this.OnCancelClicked);
            // cbWildcardExclusionMatching
            this.state.wildcardCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.state.wildcardCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.state.wildcardCheckBox.Location = new System.Drawing.Point(10, 402);
            this.state.wildcardCheckBox.Size = new System.Drawing.Size(382, 24);
            this.state.wildcardCheckBox.TabIndex = 7;
            this.state.wildcardCheckBox.Text = "Exclusion address wildcard matchi&ng ";
            this.state.wildcardCheckBox.CheckedChanged += new System.EventHandler(this.OnToggleColumnWidth);
            // Options
            this.AcceptButton = this.applyButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = cancelButton;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.state.wildcardCheckBox,
            cancelButton,
            this.state.importButton,
            this.applyButton,
            this.state.updateButton,
            this.optionsGroup,
            this.state.proxyGroup,
            this.state.fileTypeGroup,
            rememberCheckBox,
            this.state.useCookiesCheckBox,
            this.state.collectUrlButton,
            this.browseButton2,
            this.upButton,
            this.state.filterListView,
            this.infoLabel});
            this.MinimumSize = new System.Drawing.Size(100, 100);
            this.Name = "Options";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.OnCloseRequested);
            this.state.fileTypeGroup.ResumeLayout(false);
            this.state.proxyGroup.ResumeLayout(false);
            this.optionsGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
