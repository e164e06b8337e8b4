/*
 * Shows a tree with four fixed top-level nodes, indexed to match NodeKind, and mirrors every
 * AppSettings entry as a child under the first three of them. Each entry sits at the same child
 * index under each of those roots, so adding, renaming and removing act on that index across
 * roots. Selecting a node sends the root kind and the selected settings to the main form's stores,
 * which filter and show the matching items. The context menu and the header button all call one
 * CategoryView handler, and list items dropped on a node take that node's level as their rank.
 */
namespace Helpers
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	public class FileTreePanel : UserControl
	{
		// A category's tree image (AppSettings.Mode). Images 0-2 and 9 are the roots; the
		// built-in categories take the images after the roots.
		public enum DisplayMode : byte
		{
			Default = 0,
			Application = 3,
			Component = 4,
			Tool = 5,
			Service = 6,
			Update = 7
		}

		/// <summary>
		/// Gives the kind of the root above the current selection, the same value as
		/// GetSelectedKind.
		/// </summary>
		public NodeKind GetShading() => GetSelectedKind();

		public enum CommandKind : byte
		{
			Open,
			Close,
			Save,
			Load,
			Edit,
			Remove2,
			Create,
			Move,
			Share,
			Export
		}

		public enum NodeKind : byte
		{
			Root,
			Folder,
			Document,
			Archive
		}

		private Panel headerPanel;

		private Label titleLabel;

		internal Button actionButton;

		private TreeView categoryTree;

		private ContextMenu contextMenu;

		private MenuItem newMenuItem;

		private MenuItem renameMenuItem;

		internal MenuItem openMenuItem;

		internal MenuItem deleteMenuItem;

		internal MenuItem pasteMenuItem;

		internal MenuItem propertiesMenuItem;

		private MainForm mainForm;

		internal ImageList iconImages;

		internal CategoryView treeActions;

		private ProxySettingsPanel.ComponentHolder componentHolder = new ProxySettingsPanel.ComponentHolder();

		/// <summary>
		/// InitializeComponent must run first, because the later steps use the tree, the button and
		/// the context menu that it creates.
		/// </summary>
		public FileTreePanel(MainForm owner)
		{
			mainForm = owner;
			InitializeComponent();
			this.FocusTree();
			InitializeActions();
			this.InitializeToolTip();
			Dock = DockStyle.Fill;
			this.AttachDragHandlers();
			GC.Collect();
		}

		private void AttachDragHandlers()
		{
			categoryTree.AllowDrop = true;
			categoryTree.DragEnter += OnTreeDragEnter;
			categoryTree.DragOver += this.OnTreeDragOver;
			categoryTree.DragDrop += this.OnTreeDragDrop;
		}

		public TreeView GetTreeView()
		{
			return categoryTree;
		}

		/// <summary>
		/// Gives the display text for each top-level node; any value outside the four defined kinds
		/// throws.
		/// </summary>
		public static string GetNodeLabel(NodeKind kind)
		{
			switch (kind)
			{
				case NodeKind.Root:
					return ProgramList.DecodeString(2119981167, null, 5, 7);
				case NodeKind.Folder:
					return ProgramList.DecodeString(2119981145, null, 1, 1);
				case NodeKind.Document:
					return ProgramList.DecodeString(2119981133, null, 15, 2);
				case NodeKind.Archive:
					return StringDecoder.LookupString(242928286, 5, typeof(RasApi), 4L);
			}
			throw new Exception(ResourceHost.DecodeString(null, 1600164505, '\u0091', 3));
		}

		public void FocusTree()
		{
			ActiveControl = categoryTree;
		}

		private void BuildRootNodes()
		{
			categoryTree.BeginUpdate();
			// Roots are added in NodeKind order, so a root's Index equals its NodeKind value; the
			// Archive root uses image 9.
			categoryTree.Nodes.Add(new TreeNode(GetNodeLabel(NodeKind.Root), 0, 0));
			categoryTree.Nodes.Add(new TreeNode(GetNodeLabel(NodeKind.Folder), 1, 1));
			categoryTree.Nodes.Add(new TreeNode(GetNodeLabel(NodeKind.Document), 2, 2));
			categoryTree.Nodes.Add(new TreeNode(GetNodeLabel(NodeKind.Archive), 9, 9));
			categoryTree.EndUpdate();
		}

		private void InitializeToolTip()
		{
			ToolTip toolTip = new ToolTip();
			toolTip.SetToolTip(actionButton, ProfileEditorForm.Decode(1869461953, 11L, 5, null));
		}

		/// <summary>
		/// Adds roots each time it is called, so it expects an empty tree; OnPanelLoad only calls
		/// it when the tree has no nodes.
		/// </summary>
		public void LoadFromSnapshot(ProgramList store)
		{
			this.BuildRootNodes();
			foreach (AppSettings settings in store.Entries)
			{
				this.AddTreeNode(settings);
			}
			this.ExpandRootNodes();
		}

		public void ExpandRootNodes()
		{
			categoryTree.Nodes[0].Expand();
			this.FocusTree();
		}

		/// <summary>
		/// Copies the HostName of the node's settings to the child at the same index under every
		/// non-Archive root, keeping the mirrored copies in step.
		/// </summary>
		public void RebuildChildren(TreeNode node)
		{
			string label = ((AppSettings)node.Tag).HostName;
			categoryTree.BeginUpdate();
			foreach (TreeNode root in categoryTree.Nodes)
			{
				if (root.Index != (int)NodeKind.Archive)
				{
					root.Nodes[node.Index].Text = label;
				}
			}
			categoryTree.EndUpdate();
		}

		/// <summary>
		/// The image index is the entry's Mode; for example Mode Tool (5) shows image 5 under roots
		/// 0, 1 and 2, and the Archive root gets no child.
		/// </summary>
		public void AddTreeNode(AppSettings settings)
		{
			categoryTree.BeginUpdate();
			foreach (TreeNode root in categoryTree.Nodes)
			{
				if (root.Index == (int)NodeKind.Archive)
				{
					continue;
				}
				TreeNode treeNode = new TreeNode(settings.HostName, (byte)settings.Mode, (byte)settings.Mode);
				treeNode.Tag = settings;
				root.Nodes.Add(treeNode);
			}
			categoryTree.EndUpdate();
		}

		/// <summary>
		/// Removes the child at the selected node's index from every root that has that many
		/// children, so the Archive root is skipped unless it has children of its own.
		/// </summary>
		public void RemoveSelectedNode()
		{
			int index = categoryTree.SelectedNode.Index;
			categoryTree.BeginUpdate();
			foreach (TreeNode root in categoryTree.Nodes)
			{
				if (root.Nodes != null && root.Nodes.Count > index)
				{
					root.Nodes[index].Remove();
				}
			}
			categoryTree.EndUpdate();
		}

		private void InitializeActions()
		{
			// One handler serves the header button and every context-menu item;
			// CategoryView.Notify gets the clicked object as its sender.
			treeActions = new CategoryView(mainForm, this);
			EventHandler handler = new EventHandler(treeActions.Notify);
			actionButton.Click += handler;
			MainForm.AttachClickHandlersToItems(contextMenu.MenuItems, handler);
			contextMenu.Popup += OnContextMenuPopup;
		}

		public void ResetState()
		{
		}

		/// <summary>
		/// A childIndex of -1, or one past the root's child count, selects the root itself; only a
		/// selected child is expanded, and a kind beyond the root count leaves the selection
		/// unchanged.
		/// </summary>
		public void SelectNode(NodeKind kind, short childIndex)
		{
			short rootIndex = (byte)kind;
			TreeNode node = null;
			bool childSelected = false;
			if (rootIndex < categoryTree.Nodes.Count)
			{
				node = categoryTree.Nodes[rootIndex];
			}
			if (childIndex > -1 && node != null && childIndex < node.Nodes.Count)
			{
				node = node.Nodes[childIndex];
				childSelected = true;
			}
			if (node != null)
			{
				categoryTree.SelectedNode = node;
				if (childSelected)
				{
					node.Expand();
				}
			}
			this.FocusTree();
		}

		public AppSettings GetSelectedData()
		{
			if (categoryTree.SelectedNode != null && categoryTree.SelectedNode.Tag != null)
			{
				return (AppSettings)categoryTree.SelectedNode.Tag;
			}
			return null;
		}

		/// <summary>
		/// Walks up to the top-level node and casts its index to NodeKind; with nothing selected it
		/// returns Root.
		/// </summary>
		public NodeKind GetSelectedKind()
		{
			TreeNode node = GetSelectedNode();
			if (node == null)
			{
				return NodeKind.Root;
			}
			while (node.Parent != null)
			{
				node = node.Parent;
			}
			return (NodeKind)(byte)node.Index;
		}

		/// <summary>
		/// Returns -1 when nothing is selected or a root is selected, and otherwise the child's
		/// index, which is the same under each mirrored root.
		/// </summary>
		public short GetSelectedIndex()
		{
			if (IsNodeEmpty(GetSelectedNode()))
			{
				return -1;
			}
			return (short)GetSelectedNode().Index;
		}

		public TreeNode GetSelectedNode()
		{
			return categoryTree.SelectedNode;
		}

		/// <summary>
		/// Counts a top-level node as empty, so callers use this to tell roots apart from settings
		/// children.
		/// </summary>
		public bool IsNodeEmpty(TreeNode node)
		{
			return node == null || node.Parent == null;
		}

		/// <summary>
		/// The container owns iconImages, so disposing it also releases the tree images.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && componentHolder.Components != null)
			{
				componentHolder.Components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The context menu item order set here (Open, New, Delete, Rename, Paste, Properties) also
		/// sets each item's Index; the ten image keys line up with the root images and DisplayMode
		/// values.
		/// </summary>
		private void InitializeComponent()
		{
			componentHolder.Components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FileTreePanel));
			headerPanel = new Panel();
			actionButton = new Button();
			titleLabel = new Label();
			categoryTree = new TreeView();
			contextMenu = new ContextMenu();
			openMenuItem = new MenuItem();
			newMenuItem = new MenuItem();
			deleteMenuItem = new MenuItem();
			renameMenuItem = new MenuItem();
			pasteMenuItem = new MenuItem();
			propertiesMenuItem = new MenuItem();
			iconImages = new ImageList(componentHolder.Components);
			headerPanel.SuspendLayout();
			SuspendLayout();
			headerPanel.BackColor = SystemColors.Control;
			headerPanel.Controls.Add(actionButton);
			headerPanel.Controls.Add(titleLabel);
			headerPanel.Dock = DockStyle.Top;
			headerPanel.Location = new Point(1, 1);
			headerPanel.Name = ChangeTracker.DecodeString(2104075035, 5, null, 'X');
			headerPanel.Size = new Size(148, 17);
			headerPanel.TabIndex = 0;
			actionButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			actionButton.FlatStyle = FlatStyle.Flat;
			actionButton.Font = new Font(SocketWebResponse.DecodeString(17, 29, 2, 1544756848), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			actionButton.Location = new Point(131, 1);
			actionButton.Name = SocketWebResponse.DecodeString(5, 27, 1, 1544756464);
			actionButton.Size = new Size(15, 15);
			actionButton.TabIndex = 1;
			actionButton.Text = SymmetricEncryptor.GetCachedString(1, 12L, 231395085, 7);
			titleLabel.Location = new Point(2, 2);
			titleLabel.Name = MenuPresenter.ResolveString(7, typeof(AccessorCache.ObjectSetter), 571027601, null);
			titleLabel.Size = new Size(64, 13);
			titleLabel.TabIndex = 0;
			titleLabel.Text = FileDownloader.AbortTransferException.ReadLookupString(1382831668, null, 5);
			titleLabel.TextAlign = ContentAlignment.MiddleLeft;
			categoryTree.ContextMenu = contextMenu;
			categoryTree.Dock = DockStyle.Fill;
			categoryTree.HideSelection = false;
			categoryTree.ImageIndex = 0;
			categoryTree.ImageList = iconImages;
			categoryTree.ItemHeight = 18;
			categoryTree.Location = new Point(1, 18);
			categoryTree.Name = StringDecoder.LookupString(242928681, 8, typeof(ControlHelpers2.TypeKey), 14L);
			categoryTree.SelectedImageIndex = 0;
			categoryTree.ShowLines = false;
			categoryTree.Size = new Size(148, 281);
			categoryTree.TabIndex = 1;
			contextMenu.MenuItems.AddRange(new MenuItem[6]
			{
				openMenuItem,
				newMenuItem,
				deleteMenuItem,
				renameMenuItem,
				pasteMenuItem,
				propertiesMenuItem
			});
			openMenuItem.Index = 0;
			openMenuItem.Text = MenuPresenter.ResolveString(8, typeof(EncodingResolver), 571029479, null);
			newMenuItem.Index = 1;
			newMenuItem.Text = FileDownloader.AbortTransferException.ReadLookupString(1382833604, null, 6);
			deleteMenuItem.Index = 2;
			deleteMenuItem.Text = FileDownloader.AbortTransferException.ReadLookupString(1382831648, null, 6);
			renameMenuItem.Index = 3;
			renameMenuItem.Text = FileDownloader.AbortTransferException.ReadLookupString(1382833600, null, 2);
			pasteMenuItem.Index = 4;
			pasteMenuItem.Text = StringDecoder.LookupString(242928478, 7, typeof(GeneratedAttribute), 0L);
			propertiesMenuItem.Index = 5;
			propertiesMenuItem.Text = MenuPresenter.ResolveString(5, typeof(ShellFileHelper), 571027492, null);
			// The .resx holding the tree images is absent: blank placeholders, one per key below.
			for (int i = 0; i < 10; i++)
			{
				iconImages.Images.Add(new Bitmap(16, 16));
			}
			iconImages.TransparentColor = Color.Transparent;
			iconImages.Images.SetKeyName(0, ChangeTracker.DecodeString(2104074332, 8, null, 's'));
			iconImages.Images.SetKeyName(1, ChangeTracker.DecodeString(2104074325, 1, null, '4'));
			iconImages.Images.SetKeyName(2, ChangeTracker.DecodeString(2104074324, 0, null, 'Ü'));
			iconImages.Images.SetKeyName(3, ChangeTracker.DecodeString(2104074325, 1, null, '\u008A'));
			iconImages.Images.SetKeyName(4, ChangeTracker.DecodeString(2104074327, 3, null, 'R'));
			iconImages.Images.SetKeyName(5, ChangeTracker.DecodeString(2104074320, 4, null, '\u0089'));
			iconImages.Images.SetKeyName(6, ChangeTracker.DecodeString(2104074322, 6, null, '¨'));
			iconImages.Images.SetKeyName(7, ChangeTracker.DecodeString(2104074320, 4, null, '®'));
			iconImages.Images.SetKeyName(8, ChangeTracker.DecodeString(2104074326, 2, null, 'g'));
			iconImages.Images.SetKeyName(9, ChangeTracker.DecodeString(2104074327, 3, null, '§'));
			BackColor = SystemColors.ActiveBorder;
			Controls.Add(categoryTree);
			Controls.Add(headerPanel);
			Name = FileDownloader.AbortTransferException.ReadLookupString(1382831633, null, 7);
			Padding = new Padding(1);
			base.Size = new Size(150, 300);
			Load += OnPanelLoad;
			headerPanel.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>
		/// A selection under the Archive root disables every item; a selected root keeps all items
		/// but Delete and Properties.
		/// </summary>
		private void OnContextMenuPopup(object sender, EventArgs e)
		{
			if (IsRootSelected())
			{
				foreach (MenuItem item in contextMenu.MenuItems)
				{
					item.Enabled = false;
				}
				return;
			}
			foreach (MenuItem item in contextMenu.MenuItems)
			{
				item.Enabled = true;
			}
			if (IsNodeEmpty(GetSelectedNode()))
			{
				deleteMenuItem.Enabled = false;
				propertiesMenuItem.Enabled = false;
			}
		}

		public bool IsRootSelected()
		{
			return NodeKind.Archive == GetSelectedKind();
		}

		/// <summary>
		/// Double-clicking a root does nothing; only a child node starts UpdateCategory.
		/// </summary>
		private void OnTreeDoubleClick(object sender, EventArgs e)
		{
			if (!IsNodeEmpty(GetSelectedNode()))
			{
				treeActions.UpdateCategory();
			}
		}

		/// <summary>
		/// The select and double-click handlers are attached after the saved selection is restored,
		/// so that first selection does not raise OnTreeAfterSelect; ShowSelectedItems is called
		/// directly for it instead.
		/// </summary>
		private void OnPanelLoad(object sender, EventArgs e)
		{
			if (categoryTree.Nodes.Count != 0)
			{
				return;
			}
			this.LoadFromSnapshot(mainForm.GetToolbarStore());
			SelectNode(mainForm.GetConfiguration().Shading, mainForm.GetConfiguration().SelectedIndex);
			this.ShowSelectedItems();
			mainForm.GetStatusStore().ItemList.Refresh();
			categoryTree.AfterSelect += OnTreeAfterSelect;
			categoryTree.DoubleClick += OnTreeDoubleClick;
		}

		/// <summary>
		/// Archive mode is on only for the Archive subtree, and the main form is marked busy in
		/// every other case.
		/// </summary>
		private void ShowSelectedItems()
		{
			bool busy = false;
			if (IsRootSelected())
			{
				mainForm.GetStatusStore().SetArchiveMode(true);
			}
			else
			{
				mainForm.GetStatusStore().SetArchiveMode(false);
				busy = true;
			}
			mainForm.SetBusy(busy);
			mainForm.GetStatusStore().ShowItems(mainForm.GetSettingsStore().GetFiltered(GetSelectedKind(), GetSelectedData()));
			mainForm.RefreshDisplay();
		}

		private void OnTreeAfterSelect(object sender, TreeViewEventArgs e)
		{
			// AfterSelect can arrive for a node that is not the current selection; only the
			// selected node refreshes the item list.
			if (e.Node.IsSelected)
			{
				this.ShowSelectedItems();
				mainForm.GetStatusStore().ItemList.Refresh();
			}
		}

		private static void OnTreeDragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
		}

		/// <summary>
		/// A drop is allowed only over a node; over empty tree space the effect is None.
		/// </summary>
		private void OnTreeDragOver(object sender, DragEventArgs e)
		{
			Point point = categoryTree.PointToClient(new Point(e.X, e.Y));
			TreeNode target = categoryTree.GetNodeAt(point);
			e.Effect = (target == null) ? DragDropEffects.None : DragDropEffects.Move;
		}

		private void OnTreeDragDrop(object sender, DragEventArgs e)
		{
			// Only data stored as a ListView selection in this named format is accepted; anything
			// else is ignored.
			if (!e.Data.GetDataPresent(ImageResources.DecryptString(3, 875233152, 'x'), false))
			{
				return;
			}
			ListView.SelectedListViewItemCollection selectedItems = (ListView.SelectedListViewItemCollection)e.Data.GetData(ImageResources.DecryptString(3, 875233152, 'x'));
			Point point = categoryTree.PointToClient(new Point(e.X, e.Y));
			TreeNode target = categoryTree.GetNodeAt(point);
			if (target == null)
			{
				return;
			}
			AppSettings settings = target.Tag as AppSettings;
			// Dropping on a root, which has no AppSettings tag, gives every dropped download rank
			// 255; a settings child gives them its Level.
			byte level = (settings != null) ? settings.Level : (byte)255;
			foreach (ListViewItem item in selectedItems)
			{
				DownloadItem download = item.Tag as DownloadItem;
				if (download != null)
				{
					download.Rank = level;
				}
			}
		}
	}
}
