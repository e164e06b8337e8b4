using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using System.Text;

namespace App.Settings
{
    public class TreePickerForm : Form
    {
        /// <summary>
        /// ActionToolBar's hovered (backButton) and pressed (forwardButton) buttons.
        /// </summary>
        public class ToolbarHolder
        {
            public MainForm Options;
            public ToolBarButton backButton;
            public ToolBarButton forwardButton;
        }

        // The program's names: the main window that owns the dialog, and the reload of every page.
        public MainForm GetContext()
        {
            return GetSettings();
        }

        public void ResetPageItems()
        {
            BeforeApply();
        }

        /// <summary>
        /// Each value is both the index of a tree node and the slot in the page array, so node
        /// order must match this order.
        /// </summary>
        public enum PageKind : byte
        {
            Home = 0,
            Details = 1,
            Summary = 2,
            Archive = 3,
            Reports = 4,
            Notes = 5,
            Index = 6,
            // The program's names for the general and the download-folder pages.
            General = Home,
            Storage = Details
        }

        internal sealed class ViewParams
        {
            internal MainForm Config;
            internal ProgressDialog Provider;

            internal ViewParams()
            {
            }
        }

        private Panel mainPanel;
        private Panel buttonPanel;
        private Label titleLabel;
        private Button okButton;
        private IContainer components;
        private ResourceHost workspace;
        internal ImageList icons;
        private EventBinder.PageState pageState = new EventBinder.PageState();

        static TreePickerForm()
        {
            // Runs once, before the first form is built.
            OptionsPanel.EnsureResolverHooked();
        }

        public TreePickerForm(ResourceHost main, MainForm mainForm)
        {
            workspace = main;
            pageState.MainForm = mainForm;

            // Initialize stuff
            InitializeComponent();
            // One slot per tree node. The slot index equals the node index and the PageKind value.
            pageState.Pages = new Control[pageState.Tree.Nodes.Count];
            CreatePages();
            // Must follow CreatePages, because selecting a node raises AfterSelect, which sets
            // Visible on every slot.
            SelectDefaultPage();
            FormStyler.Apply(ControlAccessor.GetValue(this, 161, 135));
            ActiveControl = (Control)AcceptButton;
            GC.Collect();
        }

        public void BeforeApply()
        {
            try
            {
                // An exception from any page ends the loop and is discarded, so later pages are
                // not applied.
                for (int i = 0; i < pageState.Pages.Length; i++)
                {
                    IDataProvider page = (IDataProvider)pageState.Pages[i];
                    if (page != null) page.Reset();
                }
            }
            catch { }
        }

        public MainForm GetSettings()
        {
            return pageState.MainForm;
        }

        public void SelectPage(PageKind page)
        {
            // Raises AfterSelect, which shows the page and sets the title.
            pageState.Tree.SelectedNode = pageState.Tree.Nodes[(byte)page];
        }

        public void SelectDefaultPage()
        {
            SelectPage(PageKind.Home);
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }

            base.Dispose( disposing );
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pageState.TreePanel = new System.Windows.Forms.Panel();
            this.pageState.Tree = new System.Windows.Forms.TreeView();
            this.icons = new System.Windows.Forms.ImageList(this.components);
            this.mainPanel = new System.Windows.Forms.Panel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.pageState.CancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.pageState.PagePanel = new System.Windows.Forms.Panel();
            this.pageState.HeaderPanel = new System.Windows.Forms.Panel();
            this.titleLabel = new System.Windows.Forms.Label();
            this.pageState.TreePanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.pageState.HeaderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageState.TreePanel
            // 
            this.pageState.TreePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.pageState.Tree});
            this.pageState.TreePanel.Dock = DockStyle.Left;
            this.pageState.TreePanel.DockPadding.Bottom = 10;
            this.pageState.TreePanel.DockPadding.Left = 5;
            this.pageState.TreePanel.DockPadding.Right = 5;
            this.pageState.TreePanel.DockPadding.Top = 5;
            this.pageState.TreePanel.Name = TimedWebClient.DecodeString(22, 183009162, 0);
            this.pageState.TreePanel.Size = new Size(155, 426);
            this.pageState.TreePanel.TabIndex = 0;
            // 
            // pageState.Tree
            // 
            this.pageState.Tree.Dock = DockStyle.Fill;
            this.pageState.Tree.HideSelection = false;
            this.pageState.Tree.ImageList = this.icons;
            this.pageState.Tree.Indent = 19;
            this.pageState.Tree.ItemHeight = 24;
            this.pageState.Tree.Location = new Point(5, 5);
            this.pageState.Tree.Name = StringTable.DecodeString(typeof(KeyTable), 3, 606653309, 3);
            this.pageState.Tree.Nodes.AddRange(new TreeNode[] {
            new TreeNode(StringLookup.GetString(null, 7, 1524088299, null)),
            new TreeNode(StringLookup.GetString(null, 1, 1524088291, null), 1, 1),
            new TreeNode(StringLookup.GetString(null, 2, 1524088310, null), 2, 2),
            new TreeNode(StringLookup.GetString(null, 1, 1524088264, null), 3, 3),
            new TreeNode(StringLookup.GetString(null, 3, 1524088286, null), 4, 4),
            new TreeNode(StringLookup.GetString(null, 4, 1524088234, null), 5, 5),
            new TreeNode(StringLookup.GetString(null, 0, 1524088226, null), 6, 6)});
            this.pageState.Tree.Scrollable = false;
            this.pageState.Tree.ShowLines = false;
            this.pageState.Tree.Size = new Size(145, 411);
            this.pageState.Tree.TabIndex = 0;
            this.pageState.Tree.AfterSelect += new TreeViewEventHandler(this.OnTreeAfterSelect);
            // 
            // icons
            // 
            this.icons.ColorDepth = ColorDepth.Depth8Bit;
            this.icons.ImageSize = new Size(16, 16);
            // No .resx: one blank 16x16 image per node.
            for (int i = 0; i < 7; i++)
                this.icons.Images.Add(new Bitmap(16, 16));
            this.icons.TransparentColor = Color.Transparent;
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.buttonPanel,
            this.pageState.PagePanel,
            this.pageState.HeaderPanel});
            this.mainPanel.Dock = DockStyle.Fill;
            this.mainPanel.DockPadding.Bottom = 10;
            this.mainPanel.DockPadding.Left = 4;
            this.mainPanel.DockPadding.Right = 5;
            this.mainPanel.DockPadding.Top = 5;
            this.mainPanel.Location = new Point(155, 0);
            this.mainPanel.Name = StringLookup.GetString(null, 5, 1524087749, null);
            this.mainPanel.Size = new Size(409, 426);
            this.mainPanel.TabIndex = 1;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.pageState.CancelButton,
            this.okButton});
            this.buttonPanel.Dock = DockStyle.Top;
            this.buttonPanel.Location = new Point(4, 383);
            this.buttonPanel.Name = SettingsControl.DecryptString(6, 645184912, 'Ï');
            this.buttonPanel.Size = new Size(400, 33);
            this.buttonPanel.TabIndex = 2;
            // 
            // pageState.CancelButton
            // 
            this.pageState.CancelButton.DialogResult = DialogResult.Cancel;
            this.pageState.CancelButton.FlatStyle = FlatStyle.System;
            this.pageState.CancelButton.Location = new Point(320, 10);
            this.pageState.CancelButton.Name = UrlFetchForm.DecodeString(5, 1848154006, 12);
            this.pageState.CancelButton.TabIndex = 1;
            this.pageState.CancelButton.Text = UrlFetchForm.DecodeString(5, 1848154016, 14);
            this.pageState.CancelButton.Click += new EventHandler(this.OnCancelClick);
            // 
            // okButton
            // 
            this.okButton.FlatStyle = FlatStyle.System;
            this.okButton.Location = new Point(235, 10);
            this.okButton.Name = RegistryBackup.LookupString(2036988585, 'd', 2, typeof(RegistryValueSetter));
            this.okButton.TabIndex = 0;
            this.okButton.Text = ToolBarController.DecodeString(0, 1264501297, typeof(RegistryHelper));
            this.okButton.Click += new EventHandler(this.OnOkClick);
            // 
            // pageState.PagePanel
            // 
            this.pageState.PagePanel.Dock = DockStyle.Top;
            this.pageState.PagePanel.Location = new Point(4, 33);
            this.pageState.PagePanel.Name = StringTable.DecodeString(typeof(ProgramList), 4, 606653286, 14);
            this.pageState.PagePanel.Size = new Size(400, 350);
            this.pageState.PagePanel.TabIndex = 1;
            // 
            // pageState.HeaderPanel
            // 
            this.pageState.HeaderPanel.BackColor = Color.FromArgb(((byte)(181)), ((byte)(182)), ((byte)(189)));
            this.pageState.HeaderPanel.Controls.Add(this.titleLabel);
            this.pageState.HeaderPanel.Dock = DockStyle.Top;
            this.pageState.HeaderPanel.Font = new Font(TextDecoder.Decode(13L, 315539010, 5), 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.pageState.HeaderPanel.Location = new Point(4, 5);
            this.pageState.HeaderPanel.Name = ConfigPanel.DecodeString(366545420, 3L, 3);
            this.pageState.HeaderPanel.Size = new Size(400, 28);
            this.pageState.HeaderPanel.TabIndex = 0;
            // 
            // titleLabel
            // 
            this.titleLabel.Location = new Point(8, 3);
            this.titleLabel.Name = TimedWebClient.DecodeString(29, 183009180, 2);
            this.titleLabel.Size = new Size(198, 18);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = Shared.LookupString(1132628190, null, 6);
            this.titleLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // TreePickerForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new Size(5, 13);
            this.CancelButton = this.pageState.CancelButton;
            this.ClientSize = new Size(564, 426);
            this.ControlBox = false;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.mainPanel,
            this.pageState.TreePanel});
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ToolBarController.DecodeString(7, 1264503635, typeof(SplashForm2));
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = ConfigPanel.DecodeString(366546173, 10L, 3);
            this.pageState.TreePanel.ResumeLayout(false);
            mainPanel.ResumeLayout(false);
            buttonPanel.ResumeLayout(false);
            this.pageState.HeaderPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private void CreatePages()
        {
            for (int i = 0, e = pageState.Tree.Nodes.Count; i < e; i++)
                CreatePage((PageKind)(byte)i);
            pageState.PagePanel.Controls.AddRange(pageState.Pages);
        }

        private void CreatePage(PageKind kind)
        {
            System.ComponentModel.Component page = null;

            switch (kind)
            {
                // The program's option pages (Helpers) and their stores.
                case PageKind.Home: page = new OptionsPanel(workspace.Cache, this); break;
                case PageKind.Details: page = new FolderBrowserControl(workspace.Loader, this); break;
                case PageKind.Summary: page = new ModemSettingsControl(workspace.Scheduler, this); break;
                case PageKind.Archive: page = new FilterPanel(workspace.Ribbon, this); break;
                case PageKind.Reports: page = new ProxySettingsPanel(workspace.Writer, this); break;
                case PageKind.Notes: page = new OptionsPanel2(workspace.Validator, this); break;
                case PageKind.Index: page = new SettingsControl(workspace.Reader, this); break;
                // Any index past Export lands here, so the tree must not hold more nodes than the
                // enum has values.
                default: throw new Exception(TimedWebClient.DecodeString(18, 183006828, 8));
            }

            ((Control)page).Visible = false;
            pageState.Pages[(byte)kind] = page as Control;
        }

        #region events
        private void OnCancelClick(object sender, System.EventArgs e)
        {
            // Slot 5 is the Notes page; Cancel drops its unsaved edits.
            var paintable = (IDataProvider)pageState.Pages[5];
            paintable.Reset();
            
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            if (Owner == null)
                Hide();
        }

        private void OnOkClick(object sender, System.EventArgs e)
        {
            // Declared outside the try so the catch knows which page failed.
            int i = 0;
            try
            {
                // Apply each tab
                for (i = 0; i < pageState.Pages.Length; i++)
                {
                    if (pageState.Pages[i] != null)
                        ((IDataProvider)pageState.Pages[i]).GetValue();
                }

                // Close
                DialogResult = System.Windows.Forms.DialogResult.OK;
                if (Owner == null)
                    Hide();
            }
            catch (Exception)
            {
                // Shows the page whose ReadSettings threw, and DialogResult None keeps the dialog
                // open so the value can be corrected.
                pageState.Tree.SelectedNode = pageState.Tree.Nodes[i];
                DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        private void OnTreeAfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Acts only when the event's node is the one now selected.
            if (!e.Node.IsSelected) return;
            
            var index = pageState.Tree.SelectedNode.Index;

            // An empty slot is built the first time its node is opened.
            if (pageState.Pages[index] == null)
                CreatePage((PageKind)(byte)index);
            else
                DownloadMenuForm.RefreshAndShow(pageState.Pages[index], 'ϕ', 923);

            titleLabel.Text = pageState.Tree.SelectedNode.Text;

            // Only the selected page is shown. Every slot must be non-null here, or this throws.
            for (int i = 0, count = pageState.Pages.Length; i < count; i++)
                pageState.Pages[i].Visible = (i == index);
        }
        #endregion

        internal static System.Net.SecurityProtocolType GetSecurityProtocol(int key1, int key2)
        {
            if ((key1 ^ key2) != 114)
            {
                return default(System.Net.SecurityProtocolType);
            }
            return System.Net.ServicePointManager.SecurityProtocol;
        }

        internal static int ReadLastError(int key1, int key2)
        {
            if ((key1 ^ key2) != 93)
            {
                return 0;
            }
            return System.Runtime.InteropServices.Marshal.GetLastWin32Error();
        }

        internal static void SetControlVisible<T>(T control, bool visible, int key1, int key2) where T : Control
        {
            if ((key1 ^ key2) != 90)
            {
                return;
            }
            control.Visible = visible;
        }

        internal static bool TryFocusControl<T>(T control, int key1, int key2) where T : Control
        {
            switch ((key1 ^ key2) - 44)
            {
                case 0:
                    return control.Visible;
                case 1:
                    return control.Focus();
            }
            return false;
        }
    }
}
