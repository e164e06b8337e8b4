/*
 * A modal dialog that shows a download item's icon, file name (`item.Owner`) and path
 * (`item.Group`) and offers up to three actions. The custom button, shown only when the
 * constructor flag asks for it, passes the item's path and local path to `PromptOpenLink` and ends
 * with `Abort`. OK passes the path to `DeleteFile` and ends with `OK`. Save As lets the user pick
 * a new file, rewrites the item's path and name, and ends with `OK`. Each action also sets
 * `options.IsEnabled`. The close handler turns any result other than `OK` into `Abort` and then
 * disposes the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Helpers
{
	public class ExportDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label headerLabel;
		private System.Windows.Forms.Label fileNameLabel;
		private System.Windows.Forms.Label promptLabel;
		private System.Windows.Forms.Button customButton;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PictureBox iconPicture;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button saveAsButton;
		private System.Windows.Forms.Label pathLabel;

		private DownloadItem item;			// Reference to the item we are editing
		/// <summary>
		/// Each button handler writes `IsEnabled` here: true for `Abort` results, false for `OK`
		/// results.
		/// </summary>
		private ProfileEditorForm.EditorOptions options;

		public ExportDialog(System.Windows.Forms.Form owner, DownloadItem item, bool showCustomButton, ref ProfileEditorForm.EditorOptions options)
		{
			Owner = owner;

			// Store away the parameter values
			this.item = item;
			this.options = options;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Text = SocketWebResponse.DecodeString(23, 13, 3, 1544756334);

			// This must run after `InitializeComponent`, which creates the button and hides it by
			// default.
			customButton.Visible = showCustomButton;
			LoadValues();
		}

		private void LoadValues()
		{
			// Show the correct icon for the item
			try
			{
				// If the icon lookup throws, the error is ignored and the picture stays empty.
				iconPicture.Image = ShellFileHelper.GetFileIcon(item.Group, true);
			}
			catch (System.Exception)
			{
			}

			// Fill in current dialog values
			fileNameLabel.Text = item.Owner;
			pathLabel.Text = item.Group;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.headerLabel = new System.Windows.Forms.Label();
			this.iconPicture = new System.Windows.Forms.PictureBox();
			this.fileNameLabel = new System.Windows.Forms.Label();
			this.promptLabel = new System.Windows.Forms.Label();
			this.customButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.saveAsButton = new System.Windows.Forms.Button();
			this.pathLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// headerLabel
			// 
			this.headerLabel.Location = new System.Drawing.Point(20, 10);
			this.headerLabel.Name = MenuPresenter.ResolveString(5, typeof(App.Settings.RegistrySettings2), 571027603, null);
			this.headerLabel.Size = new System.Drawing.Size(385, 23);
			this.headerLabel.TabIndex = 0;
			this.headerLabel.Text = SocketWebResponse.DecodeString(2, 21, 5, 1544755691);
			// 
			// iconPicture
			// 
			this.iconPicture.Location = new System.Drawing.Point(20, 43);
			this.iconPicture.Name = ChangeTracker.DecodeString(2104075037, 3, null, '\u0011');
			this.iconPicture.Size = new System.Drawing.Size(16, 16);
			this.iconPicture.TabIndex = 1;
			this.iconPicture.TabStop = false;
			// 
			// fileNameLabel
			// 
			this.fileNameLabel.Location = new System.Drawing.Point(46, 43);
			this.fileNameLabel.Name = SocketWebResponse.DecodeString(12, 3, 8, 1544756473);
			this.fileNameLabel.Size = new System.Drawing.Size(354, 23);
			this.fileNameLabel.TabIndex = 2;
			// 
			// promptLabel
			// 
			this.promptLabel.Location = new System.Drawing.Point(20, 71);
			this.promptLabel.Name = ChangeTracker.DecodeString(2104074388, 8, null, 'ü');
			this.promptLabel.Size = new System.Drawing.Size(385, 23);
			this.promptLabel.TabIndex = 3;
			this.promptLabel.Text = SymmetricEncryptor.GetCachedString(1, 2L, 231391438, 10);
			// 
			// customButton
			//
			this.customButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.customButton.Location = new System.Drawing.Point(10, 119);
			this.customButton.Name = ImageResources.DecryptString(4, 875231079, '\u0092');
			this.customButton.Size = new System.Drawing.Size(130, 23);
			this.customButton.TabIndex = 5;
			this.customButton.Text = SocketWebResponse.DecodeString(11, 2, 5, 1544755592);
			this.customButton.Visible = false;
			this.customButton.Click += new System.EventHandler(OnCustomClick);
			// 
			// okButton
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(145, 119);
			this.okButton.Name = StringDecoder.LookupString(242928676, 5, typeof(WindowSettings), 1L);
			this.okButton.Size = new System.Drawing.Size(130, 23);
			this.okButton.TabIndex = 6;
			this.okButton.Text = ResourceHost.DecodeString(null, 1600165100, 'B', 3);
			this.okButton.Click += new System.EventHandler(OnOkClick);
			// 
			// saveAsButton
			// 
			this.saveAsButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.saveAsButton.Location = new System.Drawing.Point(280, 119);
			this.saveAsButton.Name = SocketWebResponse.DecodeString(2, 30, 5, 1544756472);
			this.saveAsButton.Size = new System.Drawing.Size(130, 23);
			this.saveAsButton.TabIndex = 7;
			this.saveAsButton.Text = ProfileEditorForm.Decode(1869460995, 13L, 6, null);
			this.saveAsButton.Click += new System.EventHandler(OnSaveAsClick);
			// 
			// pathLabel
			// 
			this.pathLabel.Location = new System.Drawing.Point(20, 90);
			this.pathLabel.Name = StringDecoder.LookupString(242928661, 8, typeof(ControlHolder.ႨႷ), 6L);
			this.pathLabel.Size = new System.Drawing.Size(380, 23);
			this.pathLabel.TabIndex = 4;
			// 
			// ExportDialog
			//
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(417, 150);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.pathLabel,
				this.saveAsButton,
				this.okButton,
				this.customButton,
				this.promptLabel,
				this.fileNameLabel,
				this.iconPicture,
				this.headerLabel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = ChangeTracker.DecodeString(2104076303, 5, null, '\u001E');
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closed += new System.EventHandler(OnFormClosed);
			this.ResumeLayout(false);
		}
		#endregion

		private void OnCustomClick(object sender, System.EventArgs e)
		{
			MainForm mainForm = Owner as MainForm;
			DownloadMenuForm.PromptOpenLink(mainForm, item.Group, item.LocalPath);
			DialogResult = System.Windows.Forms.DialogResult.Abort;
			options.IsEnabled = true;
			Close();
		}

		private void OnOkClick(object sender, System.EventArgs e)
		{
			ChangeEventArgs.DeleteFile(item.Group, 469, 409);
			DialogResult = System.Windows.Forms.DialogResult.OK;
			options.IsEnabled = false;
			Close();
		}

		private void OnSaveAsClick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.FileDialog dialog = ProfileEditorForm.CreateSaveDialog(item);
			AppSettings.ApplyDialogPath(dialog, item.Group, '˔', 'ʁ');
			AppSettings.ApplyDialogPath(dialog, item.Owner, 'ơ', 'Ƿ');
			// Cancelling the save dialog sets the result to `None`, so this dialog stays open and
			// the item is left unchanged.
			if (dialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
			{
				DialogResult = System.Windows.Forms.DialogResult.None;
				return;
			}

			// The item is changed in place, so the caller sees the new path and the name derived
			// from it.
			item.Group = dialog.FileName;
			item.Owner = PathHelper.ToSafeKeyStrict(dialog.FileName, '\\');
			DialogResult = System.Windows.Forms.DialogResult.OK;
			options.IsEnabled = false;
			Close();
		}

		private void OnFormClosed(object sender, System.EventArgs e)
		{
			// Closing from the title bar, or after the custom button, ends here as `Abort` with
			// options enabled.
			if (DialogResult != System.Windows.Forms.DialogResult.OK)
			{
				DialogResult = System.Windows.Forms.DialogResult.Abort;
				options.IsEnabled = true;
			}
			Dispose(true);
		}

		/// <summary>
		/// Activates the form only when `key1 ^ key2` is 68; for example, 64 and 4 give 68, so the
		/// form is activated.
		/// </summary>
		internal static void ActivateWindow(Form form, int key1, int key2)
		{
			if ((key1 ^ key2) != 68)
			{
				return;
			}
			form.Activate();
		}

		/// <summary>
		/// Returns null unless `key1 ^ key2` is 60; for example, with 56 and 4 the three values are
		/// joined as strings.
		/// </summary>
		internal static string JoinText<T0, T1, T2>(T0 first, T1 second, T2 third, int key1, int key2)
		{
			if ((key1 ^ key2) != 60)
			{
				return null;
			}
			return string.Concat(first, second, third);
		}

		/// <summary>
		/// The constructor sets no fields, so every reference here starts as null.
		/// </summary>
		internal sealed class ControlGroup
		{
			internal FlatGroupBox BrowseButton;
			internal System.Windows.Forms.Label PreviewHint;
			internal App.Settings.UserSettings FileNameLabel;
			internal System.Windows.Forms.CheckBox ResizeCheck;
			internal System.Windows.Forms.RadioButton FullSizeRadio;
			internal System.Windows.Forms.RadioButton ThumbnailRadio;
			internal TreePickerForm Cancelled;

			internal ControlGroup()
			{
			}
		}
	}
}
