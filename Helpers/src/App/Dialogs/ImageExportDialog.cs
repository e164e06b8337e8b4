/*
 * Shows a fixed tool-window dialog for one download item, with its icon, the item's Owner as the
 * name label and its Group as the path label. The constructor stores the item and options, builds
 * the controls, then fills them. Each button sets a DialogResult and a flag in options, then
 * closes. The Closed handler turns any close that is not OK into Abort, then disposes the form.
 * Static helpers at the end wrap framework calls.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using DownloadItem = Helpers.DownloadItem;

namespace App.Dialogs
{
	public class ImageExportDialog : Form
	{
		private PictureBox iconPictureBox;
		private Label fileNameLabel;
		private Button actionButton;
		private Button saveAsButton;
		private System.ComponentModel.Container components;
		private Label pathLabel;
		private ProgressWindow.ProgressOptions options;
		private DownloadItem item;
		private Label headerLabel;
		private Label locationLabel;
		private Button openButton;

		/// <summary>
		/// InitializeComponent must run before Text and actionButton.Visible are set, because the
		/// controls are created there; showAction overrides the hidden default.
		/// </summary>
		public ImageExportDialog(Form owner, DownloadItem downloadItem, bool showAction, ref ProgressWindow.ProgressOptions progressOptions)
		{
			DownloadSession.SetOwner<Form, Form>(this, owner, '̕', 830);
			item = downloadItem;
			options = progressOptions;
			InitializeComponent();
			Text = ResumeHandler.LookupString(1L, 315538026, 8);
			actionButton.Visible = showAction;
			LoadDetails();
		}

		/// <summary>
		/// A failed icon lookup is swallowed, so the picture box stays empty while both labels are
		/// still filled.
		/// </summary>
		private void LoadDetails()
		{
			try
			{
				iconPictureBox.Image = ShellFileHelper.GetFileIcon(item.Group, true);
			}
			catch (Exception)
			{
			}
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

		private void InitializeComponent()
		{
			headerLabel = new Label();
			iconPictureBox = new PictureBox();
			fileNameLabel = new Label();
			locationLabel = new Label();
			actionButton = new Button();
			openButton = new Button();
			saveAsButton = new Button();
			pathLabel = new Label();
			SuspendLayout();
			headerLabel.Location = new Point(20, 10);
			headerLabel.Name = ResourceNameHelper.LookupString(typeof(ActivityLog), 8, 606653290, 1);
			headerLabel.Size = new Size(385, 23);
			headerLabel.TabIndex = 0;
			headerLabel.Text = ႥႷႷ.LookupString(6, 645183684, '\u0003');
			iconPictureBox.Location = new Point(20, 43);
			iconPictureBox.Name = ႥႷႷ.LookupString(2, 645184920, '\u0099');
			iconPictureBox.Size = new Size(16, 16);
			iconPictureBox.TabIndex = 1;
			iconPictureBox.TabStop = false;
			fileNameLabel.Location = new Point(46, 43);
			fileNameLabel.Name = ResourceLookup.LookupString(2036988591, 'ì', 4, typeof(MetadataTypes.e));
			fileNameLabel.Size = new Size(354, 23);
			fileNameLabel.TabIndex = 2;
			locationLabel.Location = new Point(20, 71);
			locationLabel.Name = ResourceDownloader.DecodeString(17, 183009167, 5);
			locationLabel.Size = new Size(385, 23);
			locationLabel.TabIndex = 3;
			locationLabel.Text = ResumeHandler.LookupString(10L, 315538760, 2);
			actionButton.FlatStyle = FlatStyle.System;
			actionButton.Location = new Point(10, 119);
			actionButton.Name = DownloadTask.LookupString(null, 5, 1524087749, null);
			actionButton.Size = new Size(130, 23);
			actionButton.TabIndex = 5;
			actionButton.Text = ႥႷႷ.LookupString(8, 645183663, 'I');
			actionButton.Visible = false;
			actionButton.Click += ActionButton_Click;
			openButton.FlatStyle = FlatStyle.System;
			openButton.Location = new Point(145, 119);
			openButton.Name = ResourceDownloader.DecodeString(26, 183009176, 6);
			openButton.Size = new Size(130, 23);
			openButton.TabIndex = 6;
			openButton.Text = SettingsHelper.DecodeString(1132628861, null, 2);
			openButton.Click += OpenButton_Click;
			saveAsButton.FlatStyle = FlatStyle.System;
			saveAsButton.Location = new Point(280, 119);
			saveAsButton.Name = StringLookup.LookupString(366545423, 4L, 0);
			saveAsButton.Size = new Size(130, 23);
			saveAsButton.TabIndex = 7;
			saveAsButton.Text = ResourceNameHelper.LookupString(typeof(ႥႥႨ), 2, 606651205, 20);
			saveAsButton.Click += SaveAsButton_Click;
			pathLabel.Location = new System.Drawing.Point(20, 90);
			pathLabel.Name = ႥႷႷ.LookupString(0, 645184918, 'ß');
			pathLabel.Size = new System.Drawing.Size(380, 23);
			pathLabel.TabIndex = 4;
			AcceptButton = openButton;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(417, 150);
			System.Windows.Forms.Control.ControlCollection controls = Controls;
			Control[] value = new Control[8]
			{
				pathLabel,
				saveAsButton,
				openButton,
				actionButton,
				locationLabel,
				fileNameLabel,
				iconPictureBox,
				headerLabel
			};
			controls.AddRange(value);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			MaximizeBox = false;
			MinimizeBox = false;
			string value2 = CookieFetcherForm.DecodeString(6, 1848152388, 11);
			Name = value2;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Closed += OnDialogClosed;
			ResumeLayout(false);
		}

		private void ActionButton_Click(object sender, System.EventArgs e)
		{
			// The owner is cast with as, so mainForm is null when the owner is not a MainForm.
			MainForm mainForm = ShellInfo.GetOwner<Form>(this, 647, '˱') as MainForm;
			DownloadMenuForm.ConfirmAndStart(mainForm, item.Group, item.LocalPath);
			DialogResult = DialogResult.Abort;
			options.Ⴀ = true;
			Close();
		}

		private void OpenButton_Click(object sender, System.EventArgs e)
		{
			ႰႠ.ႷႣ.StartProcess<string>(item.Group, 'Ü', 250);
			DialogResult = DialogResult.OK;
			options.Ⴀ = false;
			Close();
		}

		/// <summary>
		/// Cancelling the save dialog sets DialogResult.None, which keeps this dialog open; on OK
		/// the chosen path goes to Group and a normalized form of it to Owner.
		/// </summary>
		private void SaveAsButton_Click(object sender, System.EventArgs e)
		{
			FileDialog dialog = ProfileEditorForm.CreateSaveDialog(item);
			ႠႰ.SetFileName<FileDialog, string>(dialog as SaveFileDialog, item.Group, 242, 'É');
			ႥႳႣ.SetInitialDirectory<string, FileDialog>(dialog as SaveFileDialog, item.Owner, 795, 782);
			if (dialog.ShowDialog(this) != DialogResult.OK)
			{
				DialogResult = DialogResult.None;
				return;
			}
			item.Group = dialog.FileName;
			item.Owner = UrlHelper.NormalizePathKeepQuery(dialog.FileName, '\\');
			DialogResult = DialogResult.OK;
			options.Ⴀ = false;
			Close();
		}

		private void OnDialogClosed(object sender, System.EventArgs e)
		{
			// Closing from the title bar lands here without OK and is reported like the action
			// button: Abort with the flag true.
			if (DialogResult != DialogResult.OK)
			{
				DialogResult = DialogResult.Abort;
				options.Ⴀ = true;
			}
			Dispose(true);
		}

		static ImageExportDialog()
		{
			Record.Initialize();
		}

		/// <summary>
		/// The check and key parameters are unused; the cast through object throws
		/// InvalidCastException unless fileName is a string.
		/// </summary>
		internal static Process OpenFile<T0>(T0 fileName, char check, int key) where T0 : class
		{
			return Process.Start((string)(object)fileName);
		}

		internal static SHA1 CreateSha1(short check, short key)
		{
			return SHA1.Create();
		}

		internal static Process StartProcessWithArgs<T0, T1>(T0 fileName, T1 arguments, int key, char check) where T0 : class where T1 : class
		{
			return Process.Start((string)(object)fileName, (string)(object)arguments);
		}

		internal static int GetColumnOrdinal<T0>(T0 column, short check, int key) where T0 : DataColumn
		{
			return column.Ordinal;
		}

		internal static Version GetEnvironmentVersion(char check, short key)
		{
			return Environment.Version;
		}

		internal static void CloseWriter<T0>(T0 writer, char check, int key) where T0 : TextWriter
		{
			writer.Close();
		}

		internal static object[] GetCustomAttributesOf<T0, T1>(T0 member, T1 attributeType, bool inherit, int key, short check) where T0 : MemberInfo where T1 : Type
		{
			return member.GetCustomAttributes(attributeType, inherit);
		}
	}
}
