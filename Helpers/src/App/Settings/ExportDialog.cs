/*
 * A properties dialog that loads one DownloadItem into its text boxes and check box, lets the user
 * edit them, and on OK writes the edited values back onto that same item before asking the main
 * form to reload its downloads. LoadOptions fills the controls and, when the item has a Genre,
 * shows an extra info box and pushes the bottom controls and form height down to fit it. The lock
 * check box decides both which fields are editable and which are saved. The file also holds two
 * generic helpers that act only when a key combined by XOR matches a fixed value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace App.Settings
{

	public partial class ExportDialog : Form
	{
		private TextBox sourceTextBox;
		private GroupBox fileGroupBox;
		private Label sourceLabel;
		private TextBox typeTextBox;
		private Label typeLabel;
		private GroupBox detailsGroupBox;
		private Label fileLabel;
		private TextBox titleTextBox;
		private Label titleLabel;
		private Label commentLabel;
		private TextBox commentTextBox;
		private TextBox tagTextBox;
		private Label tagLabel;
		private Label descriptionLabel;
		private Label noteLabel;
		private Button actionButton;
		private Button okButton;
		private Button cancelButton;
		private GroupBox optionsGroupBox;
		private TextBox fileTextBox;
		private CheckBox lockCheckBox;
		private TextBox infoTextBox;
		private DownloadItem item;
		private Label cookieLabel;
		private TextBox cookieTextBox;
		private Button cookieButton;
		private MainForm2 mainForm;
		private ControlsNamespace.ControlSet controls;
		/// <summary>
		/// The item and main form are stored before InitializeComponent, and LoadOptions runs after
		/// it so the controls it writes to already exist.
		/// </summary>
		public ExportDialog(DownloadItem openDL, MainForm2 main)
		{
			controls = new ControlsNamespace.ControlSet();
			item = openDL;
			mainForm = main;
			InitializeComponent();
			if(this.Parent == null)
			{
				this.StartPosition = FormStartPosition.CenterScreen;
			}

			LoadOptions(openDL);



			this.Icon = FileListModel.FileListItem.Ⴃ<Form>(main, 263, 324);
			ProgressDialog.UpdateControls(actionButton, null, openDL);
			this.ActiveControl = (Control)AcceptButton;
			System.GC.Collect();
		}

		/// <summary>
		/// A null item returns at once, leaving every control at its designer default.
		/// </summary>
		public void LoadOptions(DownloadItem openDL)
		{
			if(openDL == null)
			{
				return;
			}
			// An error while loading the icon is swallowed so the other fields still load.
			try
			{
				controls.Ⴀ.Image = ShellFileInfo.GetFileIconBitmap(openDL.Category, false);
			}
			catch(Exception){}
			
			sourceTextBox.Text = openDL.Source;
			titleTextBox.Text = openDL.Title;
			fileTextBox.Text = openDL.Category;
			controls.ႰႭ.Text = openDL.Author;

			controls.Ⴐ.Text = openDL.ByteCount.ToString() + StringTable.DecodeString(typeof(SplashForm), 4, 606650480, 7) + (openDL.GetPercentText() == UrlFetchForm.DecodeString(5, 1848154104, 14) ? UrlFetchForm.DecodeString(1, 1848154108, 1) : StringTable.DecodeString(typeof(OptionsPanel), 4, 606652904, 20) + openDL.GetPercentText() + SettingsControl.DecryptString(3, 645183290, 'A'));
			controls.Ⴍ.Text = openDL.GetSizeText() + (openDL.Length == -1L ? UrlFetchForm.DecodeString(5, 1848154104, 13) : MessageDialog.ႰႠ<object, object, object>(RegistrySubkeyNames.Ⴓ(null, 1, 1524084941, null), (object)openDL.Length, ToolBarController.DecodeString(4, 1264503978, typeof(SplashForm2)), 60, 35));
			typeTextBox.Text = ShellFileInfo.GetFileTypeName(openDL.Category);
			controls.Ⴜ.Text = openDL.GetCreatedText();
			controls.ႰႠ.Text = openDL.GetModifiedText();
			tagTextBox.Text = openDL.Tag;
			controls.Ⴄ.Text = openDL.Description;
			commentTextBox.Text = openDL.Comment;
			cookieTextBox.Text = openDL.Note;
			lockCheckBox.Checked = openDL.IsLocked;
			// Called directly with null arguments to sync the read-only state with the loaded lock
			// value; the handler ignores its arguments.
			OnLockCheckedChanged(null, null);
			actionButton.Enabled = openDL.Status == DownloadItem.DownloadStatus.Active;

			ExceptionFormatter.Ⴈ<Control>(infoTextBox, 389, 'Ƒ');
			// Without a usable Genre the method returns here, so the info text and the layout
			// below stay unchanged.
			if(openDL.Genre == null || openDL.Genre == UrlFetchForm.DecodeString(3, 1848154110, 6))
			{
				return;
			}
			ControlUtils.Ⴃ<Control>(infoTextBox, 394, 'Ǟ');
			infoTextBox.Text = ExceptionMessages.Ⴍ(13L, 315535497, 6) + openDL.Genre;
			
			System.Windows.Forms.TextBox temptb = infoTextBox;
			Size tempsize = PositionInfo.Ⴐ<Form>(this, 'Ǟ', 397);
			// The box width is the returned width minus its left offset on both sides minus 5,
			// e.g. 400 - 2*10 - 5 = 375.
			temptb.Width = tempsize.Width - infoTextBox.Location.X * 2 - 5;
			
			int iLine;
			iLine = LayoutPositioner.Ⴗ(infoTextBox.Handle);
			
			// Each line gets the font size plus 5, truncated; an 8.25pt font gives 13 pixels, so 3
			// lines make the box 39 high.
			infoTextBox.Height = ((int)(infoTextBox.Font.Size + 5f)) * iLine;

			int iOffset;
			Point pOldDir = controls.ႰႰ.Location;
			int iOldTop = pOldDir.Y;
			Point pOldLoc = infoTextBox.Location;
			// The buttons move to 15 pixels below the box, and the form grows by how far the first
			// moved control went down, so nothing is clipped.
			iOffset = pOldLoc.Y + infoTextBox.Size.Height + 15;
			controls.ႰႰ.Location = new Point(controls.ႰႰ.Location.X, iOffset);
			cancelButton.Location = new Point(cancelButton.Location.X, iOffset);
			actionButton.Location = new Point(actionButton.Location.X, iOffset);
			okButton.Location = new Point(okButton.Location.X, iOffset);
			this.Height += iOffset - iOldTop;
		}
		/// <summary>
		/// Returns the same object OnOkClick edits in place, so callers see the saved values
		/// through it.
		/// </summary>
		public DownloadItem GetOptions()
		{
			return item;
		}

		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(controls.ႰႣ != null)
				{
					controls.ႰႣ.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		private void OnLockCheckedChanged(object sender, EventArgs e)
		{
			// Tag and description are editable only while the lock box is checked.
			tagTextBox.ReadOnly = !lockCheckBox.Checked;
			controls.Ⴄ.ReadOnly = !lockCheckBox.Checked;
		}

		private void OnBrowseClick(object sender, EventArgs e)
		{
			object obj;
			obj = ProfileEditorForm.CreateSaveDialog(item);
			NetworkHelper.ConfigureFileDialog<string, FileDialog>(((SaveFileDialog)(obj)), fileTextBox.Text, 351, 330);
			// On OK both the file box and the source box take the chosen name, the source one
			// after NormalizeLeading with a backslash.
			if(DialogResult.OK == ((SaveFileDialog)(obj)).ShowDialog(this))
			{
				fileTextBox.Text = ((SaveFileDialog)(obj)).FileName;
				sourceTextBox.Text = UriPathHelper.NormalizeLeading(((SaveFileDialog)(obj)).FileName, '\\');
			}
		}


		private void OnMainActionClick(object sender, EventArgs e)
		{
			mainForm.ႷႥ.Ⴜ();
		}

		private void OnOpenFolderClick(object sender, EventArgs e)
		{
			DownloadMenuForm.OpenFolder(this, item.Category);
		}

		private void OnCancelClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}


		private void OnOkClick(object sender, EventArgs e)
		{
			item.Category = fileTextBox.Text;
			item.Source = sourceTextBox.Text;
			item.Title = titleTextBox.Text;
			item.Author = controls.ႰႭ.Text;
			// Comment and note are stored as null when the box text equals the decoded comparison
			// value, otherwise as typed.
			item.Comment = commentTextBox.Text == UrlFetchForm.DecodeString(4, 1848154105, 8) ? null : commentTextBox.Text;
			item.Note = cookieTextBox.Text == UrlFetchForm.DecodeString(3, 1848154110, 5) ? null : cookieTextBox.Text;
			item.IsLocked = lockCheckBox.Checked;
			// When unlocked, the item's existing tag and description are kept and the box contents
			// are discarded.
			if(lockCheckBox.Checked)
			{
				item.Tag = tagTextBox.Text;
				item.Description = controls.Ⴄ.Text;
			}
			DialogResult = DialogResult.OK;
			this.mainForm.ReloadDownloads();
		}

		private void OnCookiesClick(object sender, EventArgs e)
		{
			cookieTextBox.Text = UrlFetchForm.GetCookieHeader(item.Title, MainForm2.CookieJar, true, this);
		}

		/// <summary>
		/// Auto layout lets the runtime choose the order of the fields in memory.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		internal struct RenderState
		{
			internal SizeF bounds;
			internal Pen outlinePen;
			internal Brush fillBrush;
		}


		/// <summary>
		/// Runs once, before the first use of the type.
		/// </summary>
		static ExportDialog()
		{
			OptionsPanel.EnsureResolverHooked();
		}



		internal static int ReleaseComObjectCount<T0> (T0 obj, int gid, short signal)
		{
			int l;
			// Only when signal XOR gid equals 54, e.g. gid 0 and signal 54, is the COM object
			// released and its count returned; any other pair returns 14.
			switch ((signal ^ gid) - 54)
			{
				case 0:
					l = Marshal.ReleaseComObject(obj);
					break;

				default:
					l = 14;
					break;
			}
			return l;
		}

		internal static Icon GetFormIcon<T0> (T0 form, char key, int check) where T0 : Form
		{
			IDisposable oc = null;
			// The icon is returned only when key XOR check equals 107; any other pair returns
			// null.
			switch ((key ^ check) - 107)
			{
				case 0:
					oc = form.Icon;
					break;

				default:
					oc = null;
					break;
			}
			return oc as Icon;
		}
	}
}
