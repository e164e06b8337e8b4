/*
 * Shows download items in a details-mode list view, one row per DownloadItem kept in the row's
 * Tag, with eight text cells filled by PopulateItem. The constructor builds the controls, hooks
 * the context menu to a MenuStateSynchronizer and starts an ItemLoader on the main form's state.
 * It also attaches an ItemSorter whose column and direction change through SetViewMode.
 * ReloadItems gathers the rows with status Folder or File2 into activeItems, so SyncAllItems can
 * refresh only their status, percent and rate cells. Dragging rows inside the list moves them and
 * the matching entries of the state's Items list to the same new index, and dragging them out of
 * the list starts a file drop.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
	public partial class FileListView : UserControl
	{
		private ListView listView;

		private ColumnHeader sourceColumn;

		private ColumnHeader sizeColumn;

		private ColumnHeader statusColumn;

		private ColumnHeader detailColumn;

		private ColumnHeader authorColumn;

		private ContextMenu contextMenu;

		internal MenuItem menuNewFolder;

		public MenuItem menuOpen;

		public MenuItem menuRename;

		public MenuItem menuCopy;

		public MenuItem menuCut;

		private MenuItem auxMenuItem;

		public MenuItem menuDelete;

		public MenuItem menuProperties;

		public MenuItem menuRefresh;

		public MenuItem menuSortByName;

		internal MenuItem menuSort;

		public MenuItem menuSortBySize;

		/// <summary>
		/// Main form that supplies the state, the download list settings, the folder tree and the
		/// command objects used by the handlers below.
		/// </summary>
		internal MainForm2 controller;

		private ItemLoader itemLoader;

		private MenuItem trailingMenuItem;

		internal ItemSorter sorter;

		public MenuItem menuSortAscending;

		public MenuItem menuSortDescending;

		internal MenuItem menuViewLarge;

		public MenuItem menuViewSmall;

		public MenuItem menuViewList;

		public MenuItem menuRefreshAll;

		internal MenuItem menuViewDetails;

		public MenuItem menuShowHidden;

		public MenuItem menuArrange;

		/// <summary>
		/// Rows whose download status is Folder or File2, rebuilt on each ReloadItems call; rows
		/// added later are not included until the next reload.
		/// </summary>
		private ArrayList activeItems;

		/// <summary>
		/// Static, so it is shared by every instance. It starts at -1 and on the first internal
		/// drop becomes the top row's height, which is then the y threshold (client coordinates)
		/// for dropping above the top row.
		/// </summary>
		internal static volatile int dragIndex;

		/// <summary>
		/// Holds three of the eight column headers (list positions 3, 5 and 6); Dispose disposes
		/// its Components container when that is set.
		/// </summary>
		private ControlHelperException.ColumnLayout layout;

		public FileListView(MainForm2 mainForm)
		{
			this.activeItems = new ArrayList();
			this.controller = mainForm;
			// InitializeComponent must run first, because every later step touches listView or
			// contextMenu.
			this.InitializeComponent();
			this.listView.SmallImageList = new ImageList();
			this.listView.AllowDrop = true;
			this.WireMenuState();
			this.itemLoader = new ItemLoader(this, mainForm.GetState());
			this.itemLoader.Start();
			// The sorter must exist before ApplyLayoutSettings, since SetViewMode calls
			// sorter.SetSortColumn. When the download list's selected node is Queue, no comparer
			// is set and rows keep their insertion order.
			this.sorter = new ItemSorter(mainForm, this.listView);
			this.SetAutoSorting(mainForm.GetDownloadList().SelectedNode != FolderTreeControl.NodeKind.Queue);
			this.Dock = DockStyle.Fill;
			this.ApplyLayoutSettings();
			this.ActiveControl = this.listView;
			this.WireDragHandlers();
			LayoutHelper.ApplyStyle(this.Controls);
			GC.Collect();
		}

		/// <summary>
		/// Uses +=, so each extra call attaches every drag handler one more time.
		/// </summary>
		internal void WireDragHandlers()
		{
			this.listView.AllowDrop = true;
			this.listView.ItemDrag += new ItemDragEventHandler(this.OnItemDrag);
			this.listView.DragEnter += new DragEventHandler(this.OnDragEnter);
			this.listView.DragDrop += new DragEventHandler(this.OnDragDrop);
			this.listView.DragOver += new DragEventHandler(this.OnDragOver);
		}

		/// <summary>
		/// A non-null ListViewItemSorter makes the ListView sort at once and keep new rows in
		/// sorted position; null leaves rows where they are added.
		/// </summary>
		public void SetAutoSorting(bool enabled)
		{
			this.listView.ListViewItemSorter = (enabled ? this.sorter : null);
		}

		/// <summary>
		/// The stored ViewMode is cast to a sort column. Because the sorter starts on column 0, a
		/// stored mode of 0 matches the current column and flips the order to Descending on this
		/// first call.
		/// </summary>
		private void ApplyLayoutSettings()
		{
			this.SetColumnWidths(this.controller.GetDownloadList().ColumnWidths);
			this.SetViewMode(this.controller.GetDownloadList().ViewMode);
		}

		/// <summary>
		/// One handler serves both the menu popup and a double click on the list.
		/// </summary>
		private void WireMenuState()
		{
			MenuStateSynchronizer synchronizer = new MenuStateSynchronizer(this.controller, this);
			EventHandler handler = new EventHandler(synchronizer.OnContextMenuPopup);
			MainForm2.ClearMenuItems(this.contextMenu.MenuItems, handler);
			this.contextMenu.Popup += handler;
			this.listView.DoubleClick += handler;
		}

		public ItemLoader GetItemLoader()
		{
			return this.itemLoader;
		}

		/// <summary>
		/// The comparer is detached while rows are added so each Add does not re-sort; re-attaching
		/// it sorts the whole list once.
		/// </summary>
		public void RebuildItems(ArrayList items)
		{
			this.ClearItems();
			bool sorted = this.listView.ListViewItemSorter != null;
			this.listView.BeginUpdate();
			if (sorted)
			{
				this.SetAutoSorting(false);
			}
			foreach (DownloadItem item in items)
			{
				this.AddItem(item);
			}
			if (sorted)
			{
				this.SetAutoSorting(true);
			}
			this.listView.EndUpdate();
		}

		/// <summary>
		/// Stripes rows by current index: even rows get the list background, odd rows the other
		/// color. After sorting or moving rows the stripes are stale until RefreshItemColors runs.
		/// </summary>
		public void ColorizeRow(ListViewItem item)
		{
			int index = item.Index;
			item.BackColor = ((index % 2 == 0) ? this.listView.BackColor : ControlHelperException.GetInfoColor('2', 119));
		}

		public void RefreshItemColors()
		{
			this.listView.BeginUpdate();
			foreach (ListViewItem item in this.listView.Items)
			{
				this.ColorizeRow(item);
			}
			this.listView.EndUpdate();
		}

		public void AddItem(DownloadItem download)
		{
			// The cell array is sized to the column count, so indexes 0 through 7 exist for
			// PopulateItem.
			ListViewItem item = new ListViewItem(new string[this.listView.Columns.Count]);
			this.PopulateItem(item, download);
			try
			{
				// Each row appends its own icon and points at the last image, so the image list
				// grows by one per row until ClearItems. If the icon cannot be obtained, the row
				// is added without one.
				this.listView.SmallImageList.Images.Add((Image)ShellFileInfo.GetFileIconBitmap(download.Category, true));
				item.ImageIndex = this.listView.SmallImageList.Images.Count - 1;
			}
			catch (Exception)
			{
			}
			this.listView.Items.Add(item);
			this.ColorizeRow(item);
			item.EnsureVisible();
		}

		public void ClearItems()
		{
			this.listView.Items.Clear();
			this.listView.SmallImageList.Images.Clear();
		}

		/// <summary>
		/// Widths are applied by position; null leaves the columns unchanged, and the array must
		/// not be longer than the column count.
		/// </summary>
		public void SetColumnWidths(short[] widths)
		{
			if (widths == null)
			{
				return;
			}
			for (int i = 0; i < widths.Length; i++)
			{
				this.listView.Columns[i].Width = widths[i];
			}
		}

		public short[] GetColumnWidths()
		{
			short[] widths = new short[this.listView.Columns.Count];
			for (int i = 0; i < widths.Length; i++)
			{
				widths[i] = (short)this.listView.Columns[i].Width;
			}
			return widths;
		}

		/// <summary>
		/// Returns -1 when nothing is selected.
		/// </summary>
		public short GetFirstSelectedIndex()
		{
			if (this.listView.SelectedIndices == null)
			{
				return -1;
			}
			if (this.listView.SelectedIndices.Count <= 0)
			{
				return -1;
			}
			return (short)this.listView.SelectedIndices[0];
		}

		/// <summary>
		/// The mode's numeric value is the sort column, so choosing the same mode twice toggles the
		/// direction. Rows are re-striped because sorting changes their indexes.
		/// </summary>
		public void SetViewMode(MainForm2.MenuAction mode)
		{
			this.sorter.SetSortColumn((byte)mode);
			this.listView.Sort();
			this.RefreshItemColors();
		}

		/// <summary>
		/// Reverses the mapping above; for example, column 3 becomes the MenuAction with value 3.
		/// </summary>
		public MainForm2.MenuAction ToViewMode(int column)
		{
			return (MainForm2.MenuAction)(byte)column;
		}

		public DownloadItem GetSelectedItem()
		{
			if (this.listView.SelectedItems.Count == 0)
			{
				return null;
			}
			return (DownloadItem)this.listView.SelectedItems[0].Tag;
		}

		/// <summary>
		/// Returns null, not an empty array, when nothing is selected.
		/// </summary>
		public DownloadItem[] GetSelectedItems()
		{
			if (this.listView.SelectedItems.Count == 0)
			{
				return null;
			}
			DownloadItem[] items = new DownloadItem[this.listView.SelectedItems.Count];
			for (int i = 0; i < this.listView.SelectedItems.Count; i++)
			{
				items[i] = (DownloadItem)this.listView.SelectedItems[i].Tag;
			}
			return items;
		}

		public ListView.SelectedIndexCollection GetSelectedIndices()
		{
			return this.listView.SelectedIndices;
		}

		public ListView GetListView()
		{
			return this.listView;
		}

		public void Reload()
		{
			this.ReloadItems(true);
		}

		/// <summary>
		/// With full set, every cell is rewritten; otherwise rows are only re-striped. Either way
		/// activeItems is rebuilt, and rows with a null Tag are skipped.
		/// </summary>
		protected void ReloadItems(bool full)
		{
			this.activeItems.Clear();
			this.listView.BeginUpdate();
			foreach (ListViewItem item in this.listView.Items)
			{
				DownloadItem download = (DownloadItem)item.Tag;
				if (download == null)
				{
					continue;
				}
				if (full)
				{
					this.PopulateItem(item, download);
				}
				this.ColorizeRow(item);
				if (download.Status == DownloadItem.DownloadStatus.Folder || download.Status == DownloadItem.DownloadStatus.File2)
				{
					this.activeItems.Add(item);
				}
			}
			this.listView.EndUpdate();
		}

		public void SyncAllItems()
		{
			foreach (ListViewItem item in this.activeItems)
			{
				this.FillItemSubItems(item);
			}
		}

		/// <summary>
		/// Rewrites only cells 2 to 5. The percent cell is shown only when ByteCount is positive,
		/// and reader info and rate only when a reader exists and the status is Folder; otherwise
		/// fixed texts are used.
		/// </summary>
		protected void FillItemSubItems(ListViewItem item)
		{
			DownloadItem download = (DownloadItem)item.Tag;
			item.SubItems[2].Text = download.GetStatusText();
			item.SubItems[3].Text = ((download.ByteCount > 0L) ? download.GetPercentText() : UrlFetchForm.DecodeString(5, 1848154104, 13));
			if (download.Reader != null && download.Status == DownloadItem.DownloadStatus.Folder)
			{
				item.SubItems[4].Text = download.Reader.InfoText;
				item.SubItems[5].Text = download.Reader.GetRateText();
				return;
			}
			item.SubItems[4].Text = UrlFetchForm.DecodeString(1, 1848154108, 0);
			item.SubItems[5].Text = UrlFetchForm.DecodeString(7, 1848154106, 7);
		}

		public void ReplaceItem(DownloadItem download)
		{
			// Rows are matched by reference to the DownloadItem stored in Tag; if none matches,
			// nothing changes.
			ListViewItem found = null;
			try
			{
				foreach (ListViewItem item in this.listView.Items)
				{
					if (item.Tag == download)
					{
						found = item;
						break;
					}
				}
			}
			catch
			{
			}
			if (found == null)
			{
				return;
			}
			this.PopulateItem(found, download);
			// For an Active item, the size cell shows the bytes counted so far (ByteCount) instead
			// of GetSizeText.
			if (download.Status == DownloadItem.DownloadStatus.Active)
			{
				found.SubItems[1].Text = DownloadItem.FormatSize(download.ByteCount);
			}
			try
			{
				// The icon is replaced in the row's existing image slot, and a failure leaves the
				// old one. ReloadItems(false) then re-stripes the rows and rebuilds activeItems.
				this.listView.SmallImageList.Images[found.ImageIndex] = (Image)ShellFileInfo.GetFileIconBitmap(download.Category, true);
			}
			catch (Exception)
			{
			}
			this.ReloadItems(false);
			this.Refresh();
		}

		public void UpdateItemFor(DownloadItem download)
		{
			ListViewItem found = null;
			foreach (ListViewItem item in this.listView.Items)
			{
				if (item.Tag == download)
				{
					found = item;
					break;
				}
			}
			// When no row matches, found is null and PopulateItem returns at once; the re-stripe
			// still runs.
			this.PopulateItem(found, download);
			this.ReloadItems(false);
		}

		/// <summary>
		/// Rewrites the matching row's cells; the row itself stays in the list.
		/// </summary>
		public void RemoveEntry(DownloadItem download)
		{
			ListViewItem found = null;
			foreach (ListViewItem item in this.listView.Items)
			{
				if (item.Tag == download)
				{
					found = item;
					break;
				}
			}
			if (found == null)
			{
				return;
			}
			if (download != null)
			{
				this.PopulateItem(found, download);
			}
		}

		/// <summary>
		/// Does nothing for a null row and removes the row for a null download. Cells: 0 source, 1
		/// size, 2 status, 3 percent, 4 reader info, 5 rate, 6 modified, 7 author.
		/// </summary>
		protected void PopulateItem(ListViewItem item, DownloadItem download)
		{
			if (item == null)
			{
				return;
			}
			if (download == null)
			{
				item.Remove();
				return;
			}
			item.SubItems[0].Text = download.Source;
			item.SubItems[1].Text = download.GetSizeText();
			item.SubItems[6].Text = download.GetModifiedText();
			item.SubItems[7].Text = download.Author;
			item.SubItems[2].Text = download.GetStatusText();
			item.SubItems[3].Text = ((download.ByteCount > 0L) ? download.GetPercentText() : UrlFetchForm.DecodeString(0, 1848154109, 15));
			if (download.Reader != null && download.Status == DownloadItem.DownloadStatus.Folder)
			{
				item.SubItems[4].Text = download.Reader.InfoText;
				item.SubItems[5].Text = download.Reader.GetRateText();
			}
			else
			{
				item.SubItems[4].Text = UrlFetchForm.DecodeString(7, 1848154106, 6);
				item.SubItems[5].Text = UrlFetchForm.DecodeString(5, 1848154104, 1);
			}
			item.Tag = download;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.layout.Components != null)
			{
				this.layout.Components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds the eight columns in the order that PopulateItem's cell indexes and ItemSorter's
		/// column numbers assume.
		/// </summary>
		private void InitializeComponent()
		{
			this.listView = new ListView();
			this.sourceColumn = new ColumnHeader();
			this.sizeColumn = new ColumnHeader();
			this.statusColumn = new ColumnHeader();
			this.layout.HeaderFirst = new ColumnHeader();
			this.detailColumn = new ColumnHeader();
			this.layout.HeaderSecond = new ColumnHeader();
			this.layout.HeaderThird = new ColumnHeader();
			this.authorColumn = new ColumnHeader();
			this.contextMenu = new ContextMenu();
			this.menuRename = new MenuItem();
			this.menuOpen = new MenuItem();
			this.menuViewSmall = new MenuItem();
			this.menuViewLarge = new MenuItem();
			this.menuSortDescending = new MenuItem();
			this.menuSortAscending = new MenuItem();
			this.menuNewFolder = new MenuItem();
			this.menuCopy = new MenuItem();
			this.menuViewList = new MenuItem();
			this.menuCut = new MenuItem();
			this.auxMenuItem = new MenuItem();
			this.menuProperties = new MenuItem();
			this.menuRefresh = new MenuItem();
			this.menuDelete = new MenuItem();
			this.menuSort = new MenuItem();
			this.menuSortByName = new MenuItem();
			this.menuViewDetails = new MenuItem();
			this.menuShowHidden = new MenuItem();
			this.menuRefreshAll = new MenuItem();
			this.trailingMenuItem = new MenuItem();
			this.menuSortBySize = new MenuItem();
			this.menuArrange = new MenuItem();
			this.SuspendLayout();
			this.listView.Columns.AddRange(new ColumnHeader[]
			{
				this.sourceColumn,
				this.sizeColumn,
				this.statusColumn,
				this.layout.HeaderFirst,
				this.detailColumn,
				this.layout.HeaderSecond,
				this.layout.HeaderThird,
				this.authorColumn
			});
			this.listView.ContextMenu = this.contextMenu;
			this.listView.Dock = DockStyle.Fill;
			this.listView.FullRowSelect = true;
			this.listView.HideSelection = false;
			this.listView.Location = new Point(0, 0);
			this.listView.Name = RegistryBackup.LookupString(2036988587, '?', 0, typeof(TypeDescriptor));
			this.listView.Size = new Size(698, 300);
			this.listView.TabIndex = 0;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = View.Details;
			this.listView.Click += new EventHandler(this.OnListClick);
			this.listView.ColumnClick += new ColumnClickEventHandler(this.OnColumnClick);
			this.listView.KeyUp += new KeyEventHandler(this.OnListKeyUp);
			this.sourceColumn.Text = RegistrySubkeyNames.DecodeString(null, 7, 1524088819, null);
			this.sourceColumn.Width = 180;
			this.sizeColumn.Text = ExceptionMessages.DecodeString(4L, 315539149, 8);
			this.sizeColumn.TextAlign = HorizontalAlignment.Right;
			this.sizeColumn.Width = 75;
			this.statusColumn.Text = ToolBarController.DecodeString(8, 1264502017, typeof(ExceptionFormatter));
			this.statusColumn.Width = 83;
			this.layout.HeaderFirst.Text = ToolBarController.DecodeString(0, 1264503459, typeof(FlatGroupBox));
			this.layout.HeaderFirst.TextAlign = HorizontalAlignment.Right;
			this.layout.HeaderFirst.Width = 56;
			this.detailColumn.Text = UrlFetchForm.DecodeString(7, 1848152739, 2);
			this.detailColumn.TextAlign = HorizontalAlignment.Right;
			this.layout.HeaderSecond.Text = ExceptionMessages.DecodeString(11L, 315539435, 1);
			this.layout.HeaderSecond.TextAlign = HorizontalAlignment.Right;
			this.layout.HeaderSecond.Width = 80;
			this.layout.HeaderThird.Text = TimedWebClient.DecodeString(3, 183007984, 2);
			this.layout.HeaderThird.Width = 122;
			this.authorColumn.Text = ExceptionMessages.DecodeString(14L, 315539163, 1);
			this.authorColumn.Width = 55;
			this.contextMenu.MenuItems.AddRange(new MenuItem[]
			{
				this.menuRename,
				this.menuOpen,
				this.menuViewSmall,
				this.menuViewLarge,
				this.menuSortDescending,
				this.menuSortAscending,
				this.menuNewFolder,
				this.menuCopy,
				this.menuViewList,
				this.menuCut,
				this.auxMenuItem,
				this.menuProperties,
				this.menuRefresh,
				this.menuDelete,
				this.menuSort,
				this.menuSortByName,
				this.menuViewDetails,
				this.menuShowHidden,
				this.menuRefreshAll,
				this.menuArrange,
				this.trailingMenuItem,
				this.menuSortBySize
			});
			this.menuRename.Index = 0;
			this.menuRename.Text = StringTable.DecodeString(typeof(CharLookup), 0, 606653741, 29);
			this.menuOpen.Index = 1;
			this.menuOpen.Text = ConfigPanel.DecodeString(366546617, 10L, 5);
			this.menuViewSmall.Index = 2;
			this.menuViewSmall.Text = ToolBarController.DecodeString(4, 1264503464, typeof(ContextTypes.ContextTypeA));
			this.menuViewLarge.Index = 3;
			this.menuViewLarge.Text = RegistryBackup.LookupString(2036988558, 'å', 5, typeof(EventBinding.HandlerEntry));
			this.menuSortDescending.Index = 4;
			this.menuSortDescending.Text = RegistryBackup.LookupString(2036989062, '÷', 4, typeof(ResourceKeys));
			this.menuSortAscending.Index = 5;
			this.menuSortAscending.Text = StringTable.DecodeString(typeof(EventBinding.TargetEntry), 3, 606653752, 25);
			this.menuNewFolder.Index = 6;
			this.menuNewFolder.Text = RegistryBackup.LookupString(2036988547, '$', 8, typeof(ResourceKeysAlt));
			this.menuCopy.Index = 7;
			this.menuCopy.Text = RegistryBackup.LookupString(2036989363, '½', 4, typeof(RuleCollection));
			this.menuViewList.Index = 8;
			this.menuViewList.Text = TimedWebClient.DecodeString(21, 183007975, 5);
			this.menuCut.Index = 9;
			this.menuCut.Text = TimedWebClient.DecodeString(25, 183007928, 0);
			this.auxMenuItem.Index = 10;
			this.auxMenuItem.Text = RegistryBackup.LookupString(2036988547, '\u0011', 8, typeof(ProgramList));
			this.menuProperties.Index = 11;
			this.menuProperties.Text = ConfigPanel.DecodeString(366546634, 2L, 1);
			this.menuRefresh.Index = 12;
			this.menuRefresh.Text = ToolBarController.DecodeString(8, 1264503452, typeof(RegistryHelper.ToggleState));
			this.menuDelete.Index = 13;
			this.menuDelete.Text = StringTable.DecodeString(typeof(ResourceOwner), 8, 606653298, 19);
			this.menuSort.Index = 14;
			this.menuSort.Text = RegistryBackup.LookupString(2036988554, '|', 1, typeof(RequestExecutor));
			this.menuSortByName.Index = 15;
			this.menuSortByName.Text = StringTable.DecodeString(typeof(DownloadItem.DownloadStatus), 2, 606653704, 9);
			this.menuViewDetails.Index = 16;
			this.menuViewDetails.Text = RegistryBackup.LookupString(2036988552, 't', 3, typeof(ProxyCredentialsForm));
			this.menuShowHidden.Index = 17;
			this.menuShowHidden.Text = ToolBarController.DecodeString(0, 1264503430, typeof(FolderBrowserControl));
			this.menuRefreshAll.Index = 18;
			this.menuRefreshAll.Text = TimedWebClient.DecodeString(20, 183007504, 3);
			this.trailingMenuItem.Index = 20;
			this.trailingMenuItem.Text = RegistryBackup.LookupString(2036988552, 'Æ', 3, typeof(DateAdder));
			this.menuSortBySize.Index = 21;
			this.menuSortBySize.Text = StringTable.DecodeString(typeof(DrawStyle), 1, 606653716, 5);
			this.menuArrange.Index = 19;
			this.menuArrange.Text = ConfigPanel.DecodeString(366546648, 6L, 5);
			this.Controls.Add(this.listView);
			this.Name = UrlFetchForm.DecodeString(2, 1848152754, 8);
			this.Size = new Size(698, 300);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Refreshes menu and toolbar state after a click changes the selection.
		/// </summary>
		private void OnListClick(object sender, EventArgs e)
		{
			this.controller.GetTrayMenuHolder().ApplyMenuState();
			this.controller.GetTrayMenuHolder().UpdateToolBar();
		}

		private void OnColumnClick(object sender, ColumnClickEventArgs e)
		{
			// The clicked column index becomes a MenuAction, whose menu item is then run.
			this.controller.MenuCommands.Run(this.controller.GetMenuItemForMode(this.ToViewMode(e.Column)));
		}

		private void OnListKeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				this.controller.Commands.DeleteSelected();
			}
		}

		/// <summary>
		/// The SelectedItems collection itself is the drag data, which OnDragDrop handles as an
		/// internal move.
		/// </summary>
		private void OnItemDrag(object sender, ItemDragEventArgs e)
		{
			this.listView.DoDragDrop(this.listView.SelectedItems, DragDropEffects.All);
		}

		private void OnDragEnter(object sender, DragEventArgs e)
		{
			// Data recognised by IsExternalData goes to the main form's drop handler. Other data
			// gets the Move effect only when one of its formats matches the named format;
			// otherwise the effect is left unchanged.
			if (ProxyCredentialProvider.IsExternalData(e.Data))
			{
				this.controller.DropHandler.HandleDragEnter(sender, e);
				return;
			}
			int last = e.Data.GetFormats().Length - 1;
			for (int i = 0; i <= last; i++)
			{
				if (string.Equals(e.Data.GetFormats()[i], RegistryBackup.LookupString(2036989067, '\u007f', 7, typeof(LayoutPositioner.ArrayListHelper))))
				{
					e.Effect = DragDropEffects.Move;
				}
			}
		}

		private void OnDragDrop(object sender, DragEventArgs e)
		{
			if (ProxyCredentialProvider.IsExternalData(e.Data))
			{
				this.controller.DropHandler.HandleDragDrop(sender, e);
				return;
			}
			if (this.listView.SelectedItems.Count == 0)
			{
				return;
			}
			Point point = this.listView.PointToClient(new Point(e.X, e.Y));
			// The threshold is measured once from the top row and then reused by every instance.
			if (FileListView.dragIndex == -1)
			{
				Rectangle bounds = this.listView.TopItem.Bounds;
				FileListView.dragIndex = bounds.Height;
			}
			// Above the threshold the drop goes before the top row, which gives -1 when that row
			// is row 0. Over a row it goes to that row, and anywhere else -2 ends the drop.
			ListViewItem target = this.listView.GetItemAt(point.X, point.Y);
			int dropIndex;
			if (point.Y < FileListView.dragIndex)
			{
				dropIndex = this.listView.TopItem.Index - 1;
			}
			else if (target != null)
			{
				dropIndex = target.Index;
			}
			else
			{
				dropIndex = -2;
			}
			if (dropIndex == -2)
			{
				return;
			}
			// Reordering needs IsFolderSelected to be true. Otherwise the user is asked, and a Yes
			// answer selects the Queue node without moving anything.
			if (!this.controller.GetFolderTree().IsFolderSelected())
			{
				string message = TimedWebClient.DecodeString(19, 183007491, 3) + MainForm2.DecodeConfigText(this.controller.GetSelectedMode()) + ConfigPanel.DecodeString(366546669, 1L, 1);
				if (MessageBoxes.Show(this.controller, null, ExceptionMessages.DecodeString(11L, 315538020, 6), message, null, ExceptionMessages.DecodeString(14L, 315539450, 0), UrlFetchForm.DecodeString(5, 1848154016, 7), false, 0, false, null) == DialogResult.Yes)
				{
					this.controller.GetFolderTree().SelectNode(FolderTreeControl.NodeKind.Queue, 0);
				}
				return;
			}
			// Moving up stores the selection in ascending order and moving down stores it
			// reversed. The loop reads the array from its end, so it handles the highest row first
			// when moving up and the lowest row first when moving down.
			int firstIndex = this.listView.SelectedItems[0].Index;
			ListViewItem[] moved = new ListViewItem[this.listView.SelectedItems.Count];
			if (dropIndex < firstIndex)
			{
				for (int i = 0; i <= this.listView.SelectedItems.Count - 1; i++)
				{
					moved[i] = this.listView.SelectedItems[i];
				}
			}
			else
			{
				int source = this.listView.SelectedItems.Count - 1;
				int i = 0;
				while (source > -1)
				{
					moved[i] = this.listView.SelectedItems[source];
					source--;
					i++;
				}
			}
			StateBase state = this.controller.GetState() as StateBase;
			for (int i = moved.Length - 1; i > -1; i--)
			{
				ListViewItem item = moved[i];
				int insertAt = dropIndex;
				// A row that is already at the drop index ends the whole drop, leaving any
				// remaining rows unmoved.
				if (insertAt == item.Index)
				{
					return;
				}
				// Both branches give dropIndex + 1. For example, moving row 2 onto row 5 gives
				// insertAt 6: the state entry is removed at 2 and inserted at 5. The clone goes in
				// at 6 before the original is removed, so it ends at 5 and matches the state.
				if (item.Index < insertAt)
				{
					insertAt++;
				}
				else
				{
					insertAt = dropIndex + 1;
				}
				int oldIndex = item.Index;
				// This assumes the state's Items list is parallel to the rows by index.
				DownloadItem download = (DownloadItem)state.Items[oldIndex];
				state.Items.RemoveAt(oldIndex);
				state.Items.Insert((oldIndex < insertAt) ? (insertAt - 1) : insertAt, download);
				ListViewItem copy = (ListViewItem)item.Clone();
				this.listView.Items.Insert(insertAt, copy);
				this.listView.Items.Remove(item);
			}
		}

		private void OnDragOver(object sender, DragEventArgs e)
		{
			// Only a drag that leaves the list's client area turns into a file drop of each
			// selected item's Category value.
			Rectangle rectangle = this.listView.ClientRectangle;
			if (rectangle.Contains(this.listView.PointToClient(new Point(e.X, e.Y))))
			{
				return;
			}
			if (this.listView.SelectedItems.Count == 0)
			{
				return;
			}
			string[] files = new string[this.listView.SelectedItems.Count];
			for (int i = 0; i < this.listView.SelectedItems.Count; i++)
			{
				files[i] = ((DownloadItem)this.listView.SelectedItems[i].Tag).Category;
			}
			DataObject dataObject = new DataObject(DataFormats.FileDrop, files);
			this.listView.DoDragDrop(dataObject, DragDropEffects.All);
		}

		/// <summary>
		/// Runs once before any instance; the -1 tells OnDragDrop to measure the row height on the
		/// first drop.
		/// </summary>
		static FileListView()
		{
			OptionsPanel.EnsureResolverHooked();
			FileListView.dragIndex = -1;
		}

		internal sealed partial class ItemSorter : IComparer
		{
			protected int sortColumn;

			private MainForm2 mainForm;

			/// <summary>
			/// The sorter starts on column 0, ascending.
			/// </summary>
			protected SortOrder sortOrder = SortOrder.Ascending;

			private ControlBinder.ListViewSlot listViewSlot = new ControlBinder.ListViewSlot();

			public ItemSorter(MainForm2 form, ListView listView)
			{
				this.mainForm = form;
				this.listViewSlot.View = listView;
			}

			/// <summary>
			/// The numeric order of StatusRank is the sort order for the status column; Archive
			/// items are split by IsPending.
			/// </summary>
			private StatusRank GetStatusRank(DownloadItem item)
			{
				switch (item.Status)
				{
				case DownloadItem.DownloadStatus.File2:
					return StatusRank.File;
				case DownloadItem.DownloadStatus.Folder:
					return StatusRank.Folder;
				case DownloadItem.DownloadStatus.Active:
					return StatusRank.Active;
				case DownloadItem.DownloadStatus.Archive:
					return item.IsPending ? StatusRank.Pending : StatusRank.Archived;
				case DownloadItem.DownloadStatus.Failed:
					return StatusRank.Failed;
				case DownloadItem.DownloadStatus.Completed:
					return StatusRank.Completed;
				default:
					return StatusRank.Other;
				}
			}

			/// <summary>
			/// The same column toggles the direction and a new column keeps it. For example, column
			/// 2 ascending becomes descending on a second call with 2, and a later call with 1
			/// stays descending.
			/// </summary>
			public void SetSortColumn(int column)
			{
				if (this.sortColumn == column)
				{
					this.sortOrder = ((this.sortOrder == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending);
				}
				this.sortColumn = column;
				this.ApplySort();
			}

			/// <summary>
			/// The header arrow shows the current direction unless the folder tree reports a folder
			/// selected, in which case it shows none.
			/// </summary>
			public void ApplySort()
			{
				object tree = this.mainForm.GetFolderTree();
				if (this.listViewSlot.View == null)
				{
					return;
				}
				NativeMethods.SetSortArrow(this.listViewSlot.View, this.sortColumn, (!(tree is FolderTreeControl) || !((FolderTreeControl)tree).IsFolderSelected()) ? this.sortOrder : SortOrder.None);
			}

			public int Compare(object x, object y)
			{
				ListViewItem itemA = (ListViewItem)x;
				ListViewItem itemB = (ListViewItem)y;
				// Rows without a Tag compare as equal.
				if (itemA.Tag == null || itemB.Tag == null)
				{
					return 0;
				}
				int result = 0;
				// Columns 1, 2, 3 and 5 return 1 or -1 only, so equal keys give -1, never 0.
				if (this.sortColumn == 1)
				{
					result = ((((DownloadItem)itemA.Tag).Length > ((DownloadItem)itemB.Tag).Length) ? 1 : -1);
				}
				else if (this.sortColumn == 2)
				{
					result = (((byte)this.GetStatusRank((DownloadItem)itemA.Tag) > (byte)this.GetStatusRank((DownloadItem)itemB.Tag)) ? 1 : -1);
				}
				else if (this.sortColumn == 3)
				{
					long bytesA = ((DownloadItem)itemA.Tag).ByteCount;
					long lengthA = ((DownloadItem)itemA.Tag).Length;
					long bytesB = ((DownloadItem)itemB.Tag).ByteCount;
					long lengthB = ((DownloadItem)itemB.Tag).Length;
					// The percent is integer math with a zero length treated as 1; for example, 50
					// of 200 bytes gives 25, and 3 bytes of length 0 gives 300.
					if (lengthA == 0L)
					{
						lengthA = 1L;
					}
					if (lengthB == 0L)
					{
						lengthB = 1L;
					}
					result = ((bytesA * 100L / lengthA > bytesB * 100L / lengthB) ? 1 : -1);
				}
				else if (this.sortColumn == 5)
				{
					ThumbnailSource readerA = ((DownloadItem)itemA.Tag).Reader;
					ThumbnailSource readerB = ((DownloadItem)itemB.Tag).Reader;
					// An item without a reader ranks with a rate of 0.
					double rateA = (readerA != null) ? readerA.Rate : 0.0;
					double rateB = (readerB != null) ? readerB.Rate : 0.0;
					result = ((rateA > rateB) ? 1 : -1);
				}
				else if (this.sortColumn == 6)
				{
					result = ((DownloadItem)itemA.Tag).Modified.CompareTo(((DownloadItem)itemB.Tag).Modified);
				}
				else
				{
					// Columns 0, 4 and 7 compare the cell text with culture-sensitive
					// string.Compare.
					result = string.Compare(itemA.SubItems[this.sortColumn].Text, itemB.SubItems[this.sortColumn].Text);
				}
				// Descending order is produced by negating the ascending result.
				if (this.sortOrder == SortOrder.Ascending)
				{
					return result;
				}
				return result * -1;
			}
		}

		public enum ColumnKind : byte
		{
			Name = 0,
			Size = 1,
			Type = 2,
			Modified = 3,
			Created = 4,
			Attributes = 5,
			Owner = 6,
			Extension = 7
		}
	}
}
