/*
 * A settings panel that loads a browser program path, a restart flag and a folder mode from a
 * settings object, lets the user edit them through file and folder dialogs, and writes them back.
 * GetValue validates the paths, stores the edits into that same settings object and returns it.
 * Reset reloads the values and discards any edits. The "next time" radio decides whether the
 * folder box is usable and whether a folder is saved.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Helpers
{
	public partial class FolderBrowserControl : UserControl, IDataProvider
	{
		// Browse for the browser program.
		private void OnBrowseClick(object sender, EventArgs e)
		{
			string path = this.processPathTextBox.Text;
			// The current text seeds the dialog, and it is replaced only when the user confirms
			// with OK.
			if (SettingsControl.ShowFileDialog(ref path, path) == DialogResult.OK)
			{
				this.processPathTextBox.Text = path;
			}
		}

		// Browse for the download folder.
		private void OnOkClick(object sender, EventArgs e)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.SelectedPath = this.folderPathTextBox.Text;
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				this.folderPathTextBox.Text = dialog.SelectedPath;
			}
			dialog.Dispose();
		}

		internal static void SetRequestHeaders<T0, T1>(T0 request, T1 value, char key, int check) where T0 : System.Net.HttpWebRequest where T1 : class
		{
			// The header is picked from check XOR key, minus 20. For example, key 'A' (65) and
			// check 85 give 65^85 = 20, so selector 0 sets UserAgent. A result of 21 sets Accept,
			// and any other value sets nothing.
			int selector = (check ^ key) - 20;
			if (selector == 0)
				request.UserAgent = (string)(object)value;
			else if (selector == 1)
				request.Accept = (string)(object)value;
		}

		public const string FolderPathError = "The folder path is incorrect\n\nTo select a folder, click Browse button.";

		private TextBox processPathTextBox;

		private Button browseProcessButton;

		private FlatGroupBox folderGroupBox;

		private Label folderPathLabel;

		private TextBox folderPathTextBox;

		private Button browseButton;

		private Container components;

		private ExportDialog.ControlGroup controls = new ExportDialog.ControlGroup();

		public FolderBrowserControl(App.Settings.UserSettings settings, TreePickerForm optionsDialog)
		{
			this.controls.FileNameLabel = settings;
			this.controls.Cancelled = optionsDialog;
			this.InitializeComponent();
			this.LoadValues();
			// This is called directly because LoadValues raises CheckedChanged only when the radio
			// state changes, and the radio is already checked after InitializeComponent.
			this.OnSameFolderNextTimeCheckedChanged(null, null);
			ControlStyler.ApplyFlatStyleToControls(this.Controls);
			GC.Collect();
		}

		private void LoadValues()
		{
			this.processPathTextBox.Text = this.controls.FileNameLabel.FilePath;
			this.controls.ResizeCheck.Checked = this.controls.FileNameLabel.IsEnabled;
			// The folder text is filled in only when the settings report not configured.
			if (!this.controls.FileNameLabel.IsConfigured())
			{
				this.folderPathTextBox.Text = this.controls.FileNameLabel.GetPath(null);
			}
			this.controls.FullSizeRadio.Checked = this.controls.FileNameLabel.IsConfigured();
			this.controls.ThumbnailRadio.Checked = !this.controls.FullSizeRadio.Checked;
		}

		protected void ValidatePath(string path, Control control)
		{
			try
			{
				FontHelper.FontApplier.CreateFolder(path);
			}
			catch (Exception ex)
			{
				// Focus moves to the offending box before the message, then the exception
				// propagates so GetValue stops before any setting is written.
				this.ActiveControl = control;
				MessageBox.Show(this.controls.Cancelled, FolderPathError, this.controls.Cancelled.Text, MessageBoxButtons.OK);
				throw ex;
			}
		}

		public void Reset()
		{
			this.LoadValues();
		}

		public object GetValue()
		{
			this.ValidatePath(this.processPathTextBox.Text, this.processPathTextBox);
			// The folder is checked only in "never ask again" mode, because otherwise no folder is
			// saved.
			if (this.controls.ThumbnailRadio.Checked)
			{
				this.ValidatePath(this.folderPathTextBox.Text, this.folderPathTextBox);
			}
			this.controls.FileNameLabel.FilePath = global::ControlHelper.TrimText<string>(this.processPathTextBox.Text, 634, 'ɞ');
			this.controls.FileNameLabel.IsEnabled = this.controls.ResizeCheck.Checked;
			// An empty string is stored when "next time" is selected.
			this.controls.FileNameLabel.SetValue(this.controls.FullSizeRadio.Checked ? "" : this.folderPathTextBox.Text.Trim());
			return this.controls.FileNameLabel;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.controls.BrowseButton = new FlatGroupBox();
			this.controls.ResizeCheck = new CheckBox();
			this.browseProcessButton = new Button();
			this.processPathTextBox = new TextBox();
			this.controls.PreviewHint = new Label();
			this.folderGroupBox = new FlatGroupBox();
			this.controls.ThumbnailRadio = new RadioButton();
			this.controls.FullSizeRadio = new RadioButton();
			this.browseButton = new Button();
			this.folderPathTextBox = new TextBox();
			this.folderPathLabel = new Label();
			this.controls.BrowseButton.SuspendLayout();
			this.folderGroupBox.SuspendLayout();
			this.SuspendLayout();
			this.controls.BrowseButton.Controls.Add(this.controls.ResizeCheck);
			this.controls.BrowseButton.Controls.Add(this.browseProcessButton);
			this.controls.BrowseButton.Controls.Add(this.processPathTextBox);
			this.controls.BrowseButton.Controls.Add(this.controls.PreviewHint);
			this.controls.BrowseButton.FlatStyle = FlatStyle.Flat;
			this.controls.BrowseButton.Location = new Point(10, 10);
			this.controls.BrowseButton.Name = "gbBrowser";
			this.controls.BrowseButton.Size = new Size(375, 95);
			this.controls.BrowseButton.TabIndex = 0;
			this.controls.BrowseButton.TabStop = false;
			this.controls.BrowseButton.Text = "&Browser";
			this.controls.ResizeCheck.FlatStyle = FlatStyle.System;
			this.controls.ResizeCheck.Location = new Point(10, 63);
			this.controls.ResizeCheck.Name = "cbRestart";
			this.controls.ResizeCheck.Size = new Size(166, 24);
			this.controls.ResizeCheck.TabIndex = 3;
			this.controls.ResizeCheck.Text = "&Automatically restart browser";
			this.browseProcessButton.FlatStyle = FlatStyle.System;
			this.browseProcessButton.Location = new Point(290, 63);
			this.browseProcessButton.Name = MenuPresenter.ResolveString(3, typeof(FontHelper.ႰႷ), 571027605, null);
			this.browseProcessButton.Size = new Size(75, 20);
			this.browseProcessButton.TabIndex = 2;
			this.browseProcessButton.Text = StringDecoder.LookupString(242928693, 2, typeof(PropertyBag), 9L);
			this.browseProcessButton.Click += this.OnBrowseClick;
			this.processPathTextBox.Location = new Point(10, 38);
			this.processPathTextBox.Name = "tbProcessPath";
			OptionsPanel.ConfigureTextBox<TextBoxBase>(this.processPathTextBox, true, 842, 805);
			this.processPathTextBox.Size = new Size(355, 20);
			this.processPathTextBox.TabIndex = 1;
			this.controls.PreviewHint.Location = new Point(10, 20);
			this.controls.PreviewHint.Name = "lbProcessPath";
			this.controls.PreviewHint.Size = new Size(355, 13);
			this.controls.PreviewHint.TabIndex = 0;
			this.controls.PreviewHint.Text = "Fully qualified path of &browser:";
			this.controls.PreviewHint.TextAlign = ContentAlignment.MiddleLeft;
			this.folderGroupBox.Controls.Add(this.controls.ThumbnailRadio);
			this.folderGroupBox.Controls.Add(this.controls.FullSizeRadio);
			this.folderGroupBox.Controls.Add(this.browseButton);
			this.folderGroupBox.Controls.Add(this.folderPathTextBox);
			this.folderGroupBox.Controls.Add(this.folderPathLabel);
			this.folderGroupBox.FlatStyle = FlatStyle.Flat;
			this.folderGroupBox.Location = new Point(10, 115);
			this.folderGroupBox.Name = "gbFolder";
			this.folderGroupBox.Size = new Size(375, 118);
			this.folderGroupBox.TabIndex = 1;
			this.folderGroupBox.TabStop = false;
			this.folderGroupBox.Text = "&Default folder to save downloaded file";
			this.controls.ThumbnailRadio.FlatStyle = FlatStyle.System;
			this.controls.ThumbnailRadio.Location = new Point(10, 62);
			this.controls.ThumbnailRadio.Name = "rbSameFolderNeverAgain";
			this.controls.ThumbnailRadio.Size = new Size(355, 24);
			this.controls.ThumbnailRadio.TabIndex = 2;
			this.controls.ThumbnailRadio.Text = "Use the same &folder again and never ask again";
			this.controls.FullSizeRadio.Checked = true;
			this.controls.FullSizeRadio.FlatStyle = FlatStyle.System;
			this.controls.FullSizeRadio.Location = new Point(10, 38);
			this.controls.FullSizeRadio.Name = "rbSameFolderNextTime";
			this.controls.FullSizeRadio.Size = new Size(355, 24);
			this.controls.FullSizeRadio.TabIndex = 1;
			this.controls.FullSizeRadio.TabStop = true;
			this.controls.FullSizeRadio.Text = "Use the same folder &next time";
			this.controls.FullSizeRadio.CheckedChanged += this.OnSameFolderNextTimeCheckedChanged;
			this.browseButton.FlatStyle = FlatStyle.System;
			this.browseButton.Location = new Point(288, 86);
			this.browseButton.Name = "btnBrowse";
			this.browseButton.Size = new Size(75, 20);
			this.browseButton.TabIndex = 4;
			this.browseButton.Text = "&Browse...";
			this.browseButton.Click += this.OnOkClick;
			this.folderPathTextBox.Location = new Point(28, 86);
			this.folderPathTextBox.Name = "tbFolderPath";
			this.folderPathTextBox.ReadOnly = true;
			this.folderPathTextBox.Size = new Size(255, 20);
			this.folderPathTextBox.TabIndex = 3;
			this.folderPathLabel.Location = new Point(10, 20);
			this.folderPathLabel.Name = "lbFolderPath";
			this.folderPathLabel.Size = new Size(355, 13);
			this.folderPathLabel.TabIndex = 0;
			this.folderPathLabel.Text = "&Enter full path of folder where files needs to be saved:";
			this.folderPathLabel.TextAlign = ContentAlignment.MiddleLeft;
			base.Controls.Add(this.folderGroupBox);
			base.Controls.Add(this.controls.BrowseButton);
			base.Name = "CtlBrowserFolder";
			base.Size = new Size(400, 350);
			this.controls.BrowseButton.ResumeLayout(false);
			this.controls.BrowseButton.PerformLayout();
			this.folderGroupBox.ResumeLayout(false);
			this.folderGroupBox.PerformLayout();
			this.ResumeLayout(false);
		}

		private void OnSameFolderNextTimeCheckedChanged(object sender, EventArgs e)
		{
			// The folder box and its Browse button are enabled only while "next time" is
			// unchecked.
			this.folderPathTextBox.Enabled = !this.controls.FullSizeRadio.Checked;
			this.browseButton.Enabled = this.folderPathTextBox.Enabled;
		}

		static FolderBrowserControl()
		{
			Record.Initialize();
		}

		internal sealed class ValueHolder
		{
			internal string Value;
		}
	}
}
