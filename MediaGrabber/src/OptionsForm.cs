/*
 * Builds a fixed-size tool-window dialog with two settings pages on a tab control and an OK/Cancel
 * strip below. The constructor runs InitializeComponent first, so the tab pages exist before each
 * page control is created, added to its tab and stored in pages. OK asks every stored page for
 * GetResource through IResourceSource and then closes; Cancel only closes. The static helpers each
 * do one property read or call only when their two key arguments XOR to a fixed constant,
 * otherwise returning a fallback, null or false.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace MediaGrabber
{
	public class OptionsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Control[] pages;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage generalTab;
		private MainForm mainForm;
		private ConfirmDialog.TabPanels panels;

		/// <summary>
		/// A static constructor runs once, before the first instance is built, so the resolver is
		/// registered before any panel is created.
		/// </summary>
		static OptionsForm()
		{
			OptionsPanel.RegisterResourceResolver();
		}

		public OptionsForm(MainForm mainForm)
		{
			this.mainForm = mainForm;
			this.InitializeComponent();
			// OnOkClick casts every entry of pages to IResourceSource, so both panel types must
			// implement it or clicking OK throws InvalidCastException.
			IResourceSource source = new OptionsPanel2(mainForm);
            RegistryHelpers.GetControls<Control>(this.generalTab, 948, 937).Add((OptionsPanel2) source);
			UserControl panel = new OptionsPanel(mainForm);
            RegistryHelpers.GetControls<Control>(this.panels.MainTab, 202, 215).Add((OptionsPanel) panel);
            pages = new Control[] { (OptionsPanel2)source, (OptionsPanel)panel };
			TopMost = true;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                    PageCache.DisposeContainer<Container>(components, 562, 'ȫ');
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
		{
            this.panels.LeftPanel = new System.Windows.Forms.Panel();
            cancelButton = new System.Windows.Forms.Button();
            okButton = new System.Windows.Forms.Button();
            this.panels.RightPanel = new System.Windows.Forms.Panel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.generalTab = new System.Windows.Forms.TabPage();
            this.panels.MainTab = new System.Windows.Forms.TabPage();
            AppState.ConfigureControl<Control>(this.panels.LeftPanel, 783, '͓');
            AppState.ConfigureControl<Control>(this.panels.RightPanel, 909, 'ϑ');
            AppState.ConfigureControl<Control>(this.tabControl, 1007, 'γ');
            AppState.ConfigureControl<Control>(this, 274, 'ŉ');

            RegistryHelpers.GetControls<Control>(this.panels.LeftPanel, 284, 257).AddRange(new Control[] { cancelButton, okButton });
            RegistrySettings.Entry.SetControlLocation<Control>(this.panels.LeftPanel, new Point(0, 279), 701, 673);
            UiHelpers.SetControlName<string, Control>(this.panels.LeftPanel, RegistrySettings.Entry.DecodeString(1996846611, '+', 7, typeof(RegistryHelpers.KeyEntry)), 493, 447);
            DownloadQueue.ApplySize<Control>(this.panels.LeftPanel, new Size(400, 38), 351, 'Ń');
            LayoutPersistence.SetTabIndex<Control>(this.panels.LeftPanel, 0, 899, 'Π');

            AppLauncher.SetDialogResult<Button>(cancelButton, DialogResult.Cancel, 177, 'ñ');
            DownloadQueue.ApplyFlatStyle<ButtonBase>(cancelButton, FlatStyle.System, 933, 1022);
            RegistrySettings.Entry.SetControlLocation<Control>(cancelButton, new Point(310, 5), 347, 327);
            UiHelpers.SetControlName<string, Control>(cancelButton, RegistrySettings.Entry.DecodeString(1996846618, 'Ö', 2, typeof(ConfirmDialog)), 211, 129);
            LayoutPersistence.SetTabIndex<Control>(cancelButton, 1, 193, 'â');
            EventWatcherHost.SetControlText<string, Control>(cancelButton, OptionsPanel2.DecodeString(13, 7, 129428628, 4L), 'ť', 292);
            MediaToolbar.AddClickHandler<EventHandler, Control>(cancelButton, new EventHandler(OnCancelClick), 'ˮ', '˭');

            DownloadQueue.ApplyFlatStyle<ButtonBase>(okButton, FlatStyle.System, 337, 266);
            RegistrySettings.Entry.SetControlLocation<Control>(okButton, new Point(225, 5), 278, 266);
            UiHelpers.SetControlName<string, Control>(okButton, RegistrySettings.Entry.DecodeString(1996846598, '=', 2, typeof(ControlHelpers)), 591, 541);
            LayoutPersistence.SetTabIndex<Control>(okButton, 0, 711, 'ˤ');
            EventWatcherHost.SetControlText<string, Control>(okButton, RegistrySettings.Entry.DecodeString(1996846809, '¥', 7, typeof(DownloadQueue.PageWorker)), '̦', 871);
            MediaToolbar.AddClickHandler<EventHandler, Control>(okButton, new EventHandler(OnOkClick), 'ś', 'Ř');

            RegistryHelpers.GetControls<Control>(this.panels.RightPanel, 413, 384).AddRange(new Control[] { this.tabControl });
            UiHelpers.SetControlName<string, Control>(this.panels.RightPanel, RegistrySettings.Entry.DecodeString(1996846623, 'ß', 3, typeof(RegistrySettings.Entry)), 780, 862);
            DownloadQueue.ApplySize<Control>(this.panels.RightPanel, new Size(400, 279), 725, 'ˉ');
            LayoutPersistence.SetTabIndex<Control>(this.panels.RightPanel, 1, 75, 'h');

            RegistryHelpers.GetControls<Control>(this.tabControl, 547, 574).AddRange(new Control[] { this.generalTab, this.panels.MainTab });
            EventWatcherHost.SetDock<Control>(this.tabControl, DockStyle.Fill, 292, 326);
            UiHelpers.SetControlName<string, Control>(this.tabControl, RegistrySettings.Entry.DecodeString(1996846646, '\u0012', 6, typeof(ControlHelpers.MediumLayoutBlock)), 34, 112);
            CheckBoxReader.SetSelectedIndex<TabControl>(this.tabControl, 0, '\u0344', '̦');
            DownloadQueue.ApplySize<Control>(this.tabControl, new Size(400, 279), 392, 'Ɣ');
            LayoutPersistence.SetTabIndex<Control>(this.tabControl, 0, 71, 'd');

            OptionsPanel.SetTabLocation<TabPage>(this.generalTab, new Point(4, 22), 40, 125);
            UiHelpers.SetControlName<string, Control>(this.generalTab, RegistrySettings.Entry.DecodeString(1996846600, '\u0083', 4, typeof(AppLauncher.LaunchItem)), 314, 360);
            DownloadQueue.ApplySize<Control>(this.generalTab, new Size(392, 253), 141, '\u0091');
            EventWatcherHost.SetTabIndex<TabPage>(this.generalTab, 0, 312, 298);
            EventWatcherHost.SetControlText<string, Control>(this.generalTab, RegistrySettings.Entry.DecodeString(1996849097, 'õ', 8, typeof(ControlHelpers.LargeLayoutBlock)), 'Ɯ', 477);

            OptionsPanel.SetTabLocation<TabPage>(this.panels.MainTab, new Point(4, 22), 70, 19);
            UiHelpers.SetControlName<string, Control>(this.panels.MainTab, RegistrySettings.Entry.DecodeString(1996846616, '\u0016', 8, typeof(MainForm.ItemAnimator)), 99, 49);
            this.panels.MainTab.Size = new Size(392, 253);
            this.panels.MainTab.TabIndex = 1;
            this.panels.MainTab.Text = OptionsPanel2.DecodeString(28, 0, 129428616, 2L);

            AcceptButton = okButton;
            AutoScaleBaseSize = new Size(5, 13);
            CancelButton = cancelButton;
            ClientSize = new Size(394, 315);
            ControlBox = false;
            this.Controls.AddRange(new Control[] { this.panels.RightPanel, this.panels.LeftPanel });
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = OptionsPanel2.DecodeString(12, 4, 129428610, 14L);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = OptionsPanel2.DecodeString(2, 6, 129425444, 2L);
            this.panels.LeftPanel.ResumeLayout(false);
            this.panels.RightPanel.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Pages are handled in array order, general tab first; null entries are skipped rather
		/// than failing.
		/// </summary>
		private void OnOkClick(object sender, EventArgs e)
		{
            for (int i = 0; i < this.pages.Length; i++)
            {
                if(this.pages[i] != null)
                    ((IResourceSource)this.pages[i]).GetResource();
            }

            AppState.CloseForm<Form>(this, 712, 684);
		}

		private void OnCancelClick(object sender, EventArgs e)
		{
            AppState.CloseForm<Form>(this, 453, 417);
		}

        /// <summary>
        /// Selector is (fallback ^ key) - 61: with fallback 0, key 61 gives 0 and returns X, key 60
        /// gives 1 and returns Y; anything else returns fallback unchanged.
        /// </summary>
        internal static int GetCoordinate(ref Point point, char key, int fallback)
        {
            switch ((fallback ^ key) - 61)
            {
                case 0:
                    return point.X;
                case 1:
                    return point.Y;
                default:
                    return fallback;
            }
        }

        internal static Encoding GetEncoding(int codePage, char key, short check)
        {
            if ((key ^ check) - 39 == 0)
                return Encoding.GetEncoding(codePage);
            return null;
        }

        internal static ListView.ColumnHeaderCollection GetColumns<T0>(T0 listView, int key, char check)
            where T0 : ListView
        {
            if ((check ^ key) - 46 == 0)
                return listView.Columns;
            return null;
        }

        internal static string GetClassName<T0>(T0 path, short key, int check)
            where T0 : System.Management.ManagementPath
        {
            if ((check ^ key) - 8 == 0)
                return path.ClassName;
            return null;
        }

        internal static System.Diagnostics.ProcessModuleCollection GetModules<T0>(T0 process, char key, int check)
            where T0 : System.Diagnostics.Process
        {
            if ((key ^ check) - 56 == 0)
                return process.Modules;
            return null;
        }

        internal static int GetWidth<T0>(T0 control, char key, int fallback)
            where T0 : Control
        {
            // Both selector 0 and 1 return Width: fallback 80 with key 1 gives 81 ^ 0 = 81,
            // selector 0.
            int selector = (fallback ^ key) - 81;
            if (selector == 0 || selector == 1)
                return control.Width;
            return fallback;
        }

        /// <summary>
        /// Both arguments are cast to string, so a non-string object throws InvalidCastException
        /// instead of returning false.
        /// </summary>
        internal static bool EndsWithText<T0, T1>(T1 text, T0 suffix, char key, short check)
            where T0 : class
            where T1 : class
        {
            if ((check ^ key) - 77 == 0)
                return ((string)(object)text).EndsWith((string)(object)suffix);
            return false;
        }

        internal static void SetColumnText<T0, T1>(T1 header, T0 text, int key, short check)
            where T0 : class
            where T1 : ColumnHeader
        {
            // When the check fails the header text is left untouched.
            if ((check ^ key) - 1 == 0)
                header.Text = (string)(object)text;
        }

        internal static void RotateImage<T0>(T0 image, RotateFlipType flipType, short key, short check)
            where T0 : Image
        {
            if ((key ^ check) - 69 == 0)
                image.RotateFlip(flipType);
        }
	}
}
