#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Helpers
{
    /// <summary>
    /// The mode is stored once at construction and read again by OnOkClick, so the texts and the
    /// button action always match the same mode.
    /// </summary>
    public class PhotoDialog : Form
	{
		/// <summary>
		/// These two labels are created by InitializeComponent and are not part of the controls
		/// holder; Full mode overwrites their text.
		/// </summary>
		private System.Windows.Forms.Label headerLabel;
		private System.Windows.Forms.Label noteLabel;

		/// <summary>
		/// Backed by a byte, so a cast can produce values with no name; ApplyMode sends those to
		/// the Standard branch.
		/// </summary>
		public enum DisplayMode : byte
		{
			Standard,
			Compact,
			Hidden,
			Wide,
			Preview,
			Full,
		}

		/// <summary>
		/// Created by the field initializer, which runs before the constructor body, so
		/// InitializeComponent can assign its members. Dispose releases its Components container.
		/// </summary>
		private EnvironmentChecks.AboutDialog controls = new EnvironmentChecks.AboutDialog();
		/// <summary>
		/// Read again in OnOkClick after construction.
		/// </summary>
		private PhotoDialog.DisplayMode mode;

        public PhotoDialog(PhotoDialog.DisplayMode mode)
		{
			this.mode = mode;
			// InitializeComponent creates every control that ApplyMode writes to, so it must run
			// first.
			InitializeComponent();
			ApplyMode(mode);
		}

		/// <summary>
		/// Steps in order: logo, form caption, shared productText, title and version per mode, then
		/// the description. Full mode also changes the extra labels and the checkbox.
		/// </summary>
		private void ApplyMode(PhotoDialog.DisplayMode mode)
		{
			// Any failure while building the logo path or loading the image is swallowed. The logo
			// box stays empty and the rest of the dialog is still set up.
			try
			{
				// The path joins three parts, and only the third depends on whether the mode is
				// Full.
				var logoPath = MenuPresenter.ConcatThree<string, string, string>(
					CharCodes.Decode(659, '˛'),
					FileDownloader.AbortTransferException.ReadLookupString(1382834049, null, 2),
					mode == PhotoDialog.DisplayMode.Full
						? SocketWebResponse.DecodeString(8, 17, 8, 1544756962)
						: SocketWebResponse.DecodeString(0, 9, 5, 1544756958),
					'é', 143);

				// Loads the image from logoPath and puts it in LogoBox.
				ImageLoader.SetImage<System.Drawing.Image, System.Windows.Forms.PictureBox>(this.controls.LogoBox,
					RegistrySettings2.LoadImageFile<string>(logoPath, 403, 428), 794, 'ͩ');
			}

		catch
        {
        }

			// The form caption is set before productText is built, because productText reads the
			// caption back through GetControlText; reordering these steps would build it from the
			// old caption.
			ControlHelper.SetText<string, System.Windows.Forms.Control>(this,
				mode == PhotoDialog.DisplayMode.Full
					? SettingsStore.DecodeString(2119982375, null, 1, 2)
					: TextEventArgs.ConcatStrings<string, string>(
						StringDecoder.LookupString(242929277, 7, typeof(FileTreePanel.NodeKind), 1L),
						MainForm.GetErrorText((MainForm.ItemKind)177), 895, 815),
				770, 885);

			// Built once before the switch and reused as the suffix of the version text in the
			// Compact, Wide, Preview and Standard cases. Full does not use it.
			var productText = MenuPresenter.ConcatThree<string, string, string>(
				SettingsStore.DecodeString(2119982441, null, 14, 8),
				RegistryHelper.GetControlText<System.Windows.Forms.Control>(this, 373, 'Ĝ'),
				FileDownloader.AbortTransferException.ReadLookupString(1382834166, null, 1),
				'̟', 889);

			// Each branch writes exactly the TitleLabel and VersionLabel texts.
			switch (mode)
            {
				case PhotoDialog.DisplayMode.Compact:
					ControlHelper.SetText<string, System.Windows.Forms.Control>(this.controls.TitleLabel,
						ResourceHost.DecodeString(null, 1600164293, '\u0081', 1), 494, 409);
					ControlHelper.SetText<string, System.Windows.Forms.Control>(this.controls.VersionLabel,
						TextEventArgs.ConcatStrings<string, string>(ProfileEditorForm.Decode(1869460371, 15L, 2, null), productText, 558, 638), 517, 626);
					break;
				// Hidden does not use productText; it reads the caption again and puts it in the
				// middle of its version text.
				case PhotoDialog.DisplayMode.Hidden:
					ControlHelper.SetText<string, System.Windows.Forms.Control>(this.controls.TitleLabel,
						ChangeTracker.DecodeString(2104075364, 8, null, 'Ø'), 765, 650);
					ControlHelper.SetText<string, System.Windows.Forms.Control>(this.controls.VersionLabel,
						MenuPresenter.ConcatThree<string, string, string>(
							MenuPresenter.ResolveString(7, typeof(MainForm6.FileEntry), 571028243, null),
							RegistryHelper.GetControlText<System.Windows.Forms.Control>(this, 428, 'ǅ'),
							ProfileEditorForm.Decode(1869459539, 9L, 1, null), '˪', 652),
						306, 325);
					break;
				case PhotoDialog.DisplayMode.Wide:
					ControlHelper.SetText<string, System.Windows.Forms.Control>(this.controls.TitleLabel,
						SocketWebResponse.DecodeString(21, 28, 5, 1544756984), 309, 322);
					ControlHelper.SetText<string, System.Windows.Forms.Control>(this.controls.VersionLabel,
						TextEventArgs.ConcatStrings<string, string>(ImageResources.DecryptString(4, 875229927, ']'), productText, 188, 236), 82, 37);
					break;
				case PhotoDialog.DisplayMode.Preview:
					ControlHelper.SetText<string, System.Windows.Forms.Control>(this.controls.TitleLabel,
						StringDecoder.LookupString(242929536, 3, typeof(MainPresenter), 6L), 710, 689);
					ControlHelper.SetText<string, System.Windows.Forms.Control>(this.controls.VersionLabel,
						TextEventArgs.ConcatStrings<string, string>(SettingsStore.DecodeString(2119982445, null, 8, 5), productText, 762, 682), 326, 305);
					break;
				// Full shows a fixed version string that does not include the caption.
				case PhotoDialog.DisplayMode.Full:
					ControlHelper.SetText<string, System.Windows.Forms.Control>(this.controls.TitleLabel,
						SymmetricEncryptor.GetCachedString(5, 1L, 231392270, 10), 116, 3);
					ControlHelper.SetText<string, System.Windows.Forms.Control>(this.controls.VersionLabel,
						FileDownloader.AbortTransferException.ReadLookupString(1382832157, null, 3), 601, 558);
					break;
				// Standard and any byte value outside the named modes both take this branch.
				case PhotoDialog.DisplayMode.Standard:
				default:
					ControlHelper.SetText<string, System.Windows.Forms.Control>(this.controls.TitleLabel,
						SymmetricEncryptor.GetCachedString(8, 11L, 231392430, 5), 882, 773);
					ControlHelper.SetText<string, System.Windows.Forms.Control>(this.controls.VersionLabel,
						TextEventArgs.ConcatStrings<string, string>(FileDownloader.AbortTransferException.ReadLookupString(1382834125, null, 6), productText, 907, 987), 335, 312);
					break;
			}

			// Placed before each description item in every non-Full mode.
			const char separator = '•';

			// Every mode except Full ends here. The header, note and checkbox keep the state
			// InitializeComponent gave them, so the checkbox stays hidden.
			if (mode != PhotoDialog.DisplayMode.Full)
			{
				// A separator goes before each of the six items, so the text starts with a bullet
				// and has none at the end.
				this.controls.DescriptionLabel.Text = string.Concat(new object[]
				{
					separator,
					FileDownloader.AbortTransferException.ReadLookupString(1382832319, null, 0),
					separator,
					ImageResources.DecryptString(8, 875229891, 'd'),
					separator,
					MenuPresenter.ResolveString(0, typeof(NumericHelper), 571028269, null),
					separator,
					ProfileEditorForm.Decode(1869460474, 3L, 8, null),
					separator,
					SettingsStore.DecodeString(2119982403, null, 10, 1),
					separator,
					FileDownloader.AbortTransferException.ReadLookupString(1382832362, null, 4),
				});
				return;
			}

			// Full replaces the bulleted list with a single string.
			this.controls.DescriptionLabel.Text = FileDownloader.AbortTransferException.ReadLookupString(1382832324, null, 5);

			// Only the text changes here, so noteLabel keeps the Visible value that
			// InitializeComponent set.
			headerLabel.Text = ChangeTracker.DecodeString(2104075456, 5, null, 'Y');
			this.controls.CopyrightLabel.Text = ChangeTracker.DecodeString(2104074324, 0, null, '§');
			noteLabel.Text = ResourceHost.DecodeString(null, 1600164137, '\u001B', 3);
			this.controls.OkButton.Text = ProfileEditorForm.Decode(1869460264, 4L, 3, null);
			// The checkbox is only made visible in Full mode.
			this.controls.ShowOnStartupCheckBox.Visible = true;
		}

		/// <summary>
		/// Only the components container is disposed here. Child controls in Controls are left to
		/// base.Dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// When called from a finalizer, disposing is false and the container is skipped, so
			// only base.Dispose runs.
			if (disposing)
			{
				if (this.controls.Components != null)
				{
					WebAndUiHelpers.DisposeContainer<System.ComponentModel.Container>(this.controls.Components, 495, 467);
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls, gives each one a location, name, size and tab index (0, 1, 2 and
		/// then 6 to 11), then adds them to Controls. BeginInit and EndInit on LogoBox enclose this
		/// setup.
		/// </summary>
		private void InitializeComponent()
		{
			this.controls.LogoBox = new PictureBox();
			this.controls.TitleLabel = new Label();

			this.controls.VersionLabel = new Label();
			headerLabel = new Label();

			this.controls.CopyrightLabel = new Label();
			this.controls.DescriptionLabel = new Label();
			noteLabel = new Label();

			this.controls.OkButton = new Button();

			this.controls.ShowOnStartupCheckBox = new CheckBox();

			((System.ComponentModel.ISupportInitialize)(this.controls.LogoBox)).BeginInit();

			EntryRegistry.ShowControl<System.Windows.Forms.Control>(this, 76, 68);

			SettingsStore2.ApplyLocation<System.Windows.Forms.Control>(this.controls.LogoBox,
				new System.Drawing.Point(0, 7), 855, 774);
			CategoryView.SetControlName<string, System.Windows.Forms.Control>(this.controls.LogoBox,
				StringDecoder.LookupString(242928664, 5, typeof(MessageDialog.MessageKind), 15L), 866, '̲');
			ResizeControl<System.Windows.Forms.Control>(this.controls.LogoBox,
				new System.Drawing.Size(144, 303), 351, 310);
			UserSettings.SetTabIndex<System.Windows.Forms.PictureBox>(this.controls.LogoBox, 0, 139, 181);
			BrowserScanner.SetTabStop<System.Windows.Forms.PictureBox>(this.controls.LogoBox, false, 710, 742);

			FontHelper.FontApplier.SetFont<System.Drawing.Font, System.Windows.Forms.Control>(this.controls.TitleLabel,
				new System.Drawing.Font(FileDownloader.AbortTransferException.ReadLookupString(1382832523, null, 6), 9F,
				System.Drawing.FontStyle.Regular, System.Drawing.
				GraphicsUnit.Point, 0), 'Ɔ', 425);

			SettingsStore2.ApplyLocation<System.Windows.Forms.Control>(this.controls.TitleLabel, 
				new System.Drawing.Point(155, 20), 353, 304);
			CategoryView.SetControlName<string, System.Windows.Forms.Control>(this.controls.TitleLabel,
				ChangeTracker.DecodeString(2104074395, 7, null, 'ý'), 24, 'H');

			ResizeControl<System.Windows.Forms.Control>(this.controls.TitleLabel,
				new System.Drawing.Size(507, 32), 931, 970);

			ConfiguredWebClient.SetTabIndex<System.Windows.Forms.Control>(this.controls.TitleLabel,
				1, 635, 'Ȯ');

			FontHelper.FontApplier.SetFont<System.Drawing.Font, System.Windows.Forms.Control>(this.controls.VersionLabel,
				new System.Drawing.Font(FileDownloader.AbortTransferException.ReadLookupString(1382832521, null, 4), 9F,
				System.Drawing.FontStyle.Regular,
				System.Drawing.GraphicsUnit.Point, 0), 
				'ʷ', 664);

			SettingsStore2.ApplyLocation<System.Windows.Forms.Control>(this.controls.VersionLabel, new System.Drawing.
				Point(155, 72), 551, 630);
			CategoryView.SetControlName<string, System.Windows.Forms.Control>(this.controls.VersionLabel, 
				FileDownloader.AbortTransferException.ReadLookupString(1382833524, null, 3), 757, 'ʥ');
			ResizeControl<System.Windows.Forms.Control>(this.controls.VersionLabel,
				new System.Drawing.Size(507, 48), 691, 730);
			ConfiguredWebClient.SetTabIndex<System.Windows.Forms.Control>(this.controls.VersionLabel, 2, 212, '\u0081');

			FontHelper.FontApplier.SetFont<System.Drawing.Font, System.Windows.Forms.Control>(headerLabel,
				new System.Drawing.Font(FileDownloader.AbortTransferException.ReadLookupString(1382832520, null, 5), 11.25F,
				System.Drawing.FontStyle.Bold,
				System.Drawing.GraphicsUnit.Point, 0), 'ŋ', 356);

			SettingsStore2.ApplyLocation<System.Windows.Forms.Control>(headerLabel, new System.Drawing.Point(155, 125), 914, 963);

			CategoryView.SetControlName<string, System.Windows.Forms.Control>(headerLabel,
				MenuPresenter.ResolveString(1, typeof(SocketWebResponse), 571027607, null), 486, 'ƶ');

			ResizeControl<System.Windows.Forms.Control>(headerLabel, new System.Drawing.
				Size(437, 23), 227, 138);
			ConfiguredWebClient.SetTabIndex<System.Windows.Forms.Control>(headerLabel, 6, 106, '?');
			ControlHelper.SetText<string, System.Windows.Forms.Control>(headerLabel,
				ImageResources.DecryptString(0, 875229836, '\u0091'), 942, 985);

			SettingsStore2.ApplyLocation<System.Windows.Forms.Control>(this.controls.CopyrightLabel,
				new System.Drawing.Point(598, 125), 481, 432);
			CategoryView.SetControlName<string, System.Windows.Forms.Control>(this.controls.CopyrightLabel,
				SocketWebResponse.DecodeString(18, 14, 8, 1544756473), 1016, 'Ψ');
			ResizeControl<System.Windows.Forms.Control>(this.controls.CopyrightLabel,
				new System.Drawing.Size(24, 23), 838, 815);
			ConfiguredWebClient.SetTabIndex<System.Windows.Forms.Control>(this.controls.CopyrightLabel, 7, 690, '˧');

			FontHelper.FontApplier.SetFont<System.Drawing.Font, System.Windows.Forms.Control>(this.controls.DescriptionLabel,
				new System.Drawing.Font(FileDownloader.AbortTransferException.ReadLookupString(1382832526, null, 3), 9.75F,
				System.Drawing.FontStyle.Regular,
				System.Drawing.GraphicsUnit.Point, 0), 'Ȱ', 543);
			SettingsStore2.ApplyLocation<System.Windows.Forms.Control>(this.controls.DescriptionLabel,
				new System.Drawing.Point(155, 152), 687, 766);
			CategoryView.SetControlName<string, System.Windows.Forms.Control>(this.controls.DescriptionLabel,
				ChangeTracker.DecodeString(2104075035, 5, null, '¿'), 349, 'č');

			ResizeControl<System.Windows.Forms.Control>(this.controls.DescriptionLabel, new System.Drawing.
				Size(507, 101), 695, 734);
			ConfiguredWebClient.SetTabIndex<System.Windows.Forms.Control>(this.controls.DescriptionLabel, 8, 623, 'Ⱥ');

			FontHelper.FontApplier.SetFont<System.Drawing.Font, System.Windows.Forms.Control>(noteLabel,
				new System.Drawing.Font(FileDownloader.AbortTransferException.ReadLookupString(1382832517, null, 8),
				9F,
				System.Drawing.FontStyle.Regular,
				System.Drawing.GraphicsUnit.Point,
				0), 'Ϣ', 973);
			SettingsStore2.ApplyLocation<System.Windows.Forms.Control>(noteLabel, new System.Drawing.
				Point(155, 237), 449, 400);
			CategoryView.SetControlName<string, System.Windows.Forms.Control>(noteLabel, 
				SocketWebResponse.DecodeString(30, 14, 2, 1544756479), 914, 'ς');
			ResizeControl<System.Windows.Forms.Control>(noteLabel, new System.Drawing.
				Size(501, 16), 410, 499);
			ConfiguredWebClient.SetTabIndex<System.Windows.Forms.Control>(noteLabel, 9, 879, '̺');
			ControlHelper.SetText<string, System.Windows.Forms.Control>(noteLabel,
				ChangeTracker.DecodeString(2104075508, 4, null, '\n'), 466, 421);
			TreePickerForm.SetControlVisible<System.Windows.Forms.Control>(noteLabel, false, '\0', 90);

			App.Settings.RegistrySettings2.ApplyColors<System.Windows.Forms.Control>(this.controls.OkButton,
				Record.MakeColor(255, 204, 0, '\u0010', 'M'), 'ɝ', 623);
			FontHelper.FontApplier.SetFont<System.Drawing.Font, System.Windows.Forms.Control>(this.controls.OkButton,
				new System.Drawing.Font(ResourceHost.DecodeString(null, 1600164222, 'N', 6), 12F,
				System.Drawing.FontStyle.Bold,
				System.Drawing.GraphicsUnit.Point, 0), '̯', 768);

			SettingsStore2.ApplyLocation<System.Windows.Forms.Control>(this.controls.OkButton, new System.Drawing.
				Point(158, 256), 178, 227);
			CategoryView.SetControlName<string, System.Windows.Forms.Control>(this.controls.OkButton,
				StringDecoder.LookupString(242928673, 0, typeof(ItemTypeHelper.ItemKind), 12L), 640, 'ː');

			ResizeControl<System.Windows.Forms.Control>(this.controls.OkButton, new System.Drawing.
				Size(365, 37), 349, 308);
			ConfiguredWebClient.SetTabIndex<System.Windows.Forms.Control>(this.controls.OkButton, 10, 54, 'c');
			ControlHelper.SetText<string, System.Windows.Forms.Control>(this.controls.OkButton,
				ResourceHost.DecodeString(null, 1600164204, 'm', 2), 836, 819);

			ControlStyler.SetUseVisualStyleBackColor<System.Windows.Forms.ButtonBase>(this.controls.OkButton, false, 713, 718);
			EnvironmentChecks.ShellInterop.AddClickHandler<System.EventHandler,
				System.Windows.Forms.Control>(this.controls.OkButton, new System.EventHandler(OnOkClick),
				130, 175);

			UpdateChecker.ApplyFlatStyle<System.Windows.Forms.ButtonBase>(this.controls.ShowOnStartupCheckBox, System.Windows.Forms.
				FlatStyle.System, 45, 82);
			FontHelper.FontApplier.SetFont<System.Drawing.Font, System.Windows.Forms.Control>(this.controls.ShowOnStartupCheckBox,
				new System.Drawing.Font(FileDownloader.AbortTransferException.ReadLookupString(1382832527, null, 2), 8.25F,
				System.Drawing.FontStyle.Regular,
				System.Drawing.GraphicsUnit.Point, 0), '\u0018', 55);

			SettingsStore2.ApplyLocation<System.Windows.Forms.Control>(this.controls.ShowOnStartupCheckBox,
				new System.Drawing.Point(157, 295), 331, 282);
			CategoryView.SetControlName<string, System.Windows.Forms.Control>(this.controls.ShowOnStartupCheckBox,
				ProfileEditorForm.Decode(1869459848, 0L, 7, null), 100, '4');
			this.controls.ShowOnStartupCheckBox.Size = new System.Drawing.Size(499, 22);
			this.controls.ShowOnStartupCheckBox.TabIndex = 11;
			this.controls.ShowOnStartupCheckBox.Text = ResourceHost.DecodeString(null, 1600164170, '!', 2);
			this.controls.ShowOnStartupCheckBox.Visible = false;

			this.AcceptButton = this.controls.OkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;

			ClientSize = new System.Drawing.Size(669, 316);
			this.Controls.Add(this.controls.ShowOnStartupCheckBox);
			this.Controls.Add(this.controls.OkButton);
			Controls.Add(noteLabel);
			Controls.Add(this.controls.DescriptionLabel);
			this.Controls.Add(this.controls.CopyrightLabel);
			this.Controls.Add(headerLabel);
			Controls.Add(this.controls.VersionLabel);
			this.Controls.Add(this.controls.TitleLabel);
			this.Controls.Add(this.controls.LogoBox);
			this.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);

			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = ProfileEditorForm.Decode(1869460276, 8L, 1, null);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			Closing += new
				System.ComponentModel.CancelEventHandler(OnClosing);

			((System.ComponentModel.ISupportInitialize)(this.controls.LogoBox)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Full mode runs HelpActions.OpenExternal. Every other mode runs
		/// MainMenuHandler.ShowAbout. In both cases the dialog then closes with OK.
		/// </summary>
		private void OnOkClick(object sender, System.EventArgs e)
		{
			// Uses the mode stored by the constructor, which is the same one ApplyMode used for
			// the texts.
			if (PhotoDialog.DisplayMode.Full == mode)
			{
				HelpActions.OpenExternal();
			}
			else
			{
				MainMenuHandler.ShowAbout();
			}

			// Sets the result, then closes. OnClosing still runs during Close and sets
			// DialogResult to OK again.
			MenuController.CloseWithResult<System.Windows.Forms.Form>(this, DialogResult.OK, 702, 721);
			Close();
		}

		/// <summary>
		/// Runs on every close, including the title-bar close button. The checkbox state is saved
		/// even in modes where the checkbox was never shown, so those modes store its default
		/// unchecked value.
		/// </summary>
		private void OnClosing(object sender, CancelEventArgs e)
		{
			// Copies the checkbox state into the shared WindowSettings before the form goes away.
			WindowSettings.StartupFlag = ModemSettingsControl.GetCheckedFlag<System.Windows.Forms.CheckBox>(this.controls.ShowOnStartupCheckBox, 'ʇ', 696);
			// Forces OK as the result however the dialog was closed.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Runs Record.Initialize once, before the first instance is created or any static member
		/// is used.
		/// </summary>
		static PhotoDialog()
		{
			Record.Initialize();
		}

		/// <summary>
		/// InitializeComponent uses this to size every control except the checkbox, whose Size it
		/// sets directly.
		/// </summary>
		internal static void ResizeControl<T0>(T0 control, System.Drawing.Size size, int seed, short marker) where T0 : System.Windows.Forms.Control
		{
			control.Size = size;
		}

		/// <summary>
		/// Returns the event's ExceptionObject unchanged. A null args argument throws
		/// NullReferenceException.
		/// </summary>
		internal static object GetExceptionObject<T0>(T0 args, short seed, short marker) where T0 : System.UnhandledExceptionEventArgs
		{
			return args.ExceptionObject;
		}

		/// <summary>
		/// An argument that is not a string becomes null through the as casts, and string.Concat
		/// treats null as empty. For example, ("a", 5) gives "a".
		/// </summary>
		internal static string ConcatStrings<T0, T1>(T1 first, T0 second, int seed, char marker) where T0 : class where T1 : class
		{
			return string.Concat(first as string, second as string);
		}

		/// <summary>
		/// Returns the item's Checked value as it is when the call is made.
		/// </summary>
		internal static bool IsChecked<T0>(T0 item, short seed, int marker) where T0 : System.Windows.Forms.ListViewItem
		{
			return item.Checked;
		}
	}
}
