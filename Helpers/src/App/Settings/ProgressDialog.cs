namespace App.Settings
{
	#region Using Directives

	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	#endregion
	
	/// <summary>
	/// Shows the progress and details of a single download.
	/// </summary>
	public class ProgressDialog : System.Windows.Forms.Form
	{
		// The program's callers (the old DetailsForm) use this name for UpdateControls.
		public static void RefreshControls(object target, CheckBox checkBox, DownloadItem item)
		{
			UpdateControls(target, checkBox, item);
		}

		#region Declarations

		public const string PauseText = "Pause";
		public const string ResumeText = "Resume";
		public const string FinishText = "Finish";

		private System.Windows.Forms.Panel generalPanel;
		private System.Windows.Forms.Label urlLabel;
		internal System.Windows.Forms.TextBox sourceTextBox;
		private System.Windows.Forms.Label typeLabel;
		private System.Windows.Forms.Label sizeLabel;
		private System.Windows.Forms.Label hashLabel;
		private System.Windows.Forms.Label saveToLabel;
		private System.Windows.Forms.Panel buttonPanel;
		internal System.Windows.Forms.Button actionButton;
		internal System.Windows.Forms.Button pauseButton;
		internal System.Windows.Forms.Button resumeButton;
		internal System.Windows.Forms.Button finishButton;
		internal System.Windows.Forms.Button closeButton;
		internal System.Windows.Forms.ProgressBar progressBar;
		internal System.Windows.Forms.TextBox pathTextBox;
		internal System.Windows.Forms.TextBox modifiedTextBox;
		internal System.Windows.Forms.TextBox createdTextBox;
		internal System.Windows.Forms.TextBox sizeTextBox;
		internal System.Windows.Forms.TextBox typeTextBox;
		internal System.Windows.Forms.TextBox nameTextBox;
		internal ConnectionForm commandHandler;
		internal DownloadPresenter progressTracker;
		internal ChartControl detailsView;
		private MainForm mainForm;
		private System.Windows.Forms.Panel listPanel;
		private System.Windows.Forms.Label listLabel;
		public System.Windows.Forms.ListView itemsListView;
		private System.Windows.Forms.ColumnHeader idColumn;
		private System.Windows.Forms.ColumnHeader statusColumn;
		public System.Windows.Forms.CheckBox verifyCheckBox;
		public System.Windows.Forms.CheckBox logCheckBox;
		public System.Windows.Forms.CheckBox showDetailsCheckBox;
		private TextBundle.DesignerControls controls;

		/// <summary>
		/// Auto layout lets the runtime order these fields, so the struct cannot be passed to
		/// native code.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		internal struct ViewState
		{
			internal System.Windows.Forms.Label CaptionLabel;
			internal System.Windows.Forms.Label MessageLabel;
			internal System.Windows.Forms.PictureBox IconBox;
			internal System.Windows.Forms.Button OkButton;
			internal System.Windows.Forms.Button CancelButton;
			internal System.Windows.Forms.TextBox InputBox;
			internal System.ComponentModel.Container Components;
			internal DownloadItem Item;
			internal MainForm Owner;
			internal System.Windows.Forms.Label HintLabel;
			internal ProgramList Programs;
			internal System.Windows.Forms.Button HelpButton;
			internal bool Confirmed;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Runs the resolver hook once, before any instance or static member of this type is used.
		/// </summary>
		static ProgressDialog()
		{
			OptionsPanel.EnsureResolverHooked();
		}

		public ProgressDialog(MainForm mainForm, DownloadItem item)
		{
			// The bundle must exist before InitializeComponent, which stores several labels and a
			// column in it, and the item must be set before AddDetailsView reads it back.
			controls = new TextBundle.DesignerControls();
			controls.MainForm = item;

			//
			// Required for Windows Form Designer support
			//
			this.mainForm = mainForm;
			InitializeComponent();
			UpdateControls(this.pauseButton, this.verifyCheckBox, item);
			this.ActiveControl = this.finishButton;

			item.SaveItem();

			// Runs after InitializeComponent because it subscribes to buttons created there.
			WireEvents();
			AddDetailsView();

			this.progressTracker = new DownloadPresenter(this);
			this.progressTracker.Execute();

			this.Icon = this.mainForm.Icon;

			// With priority 0 the thread list starts hidden and the window loses its height, for
			// example 423 - 200 = 223 pixels of client height.
			if (item.Priority == 0)
			{
				this.listPanel.Visible = false;
				Size clientSize = this.ClientSize;
				int width = clientSize.Width;
				Size currentSize = this.ClientSize;
				int height = currentSize.Height;
				Size panelSize = this.listPanel.Size;
				this.ClientSize = new Size(width, height - panelSize.Height);
				this.actionButton.Text = StringTable.DecodeString(typeof(SettingsControl), 8, 606654206, 29);
			}
			// AcceptButton is closeButton, so focus ends there and the earlier finishButton focus
			// is replaced.
			this.ActiveControl = this.AcceptButton as Control;
			GC.Collect();
		}

		/// <summary>
		/// Target may be a Control or a MenuItem; any other object, including null, leaves
		/// everything unchanged.
		/// </summary>
		public static void UpdateControls(object target, CheckBox checkBox, DownloadItem item)
		{
			Control control = target as Control;
			MenuItem menuItem = null;
			if (control == null)
				menuItem = target as MenuItem;

			if (control == null && menuItem == null)
				return;

			// For system entries an idle download stays enabled only once some bytes exist; the
			// early return skips the final enable rule.
			if (ProgramList.IsSystemEntry(item.Owner))
			{
				string text = RegistryBackup.LookupString(2036989380, 'Ë', 8, typeof(IConfigHost));
				if (item.State != DownloadItem.DownloadState.Stopped)
				{
					string idleText = StringTable.DecodeString(typeof(FormActions), 7, 606654155, 12);
					if (menuItem != null)
					{
						menuItem.Text = idleText;
						menuItem.Enabled = (item.Size > 0);
					}
					else
					{
						control.Text = idleText;
						control.Enabled = (item.Size > 0);
					}
				}
				else if (menuItem != null)
				{
					menuItem.Text = text;
					menuItem.Enabled = true;
				}
				else
				{
					control.Text = text;
					control.Enabled = true;
				}

				if (checkBox != null)
				{
					checkBox.Text = text + Shared.LookupString(1132628408, null, 7);
				}
				return;
			}

			if (ProgramList.IsIgnoredPath(item.Owner))
			{
				string caption = ToolBarController.DecodeString(2, 1264502076, typeof(MainForm.PassMode));
				if (menuItem != null)
					menuItem.Text = caption;
				else
					control.Text = caption;

				if (checkBox != null)
				{
					checkBox.Text = caption + Shared.LookupString(1132628409, null, 6);
				}
			}
			else
			{
				string caption = RegistryBackup.LookupString(2036989362, 'é', 5, typeof(ႷႭ));
				if (menuItem != null)
					menuItem.Text = caption;
				else
					control.Text = caption;

				if (checkBox != null)
				{
					checkBox.Text = caption + Shared.LookupString(1132628410, null, 5);
				}
			}

			// Outside system entries the target is enabled only once the download has finished.
			bool active = item.State == DownloadItem.DownloadState.Stopped;

			if (menuItem != null)
				menuItem.Enabled = active;
			else
				control.Enabled = active;
		}

		/// <summary>
		/// Call only while the list is shown; each call subtracts the panel height again.
		/// </summary>
		protected void CollapseList()
		{
			this.actionButton.Visible = false;
			this.listPanel.Visible = false;
			this.Height = this.Height - this.listPanel.Height;
		}

		/// <summary>
		/// Reuses the dialog stored on the item; if showing it throws, a fresh dialog replaces it
		/// and is shown instead.
		/// </summary>
		public static void ShowProgressDialog(DownloadItem item, MainForm mainForm)
		{
			if (item.WorkQueue == null)
			{
				item.WorkQueue = new ProgressDialog(mainForm, item);
			}
			try
			{
				item.WorkQueue.Show();
			}
			catch
			{
				item.WorkQueue = new ProgressDialog(mainForm, item);
				item.WorkQueue.Show();
			}
			// The tracker is started again only when the item has no reader.
			if (item.Connection == null)
			{
				item.WorkQueue.progressTracker.Execute();
			}
			UpdateControls(item.WorkQueue.pauseButton, item.WorkQueue.verifyCheckBox, item);
			item.WorkQueue.Activate();
			item.WorkQueue.BringToFront();
		}

		private void AddDetailsView()
		{
			this.detailsView = new ChartControl(controls.MainForm);

			this.listPanel.Controls.Add(this.detailsView);

			this.detailsView.Location = new System.Drawing.Point(10, 18);
		}

		public bool IsListVisible()
		{
			return this.listPanel.Visible;
		}

		/// <summary>
		/// Height changes by the panel height each time, 200 pixels as laid out, so visibility and
		/// height stay in step.
		/// </summary>
		public void ToggleList()
		{
			this.listPanel.Visible = !this.listPanel.Visible;

			if (this.listPanel.Visible)
			{
				this.Height += this.listPanel.Height;
				this.actionButton.Text = Shared.LookupString(1132628384, null, 7);
			}
			else
			{
				this.Height -= this.listPanel.Height;
				this.actionButton.Text = StringTable.DecodeString(typeof(ႤႰ), 1, 606654199, 27);
			}
		}

		public DownloadItem GetContext()
		{
			return this.controls.MainForm;
		}

		private void WireEvents()
		{
			this.commandHandler = new ConnectionForm(this.mainForm, this);

			// All five buttons share one handler, which has to tell them apart by sender.
			this.actionButton.Click += new EventHandler(this.commandHandler.OnStatusChanged);
			this.pauseButton.Click += new EventHandler(this.commandHandler.OnStatusChanged);
			this.resumeButton.Click += new EventHandler(this.commandHandler.OnStatusChanged);
			this.finishButton.Click += new EventHandler(this.commandHandler.OnStatusChanged);
			this.closeButton.Click += new EventHandler(this.commandHandler.OnStatusChanged);
		}

		public void SetTitle(string title)
		{
			this.Text = title;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (controls.Components != null))
			{
				controls.Components.Dispose();
			}
			base.Dispose( disposing );
		}

		internal static Type GetObjectType<T0>(T0 value, int key, short salt)
		{
			return value.GetType();
		}

		internal static Type GetTypeByName<T0>(T0 name, int key, char salt) where T0 : class
		{
			// Type.GetType returns null for an unknown name; a non-string argument throws
			// InvalidCastException.
			return Type.GetType((string)(object)name);
		}

		internal static void SetTabIndex<T0>(T0 control, int tabIndex, int key, int salt) where T0 : Control
		{
			control.TabIndex = tabIndex;
		}

		internal static Color MakeColor(int red, int green, int blue, short key, short salt)
		{
			// Alpha is always 255; each component outside 0 to 255 throws ArgumentException.
			return Color.FromArgb(red, green, blue);
		}

		internal static bool PathExists(string path, int key1, int key2)
		{
			if ((key1 ^ key2) != 95)
			{
				return false;
			}
			return System.IO.File.Exists(path);
		}

		private void InitializeComponent()
		{
			this.sizeLabel = new System.Windows.Forms.Label();
			this.sourceTextBox = new System.Windows.Forms.TextBox();
			this.typeLabel = new System.Windows.Forms.Label();
			this.generalPanel = new System.Windows.Forms.Panel();
			this.sizeTextBox = new System.Windows.Forms.TextBox();
			this.createdTextBox = new System.Windows.Forms.TextBox();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.typeTextBox = new System.Windows.Forms.TextBox();
			this.modifiedTextBox = new System.Windows.Forms.TextBox();
			this.saveToLabel = new System.Windows.Forms.Label();
			this.hashLabel = new System.Windows.Forms.Label();
			this.controls.StatusLabel = new System.Windows.Forms.Label();
			this.controls.TitleLabel = new System.Windows.Forms.Label();
			this.pathTextBox = new System.Windows.Forms.TextBox();
			this.urlLabel = new System.Windows.Forms.Label();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.showDetailsCheckBox = new System.Windows.Forms.CheckBox();
			this.logCheckBox = new System.Windows.Forms.CheckBox();
			this.verifyCheckBox = new System.Windows.Forms.CheckBox();
			this.controls.DescriptionLabel = new System.Windows.Forms.Label();
			this.closeButton = new System.Windows.Forms.Button();
			this.finishButton = new System.Windows.Forms.Button();
			this.resumeButton = new System.Windows.Forms.Button();
			this.pauseButton = new System.Windows.Forms.Button();
			this.actionButton = new System.Windows.Forms.Button();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.listPanel = new System.Windows.Forms.Panel();
			this.itemsListView = new System.Windows.Forms.ListView();
			this.idColumn = new System.Windows.Forms.ColumnHeader();
			this.statusColumn = new System.Windows.Forms.ColumnHeader();
			this.controls.NameColumn = new System.Windows.Forms.ColumnHeader();
			this.listLabel = new System.Windows.Forms.Label();
			this.generalPanel.SuspendLayout();
			this.buttonPanel.SuspendLayout();
			this.listPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// generalPanel
			// 
			this.generalPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
			            this.progressBar,
			            this.nameTextBox,
			            this.typeTextBox,
			            this.sizeTextBox,
			            this.createdTextBox,
			            this.modifiedTextBox,
			            this.pathTextBox,
			            this.saveToLabel,
			            this.hashLabel,
			            this.controls.StatusLabel,
			            this.controls.TitleLabel,
			            this.sizeLabel,
			            this.typeLabel,
			            this.sourceTextBox,
			            this.urlLabel});
			this.generalPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.generalPanel.Name = "panelGeneral";
			this.generalPanel.Size = new System.Drawing.Size(444, 163);
			this.generalPanel.TabIndex = 0;
			// 
			// sourceTextBox
			// 
			this.sourceTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.sourceTextBox.Location = new System.Drawing.Point(105, 10);
			this.sourceTextBox.Name = "txtURL";
			this.sourceTextBox.ReadOnly = true;
			this.sourceTextBox.Size = new System.Drawing.Size(330, 13);
			this.sourceTextBox.TabIndex = 1;
			this.sourceTextBox.Text = "";
			// 
			// urlLabel
			// 
			this.urlLabel.Location = new System.Drawing.Point(10, 10);
			this.urlLabel.Name = "lblURL";
			this.urlLabel.Size = new System.Drawing.Size(93, 13);
			this.urlLabel.TabIndex = 0;
			this.urlLabel.Text = "URL:";
			// 
			// nameTextBox
			// 
			this.nameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.nameTextBox.Location = new System.Drawing.Point(105, 123);
			this.nameTextBox.Name = "txtSaveTo";
			this.nameTextBox.ReadOnly = true;
			this.nameTextBox.Size = new System.Drawing.Size(330, 13);
			this.nameTextBox.TabIndex = 17;
			this.nameTextBox.Text = "";
			// 
			// sizeLabel
			// 
			this.sizeLabel.Location = new System.Drawing.Point(10, 46);
			this.sizeLabel.Name = "lblSize";
			this.sizeLabel.Size = new System.Drawing.Size(93, 13);
			this.sizeLabel.TabIndex = 5;
			this.sizeLabel.Text = "Size:";
			// 
			// typeTextBox
			// 
			this.typeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.typeTextBox.Location = new System.Drawing.Point(105, 105);
			this.typeTextBox.Name = "txtMD5";
			this.typeTextBox.ReadOnly = true;
			this.typeTextBox.Size = new System.Drawing.Size(330, 13);
			this.typeTextBox.TabIndex = 16;
			this.typeTextBox.Text = "";
			// 
			// sizeTextBox
			// 
			this.sizeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.sizeTextBox.Location = new System.Drawing.Point(105, 87);
			this.sizeTextBox.Name = ConfigPanel.DecodeString(366546897, 0L, 2);
			this.sizeTextBox.ReadOnly = true;
			this.sizeTextBox.Size = new System.Drawing.Size(330, 13);
			this.sizeTextBox.TabIndex = 15;
			this.sizeTextBox.Text = UrlFetchForm.DecodeString(7, 1848154106, 13);
			// 
			// createdTextBox
			// 
			this.createdTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.createdTextBox.Location = new System.Drawing.Point(105, 69);
			this.createdTextBox.Name = ConfigPanel.DecodeString(366546443, 2L, 1);
			this.createdTextBox.ReadOnly = true;
			this.createdTextBox.Size = new System.Drawing.Size(330, 13);
			this.createdTextBox.TabIndex = 14;
			this.createdTextBox.Text = UrlFetchForm.DecodeString(6, 1848154107, 4);
			// 
			// modifiedTextBox
			// 
			this.modifiedTextBox.BackColor = MessageDialog.GetControlColor(733, 767);
			this.modifiedTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.modifiedTextBox.ForeColor = EventBinding.EventBinder.GetControlOrTextColor('\u0097', 172);
			this.modifiedTextBox.Location = new System.Drawing.Point(105, 46);
			this.modifiedTextBox.Name = "txtSize";
			this.modifiedTextBox.Size = new System.Drawing.Size(330, 13);
			this.modifiedTextBox.TabIndex = 13;
			this.modifiedTextBox.Text = "";
			// 
			// pauseButton
			// 
			this.pauseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.pauseButton.Location = new System.Drawing.Point(105, 28);
			this.pauseButton.Name = "btnOpenFile";
			this.pauseButton.TabIndex = 5;
			this.pauseButton.Enabled = false;
			this.pauseButton.Text = "Open File";
			// 
			// showDetailsCheckBox
			// 
			this.showDetailsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.showDetailsCheckBox.Location = new System.Drawing.Point(360, 0);
			this.showDetailsCheckBox.Name = "chkAutoClose";
			this.showDetailsCheckBox.Size = new System.Drawing.Size(90, 18);
			this.showDetailsCheckBox.TabIndex = 3;
			this.showDetailsCheckBox.Checked = true;
			this.showDetailsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.showDetailsCheckBox.Text = "Close";
			// 
			// actionButton
			// 
			this.actionButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.actionButton.Location = new System.Drawing.Point(10, 28);
			this.actionButton.Name = "btnDetails";
			this.actionButton.TabIndex = 4;
			this.actionButton.Text = "Details";
			// 
			// logCheckBox
			// 
			this.logCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.logCheckBox.Location = new System.Drawing.Point(190, 0);
			this.logCheckBox.Name = "chkSaveProgress";
			this.logCheckBox.Size = new System.Drawing.Size(85, 18);
			this.logCheckBox.TabIndex = 2;
			this.logCheckBox.Text = "Save Prog.";
			// 
			// closeButton
			// 
			this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.closeButton.Location = new System.Drawing.Point(360, 28);
			this.closeButton.Name = "btnOption";
			this.closeButton.TabIndex = 8;
			this.closeButton.Text = "Options..";
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			// 
			// finishButton
			// 
			this.finishButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.finishButton.Location = new System.Drawing.Point(275, 28);
			this.finishButton.Name = "btnFinish";
			this.finishButton.TabIndex = 7;
			this.finishButton.Text = "Finish";
			// 
			// verifyCheckBox
			// 
			this.verifyCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.verifyCheckBox.Location = new System.Drawing.Point(105, 0);
			this.verifyCheckBox.Name = "chkSaveConfig";
			this.verifyCheckBox.Size = new System.Drawing.Size(85, 18);
			this.verifyCheckBox.TabIndex = 1;
			this.verifyCheckBox.Text = "Save config";
			// 
			// resumeButton
			// 
			this.resumeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.resumeButton.Location = new System.Drawing.Point(190, 28);
			this.resumeButton.Name = "btnPause";
			this.resumeButton.TabIndex = 6;
			this.resumeButton.Text = "Pause";
			// 
			// typeLabel
			// 
			this.typeLabel.Location = new System.Drawing.Point(10, 28);
			this.typeLabel.Name = "lblType";
			this.typeLabel.Size = new System.Drawing.Size(93, 13);
			this.typeLabel.TabIndex = 4;
			this.typeLabel.Text = "Type";
			// 
			// controls.StatusLabel
			// 
			this.controls.StatusLabel.Location = new System.Drawing.Point(10, 87);
			this.controls.StatusLabel.Name = "lblProtocol";
			this.controls.StatusLabel.Size = new System.Drawing.Size(93, 13);
			this.controls.StatusLabel.TabIndex = 7;
			this.controls.StatusLabel.Text = "Protocol:";
			// 
			// controls.TitleLabel
			// 
			this.controls.TitleLabel.Location = new System.Drawing.Point(10, 69);
			this.controls.TitleLabel.Name = "lblStatus";
			this.controls.TitleLabel.Size = new System.Drawing.Size(93, 13);
			this.controls.TitleLabel.TabIndex = 6;
			this.controls.TitleLabel.Text = "Status:";
			// 
			// pathTextBox
			// 
			this.pathTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.pathTextBox.Location = new System.Drawing.Point(105, 28);
			this.pathTextBox.Name = "txtFileName";
			this.pathTextBox.ReadOnly = true;
			this.pathTextBox.Size = new System.Drawing.Size(330, 13);
			this.pathTextBox.TabIndex = 12;
			this.pathTextBox.Text = "";
			// 
			// saveToLabel
			// 
			this.saveToLabel.Location = new System.Drawing.Point(10, 123);
			this.saveToLabel.Name = "lblSaveTo";
			this.saveToLabel.Size = new System.Drawing.Size(93, 13);
			this.saveToLabel.TabIndex = 9;
			this.saveToLabel.Text = "Save to:";
			// 
			// hashLabel
			// 
			this.hashLabel.Location = new System.Drawing.Point(10, 105);
			this.hashLabel.Name = "lblHash";
			this.hashLabel.Size = new System.Drawing.Size(93, 13);
			this.hashLabel.TabIndex = 8;
			this.hashLabel.Text = "MD5 Checksum:";
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
			            this.showDetailsCheckBox,
			            this.logCheckBox,
			            this.verifyCheckBox,
			            this.controls.DescriptionLabel,
			            this.closeButton,
			            this.finishButton,
			            this.resumeButton,
			            this.pauseButton,
			            this.actionButton});
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonPanel.Location = new System.Drawing.Point(0, 163);
			this.buttonPanel.Name = "panelButtons";
			this.buttonPanel.Size = new System.Drawing.Size(444, 61);
			this.buttonPanel.TabIndex = 1;
			// 
			// controls.DescriptionLabel
			// 
			this.controls.DescriptionLabel.Location = new System.Drawing.Point(10, 0);
			this.controls.DescriptionLabel.Name = "label1";
			this.controls.DescriptionLabel.Size = new System.Drawing.Size(76, 18);
			this.controls.DescriptionLabel.TabIndex = 0;
			this.controls.DescriptionLabel.Text = "Active Threads:";
			this.controls.DescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// listPanel
			// 
			this.listPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
			            this.itemsListView,
			            this.listLabel});
			this.listPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.listPanel.Location = new System.Drawing.Point(0, 224);
			this.listPanel.Name = "panelThreads";
			this.listPanel.Size = new System.Drawing.Size(444, 200);
			this.listPanel.TabIndex = 2;
			// 
			// itemsListView
			// 
			this.itemsListView.BackColor = System.Drawing.Color.DarkGray;
			this.itemsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			            this.idColumn,
			            this.statusColumn,
			            this.controls.NameColumn});
			this.itemsListView.Location = new System.Drawing.Point(10, 41);
			this.itemsListView.Name = "IvThreads";
			this.itemsListView.Size = new System.Drawing.Size(425,151);
			this.itemsListView.TabIndex = 1;
			this.itemsListView.View = System.Windows.Forms.View.Details;
			// 
			// idColumn
			// 
			this.idColumn.Text = "ID";
			this.idColumn.Width = 28;
			// 
			// statusColumn
			// 
			this.statusColumn.Text = "Status";
			this.statusColumn.Width = 100;
			// 
			// controls.NameColumn
			// 
			this.controls.NameColumn.Text = "URL";
			this.controls.NameColumn.Width = 276;
			// 
			// listLabel
			// 
			this.listLabel.Location = new System.Drawing.Point(10, 0);
			this.listLabel.Name = "lblActiveThreads";
			this.listLabel.Size = new System.Drawing.Size(425, 13);
			this.listLabel.TabIndex = 0;
			this.listLabel.Text = "Active threads:";
			this.listLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(10, 146);
			this.progressBar.Name = "progressBarDownload";
			this.progressBar.Size = new System.Drawing.Size(425, 13);
			this.progressBar.TabIndex = 18;
			// 
			// ProgressDialog
			// 
			this.AcceptButton = this.closeButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(444, 423);
			this.Controls.Add(this.listPanel);
			this.Controls.Add(this.buttonPanel);
			this.Controls.Add(this.generalPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "frmNotifier";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.generalPanel.ResumeLayout(false);
			this.buttonPanel.ResumeLayout(false);
			this.listPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
