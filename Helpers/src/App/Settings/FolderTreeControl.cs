/*
 * A user control that shows four fixed root nodes and mirrors each AppSettings entry as a child,
 * tagged with that object, under the first three roots. On load it fills the tree from the main
 * form, restores the main form's saved selection, and only then hooks the select and double-click
 * handlers, so that restoring the selection does not trigger them. Later selection changes pass
 * the selected kind and settings to the main form and tray icon object to filter and reload items.
 * Because every mirrored root holds the same entries in the same order, a child's Index identifies
 * one entry across roots.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;


namespace App.Settings
{
	public class FolderTreeControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel headerPanel;
		internal System.Windows.Forms.Button RefreshButton;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.MenuItem startMenuItem;
		internal System.Windows.Forms.MenuItem addMenuItem;
		internal System.Windows.Forms.MenuItem renameMenuItem;
		internal System.Windows.Forms.MenuItem deleteMenuItem;
		internal System.Windows.Forms.MenuItem RefreshMenuItem;
		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.ImageList IconList;
		internal PopupBinder PopupHandler;

		private MainForm2 mainForm;
		private System.Windows.Forms.Label headingLabel;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem propertiesMenuItem;

		public FolderTreeControl(MainForm2 mainForm)
		:
			base()
		{
			// Stored before the init calls because InitMenus hands it to PopupBinder and
			// OnControlLoad reads from it.
			this.mainForm = mainForm;
			
			InitializeComponent();
			
			FocusTree();
			// Must follow InitializeComponent, which creates RefreshButton and contextMenu that
			// InitMenus wires up.
			InitMenus();
			InitToolTip();
			Dock = System.Windows.Forms.DockStyle.Fill;
			InitDragDrop();
			
			GC.Collect();
		}
		
		void InitDragDrop()
		{
			treeView.AllowDrop = true;
			treeView.DragEnter += new System.Windows.Forms.DragEventHandler(OnTreeDragEnter);
			treeView.DragOver += new System.Windows.Forms.DragEventHandler(OnTreeDragOver);
			treeView.DragDrop += new System.Windows.Forms.DragEventHandler(OnTreeDragDrop);
		}

		public System.Windows.Forms.TreeView GetTree()
		{
			return treeView;
		}

		/// <summary>
		/// Maps each NodeKind to its root caption; any other value, e.g. (NodeKind)7, throws.
		/// </summary>
		public static string GetLabel(FolderTreeControl.NodeKind kind)
		{
			if (kind == FolderTreeControl.NodeKind.Downloading)
				return "Downloading Files";
			if (kind == FolderTreeControl.NodeKind.Queued)
				return "Queues";
			if (kind == FolderTreeControl.NodeKind.Completed)
				return "Completed";
			if (kind == FolderTreeControl.NodeKind.Scheduled)
				return "Scheduled";
			throw new System.Exception("Invalid");
		}

		public void FocusTree()
		{
			ActiveControl = treeView;
		}

		/// <summary>
		/// Roots are added in NodeKind order so each root's Index equals its kind's byte value;
		/// SelectNode and GetSelectedKind rely on that. The image indexes 0, 1, 2 and 9 pick icons
		/// from IconList.
		/// </summary>
		void AddRootNodes()
		{
			treeView.BeginUpdate();
			
			treeView.Nodes.Add(new System.Windows.Forms.TreeNode(GetLabel(FolderTreeControl.NodeKind.Downloading), 0, 0));
			treeView.Nodes.Add(new System.Windows.Forms.TreeNode(GetLabel(FolderTreeControl.NodeKind.Queued), 1, 1));
			treeView.Nodes.Add(new System.Windows.Forms.TreeNode(GetLabel(FolderTreeControl.NodeKind.Completed), 2, 2));
			treeView.Nodes.Add(new System.Windows.Forms.TreeNode(GetLabel(FolderTreeControl.NodeKind.Scheduled), 9, 9));

			treeView.EndUpdate();
		}

		void InitToolTip()
		{
			System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
			toolTip.SetToolTip(RefreshButton, StringTable.DecodeString(typeof(AppSettings), 2, 606650938, 28));
		}
		
		/// <summary>
		/// Adds roots without clearing, so it expects an empty tree; OnControlLoad calls it only
		/// when Nodes.Count is 0. The order of list.Entries fixes each entry's child index.
		/// </summary>
		public void RebuildTree(ProgramList list)
		{
			AddRootNodes();
			
			foreach (AppSettings settings in list.Entries)
			{
				AddNode(settings);
			}
			
			ExpandRoot();
		}

		public void ExpandRoot()
		{
			treeView.Nodes[0].Expand();
			FocusTree();
		}

		/// <summary>
		/// The node must carry an AppSettings Tag, or the cast throws. Its Index is used to find
		/// the matching child under roots 0 to 2; root 3 (Scheduled) has no children.
		/// </summary>
		public void UpdateNodeText(System.Windows.Forms.TreeNode node)
		{
			string text = ((AppSettings)node.Tag).DataFolder;
			treeView.BeginUpdate();
			
			foreach(System.Windows.Forms.TreeNode root in treeView.Nodes)
			{
				if(root.Index != 3)
				{
					root.Nodes[node.Index].Text = text;
				}
			}
			treeView.EndUpdate();
		}
		
		public void AddNode(AppSettings settings)
		{
			treeView.BeginUpdate();
			
			foreach (System.Windows.Forms.TreeNode root in treeView.Nodes)
			{
				if (root.Index != 3)
				{
					// Mode is used as the icon index, so it must be a valid IconList position (0
					// to 9).
					System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(settings.DataFolder, settings.Mode, settings.Mode);
					node.Tag = settings;
					root.Nodes.Add(node);
				}
			}
			
			treeView.EndUpdate();
		}

		/// <summary>
		/// Needs a selected node, or SelectedNode.Index throws. The selected node's Index is
		/// removed from each root that has that many children; e.g. index 1 drops the second child
		/// under roots 0 to 2.
		/// </summary>
		public void RemoveMissingNodes()
		{
			int index = treeView.SelectedNode.Index;
			treeView.BeginUpdate();
			foreach (System.Windows.Forms.TreeNode root in treeView.Nodes)
			{
				if (root.Nodes != null && root.Nodes.Count > index)
					root.Nodes[index].Remove();
			}
			treeView.EndUpdate();
		}


		void InitMenus()
		{
			
			System.EventHandler menuHandler;
			
			PopupHandler = new PopupBinder(mainForm, this);
			
			// One handler instance serves both the RefreshButton click and the context menu items
			// passed to MainForm2.ClearMenuItems.
			menuHandler = new System.EventHandler(PopupHandler.OnMenuItemClick);
			RefreshButton.Click += menuHandler;
			MainForm2.ClearMenuItems(contextMenu.MenuItems, menuHandler);
			contextMenu.Popup += new System.EventHandler(OnContextMenuPopup);
		}


		public void Idle()
		{
		}

		public void SelectNode(FolderTreeControl.NodeKind kind, short index)
		{
			// Casting the kind to byte gives the root position, because roots follow NodeKind
			// order.
			short rootIndex = (byte)kind;
			System.Windows.Forms.TreeNode node = null;
			bool expand = false;

			if (rootIndex > -1 && rootIndex < treeView.Nodes.Count)
				node = treeView.Nodes[rootIndex];

			// An index of -1 selects the root alone. An index past the child count keeps the root
			// selected but still expands it; e.g. (Completed, 5) with three children selects root
			// 2 and expands it.
			if (index > -1 && node != null)
			{
				if (index < node.Nodes.Count)
					node = node.Nodes[index];
				expand = true;
			}
			
			if (node != null)
			{
				treeView.SelectedNode = node;
				if (expand)
					node.Expand();
			}
			FocusTree();
		}

		public AppSettings GetSelectedModel()
		{
			if (treeView.SelectedNode != null && treeView.SelectedNode.Tag != null)
				return (AppSettings)treeView.SelectedNode.Tag;
			return null;
		}

		public FolderTreeControl.NodeKind GetSelectedKind()
		{
			System.Windows.Forms.TreeNode node = GetSelectedNode();
			// With nothing selected, Downloading is reported.
			if (node == null)
				return FolderTreeControl.NodeKind.Downloading;
			if (node.Parent != null)
				node = node.Parent;
			// A child is mapped to its parent root, so the root's Index is read back as the kind.
			return (FolderTreeControl.NodeKind)(byte)node.Index;
		}

		public short GetSelectedIndex()
		{
			// IsSelectable is true for roots, so only a child's Index is returned; roots and an
			// empty selection give -1.
			if (GetSelectedNode() != null && !IsSelectable(GetSelectedNode()))
				return (short)GetSelectedNode().Index;
			return -1;
		}

		public System.Windows.Forms.TreeNode GetSelectedNode()
		{
			return treeView.SelectedNode;
		}

		/// <summary>
		/// True only for root nodes, since they have no parent; null gives false.
		/// </summary>
		public bool IsSelectable(System.Windows.Forms.TreeNode node)
		{
			if (node == null)
				return false;
			if (node.Parent == null)
				return true;
			
			return false;
		}
		
		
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
		
		#region Component Designer generated code
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderTreeControl));
			headerPanel = new System.Windows.Forms.Panel();
			RefreshButton = new System.Windows.Forms.Button();
			headingLabel = new System.Windows.Forms.Label();
			treeView = new System.Windows.Forms.TreeView();
			contextMenu = new System.Windows.Forms.ContextMenu();
			this.addMenuItem = new System.Windows.Forms.MenuItem();
			this.propertiesMenuItem = new System.Windows.Forms.MenuItem();
			renameMenuItem = new System.Windows.Forms.MenuItem();
			startMenuItem = new System.Windows.Forms.MenuItem();
			deleteMenuItem = new System.Windows.Forms.MenuItem();
			this.RefreshMenuItem = new System.Windows.Forms.MenuItem();
			this.IconList = new System.Windows.Forms.ImageList(this.components);
			
			headerPanel.SuspendLayout();
			this.SuspendLayout();
			
			headerPanel.BackColor = MessageDialog.GetHeaderColor(998, 964);
			headerPanel.Controls.Add(RefreshButton);
			headerPanel.Controls.Add(headingLabel);
			headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			headerPanel.Location = new System.Drawing.Point(1, 1);
			headerPanel.Name = "TreePanel";
			headerPanel.Size = new System.Drawing.Size(148, 17);
			headerPanel.TabIndex = 0;
			

			RefreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			RefreshButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			RefreshButton.Font = new System.Drawing.Font(ExceptionMessages.DecodeString(0L, 315539023, 8), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			RefreshButton.Location = new System.Drawing.Point(131, 1);
			RefreshButton.Name = "ButtonMinimize";
			RefreshButton.Size = new System.Drawing.Size(15, 15);
			RefreshButton.TabIndex = 1;
			RefreshButton.Text = "-";
			
			
			headingLabel.Location = new System.Drawing.Point(2, 2);
			headingLabel.Name = "LabelHeading";
			headingLabel.Size = new System.Drawing.Size(64, 13);
			headingLabel.TabIndex = 0;
			headingLabel.Text = "TreeView";
			headingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			
			treeView.ContextMenu = contextMenu;
			treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			treeView.HideSelection = false;
			treeView.ImageIndex = 0;
			treeView.ImageList = this.IconList;
			treeView.ItemHeight = 18;
			treeView.Location = new System.Drawing.Point(1, 18);
			treeView.Name = "DownloadManagerTreeView";
			treeView.SelectedImageIndex = 0;
			treeView.ShowRootLines = false;
			treeView.Size = new System.Drawing.Size(148, 281);
			treeView.TabIndex = 1;
			
			
			{
			System.Windows.Forms.Menu.MenuItemCollection menuItems = contextMenu.MenuItems;
			System.Windows.Forms.MenuItem[] items =
					 {
					 this.addMenuItem, this.propertiesMenuItem,
					 renameMenuItem,
					 startMenuItem,
					 deleteMenuItem,
					 this.RefreshMenuItem};
			menuItems.AddRange(items);
			}
			this.addMenuItem.Index = 0;
			this.addMenuItem.Text = "Delete";
			
			this.propertiesMenuItem.Index = 1;
			this.propertiesMenuItem.Text = "Properties";
			
			renameMenuItem.Index = 2;
			renameMenuItem.Text = "Stop";
			
			startMenuItem.Index = 3;
			startMenuItem.Text = "Start";
			
			deleteMenuItem.Index = 4;
			deleteMenuItem.Text = "-";
			
			this.RefreshMenuItem.Index = 5;
			this.RefreshMenuItem.Text = "Restart";

			this.IconList.ImageStream = ((System.Windows.Forms.ImageListStreamer)resources.GetObject(ExceptionMessages.DecodeString(5L, 315536029, 5)));
			this.IconList.TransparentColor = System.Drawing.Color.Transparent;
			this.IconList.Images.SetKeyName(0, "");
			this.IconList.Images.SetKeyName(1, "");
			this.IconList.Images.SetKeyName(2, "");
			this.IconList.Images.SetKeyName(3, "");
			this.IconList.Images.SetKeyName(4, "");
			this.IconList.Images.SetKeyName(5, "");
			this.IconList.Images.SetKeyName(6, "");
			this.IconList.Images.SetKeyName(7, "");
			this.IconList.Images.SetKeyName(8, "");
			this.IconList.Images.SetKeyName(9, "");
			
			
			this.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.Controls.Add(treeView);
			this.Controls.Add(headerPanel);
			this.Name = "DownloadManagerTree";
			this.Padding = new System.Windows.Forms.Padding(1);
			this.Size = new System.Drawing.Size(150, 300);
			this.Load += new System.EventHandler(OnControlLoad);
			
			headerPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		void OnContextMenuPopup(object sender, EventArgs e)
		{
			// When the Scheduled root is selected, every context item is disabled.
			if (IsFolderSelected())
			{
				foreach (System.Windows.Forms.MenuItem item in contextMenu.MenuItems)
				{
					item.Enabled = false;
				}
				return;
			}
			
			foreach (System.Windows.Forms.MenuItem item in contextMenu.MenuItems)
			{
				item.Enabled = true;
			}
			
			// For the other roots, everything stays enabled except renameMenuItem and
			// RefreshMenuItem.
			if (IsSelectable(GetSelectedNode()))
			{
				renameMenuItem.Enabled = false;
				this.RefreshMenuItem.Enabled = false;
			}
		}
		

		public bool IsFolderSelected()
		{
			if (FolderTreeControl.NodeKind.Scheduled == GetSelectedKind())
				return true;
			return false;
		}

		void OnTreeDoubleClick(object sender, EventArgs e)
		{
			// A double-click on a root does nothing; on a child it goes to
			// PopupBinder.OpenSelected.
			if (IsSelectable(GetSelectedNode()))
				return;
			PopupHandler.OpenSelected();
		}
		

		void OnControlLoad(object sender, EventArgs e)
		{
			// This guard keeps a repeated Load from adding the roots again.
			if (treeView.Nodes.Count != 0)
				return;
			RebuildTree(mainForm.GetCookieHolder());
			SelectNode(mainForm.GetDownloadList().SelectedKind, mainForm.GetDownloadList().SelectedIndex);
			// Called directly because AfterSelect is not hooked yet when SelectNode runs above.
			UpdateSelection();
			mainForm.GetTrayIconObject().MenuController.Refresh();
			treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(OnTreeAfterSelect);
			treeView.DoubleClick += new System.EventHandler(OnTreeDoubleClick);
		}

		void UpdateSelection()
		{
			bool folderSelected = false;

			if (this.IsFolderSelected())
			{
				folderSelected = true;
				mainForm.GetTrayIconObject().SetEnabled(false);
			}
			else
				mainForm.GetTrayIconObject().SetEnabled(true);
			
			// SetSettingsEnabled gets true only for the Scheduled root, while the tray object's
			// SetEnabled gets the opposite value.
			mainForm.SetSettingsEnabled(folderSelected);
			// The filter takes both the root kind and the selected node's settings; that settings
			// value is null when a root is selected.
			mainForm.GetTrayIconObject().ShowItems(mainForm.GetItemFilter().Filter(GetSelectedKind(), GetSelectedModel()));
			mainForm.ReloadDownloads();
		}
		
		void OnTreeAfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Passes on only when the node is actually selected after the event.
			if (!e.Node.IsSelected)
				return;
			UpdateSelection();
			mainForm.GetTrayIconObject().MenuController.Refresh();
		}

		static void OnTreeDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = System.Windows.Forms.DragDropEffects.Move;
		}
		
		void OnTreeDragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The drag coordinates are in screen space, so they are converted to tree client space
			// before the hit test.
			System.Drawing.Point point = treeView.PointToClient(new System.Drawing.Point(e.X, e.Y));
			System.Windows.Forms.TreeNode node = treeView.GetNodeAt(point);
			// Dropping is refused over empty space and allowed over any node.
			if (node == null)
				e.Effect = System.Windows.Forms.DragDropEffects.None;
			else
				e.Effect = System.Windows.Forms.DragDropEffects.Move;
		}

		void OnTreeDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(RegistryBackup.LookupString(2036989066, 'W', 6, typeof(IPaintable)), false))
				return;
			// Assumes the data object holds the ListView's selected item collection.
			System.Windows.Forms.ListView.SelectedListViewItemCollection items = (System.Windows.Forms.ListView.SelectedListViewItemCollection)e.Data.GetData(RegistryBackup.LookupString(2036989069, '\u001B', 1, typeof(DragFormatKey)));
			
			System.Drawing.Point point = treeView.PointToClient(new System.Drawing.Point(e.X, e.Y));
			System.Windows.Forms.TreeNode node = treeView.GetNodeAt(point);
			
			if (node == null)
				return;
			
			// Root nodes have no Tag, so a drop on a root gives a level of byte.MaxValue (255); a
			// drop on a child uses that entry's Level.
			AppSettings settings = node.Tag as AppSettings;
			byte level;
			if (settings != null)
				level = settings.Level;
			else
				level = byte.MaxValue;
			
			foreach (System.Windows.Forms.ListViewItem item in items)
			{
				// Items whose Tag is not a DownloadItem are skipped.
				DownloadItem download = item.Tag as DownloadItem;
				if (download != null)
					download.Rating = level;
			}
		}

		public enum DisplayMode : byte
		{
			Default = 0,
			Small = 1,
			Medium = 2,
			Large = 3,
			List = 4,
			Details = 5,
			Tiles = 6,
			Thumbnails = 7,
			Compact = 8,
			Hidden = 9,
		}

		/// <summary>
		/// Each value equals the position of its root node in the tree, and GetSelectedKind and
		/// SelectNode convert between the two by casting.
		/// </summary>
		public enum NodeKind : byte
		{
			Downloading = 0,
			Queued = 1,
			Completed = 2,
			Scheduled = 3,
		}

	}
}
