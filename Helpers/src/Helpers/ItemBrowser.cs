/*
 * Shows DownloadItem entries as rows of an eight-column details ListView, with each row's Tag
 * holding its entry. The constructor builds the list and context menu, wires the menu, key and
 * drag handlers, creates a poller and stops its timer, then applies the saved column widths and
 * sort column from the host configuration. FillItemSubItems writes every column of a row, and rows
 * are tinted by index parity. RebuildView collects paused and completed rows into viewModel.Items,
 * which UpdateAllEntries refreshes. ItemSorter orders rows by a per-column key, and dragging rows
 * inside the list reorders the settings store's Added list in step with them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
namespace Helpers
{
	public class ItemBrowser : UserControl
	{
		// Members the callers use under other names.
		public ListView ItemList => viewModel.ListView;
		/// <summary>
		/// ShowItems and LoadItems do the same thing: both clear the list and refill it through
		/// ReloadItems.
		/// </summary>
		public void ShowItems(ArrayList entries) => ReloadItems(entries);
		public void LoadItems(ArrayList entries) => ReloadItems(entries);
		/// <summary>
		/// Archive mode turns the sorter off, so rows stay in the order they were added.
		/// </summary>
		public void SetArchiveMode(bool archive) => SetSorting(!archive);
		public void AddItem(DownloadItem entry) => AddEntry(entry);
		/// <summary>
		/// Returns one short per column, read from the current header widths.
		/// </summary>
		public short[] GetValues() => GetColumnWidths();
		public void RefreshItem(DownloadItem entry) => RefreshEntryItem(entry);
		public enum ItemKind : byte
		{
			Unknown,
			Folder,
			File,
			Link,
			Drive,
			Network,
			Archive,
			Shortcut
		}
		internal MenuItem MenuItem0;
		private MenuItem menuItem10;
		internal MenuItem MenuItem14;
		private ColumnHeader nameColumn;
		private ColumnHeader statusColumn;
		private ColumnHeader remainingColumn;
		private ColumnHeader speedColumn;
		private ColumnHeader finishedColumn;
		private ColumnHeader sourceColumn;
		public MenuItem MenuItem1;
		public MenuItem MenuItem0Sort;
		public MenuItem MenuItem7;
		public MenuItem MenuItem9;
		public MenuItem MenuItem13;
		public MenuItem MenuItem11;
		public MenuItem MenuItem12;
		public MenuItem MenuItem15;
		public MenuItem MenuItem21;
		internal MainForm Host;
		private MenuItem menuItem20;
		internal ItemSorter Sorter;
		public MenuItem MenuItem5;
		public MenuItem MenuItem4;
		internal MenuItem MenuItem3;
		public MenuItem MenuItem2;
		public MenuItem MenuItem8;
		public MenuItem MenuItem18;
		internal MenuItem MenuItem16;
		public MenuItem MenuItem17;
		public MenuItem MenuItem19;
		/// <summary>
		/// Pixel top of the first visible row, measured on the first row drop and kept after that.
		/// It is static, so every instance shares it, and -1 means it has not been measured yet.
		/// </summary>
		internal static volatile int NoSelection;
		private ExceptionFormatter.ViewModel viewModel;
		/// <summary>
		/// The order of these steps matters. viewModel must exist before InitializeComponent stores
		/// the ListView in it. Sorter needs that ListView, and LoadLayout calls
		/// Sorter.SetSortColumn, which would throw if Sorter were still null. Sorting starts on
		/// unless the configured Shading is the Archive node kind.
		/// </summary>
		public ItemBrowser(MainForm host)
		{
			viewModel = new ExceptionFormatter.ViewModel();
			IList items = new ArrayList();
			viewModel.Items = (ArrayList)items;
			Host = host;
			InitializeComponent();
			// The image list starts empty, and AddEntry appends one icon per row.
			viewModel.ListView.SmallImageList = new ImageList();
			viewModel.ListView.AllowDrop = true;
			AttachMenuHandlers();
			IRenderable poller = new ItemPoller(this, host.GetSettingsStore());
			viewModel.Poller = poller as ItemPoller;
			viewModel.Poller.StopTimer();
			Sorter = new ItemSorter(host, viewModel.ListView);
			SetSorting(host.GetConfiguration().Shading != FileTreePanel.NodeKind.Archive);
			Dock = DockStyle.Fill;
			LoadLayout();
			ActiveControl = viewModel.ListView;
			AttachDragHandlers();
			ControlStyler.ApplyFlatStyleToControls(Controls);
			GC.Collect();
		}
		internal void AttachDragHandlers()
		{
			viewModel.ListView.AllowDrop = true;
			viewModel.ListView.ItemDrag += new ItemDragEventHandler(OnItemDrag);
			viewModel.ListView.DragEnter += new DragEventHandler(OnDragEnter);
			viewModel.ListView.DragDrop += new DragEventHandler(OnDragDrop);
			viewModel.ListView.DragOver += new DragEventHandler(OnDragOver);
		}
		/// <summary>
		/// Assigning the comparer to ListViewItemSorter makes the ListView sort its items, while
		/// null keeps them in insertion order.
		/// </summary>
		public void SetSorting(bool enabled)
		{
			IComparer value;
			if (enabled)
			{
				value = Sorter;
			}
			else
			{
				value = null;
			}
			viewModel.ListView.ListViewItemSorter = value;
		}
		/// <summary>
		/// Column widths are applied first, then the saved sort column, which also recolors the
		/// rows.
		/// </summary>
		private void LoadLayout()
		{
			SetColumnWidths(Host.GetConfiguration().Values);
			SetViewKind(Host.GetConfiguration().Level);
		}
		private void AttachMenuHandlers()
		{
			MenuStateSynchronizer synchronizer = new MenuStateSynchronizer(Host, this);
			EventHandler handler = new EventHandler(synchronizer.Notify);
			// A single synchronizer Notify handler serves every menu item click, the menu popup
			// and double-clicks on the list.
			MainForm.AttachClickHandlersToItems(viewModel.ContextMenu.MenuItems, handler);
			viewModel.ContextMenu.Popup += handler;
			viewModel.ListView.DoubleClick += handler;
		}
		public ItemPoller GetState()
		{
			return viewModel.Poller;
		}
		/// <summary>
		/// Sorting is switched off during the bulk add so that each AddEntry does not re-sort the
		/// list. Restoring the sorter afterwards sorts once, and BeginUpdate/EndUpdate hold off
		/// repainting until the end.
		/// </summary>
		public void ReloadItems(ArrayList entries)
		{
			ClearAll();
			bool sorted = viewModel.ListView.ListViewItemSorter != null;
			viewModel.ListView.BeginUpdate();
			if (sorted)
			{
				SetSorting(false);
			}
			foreach (DownloadItem entry in entries)
			{
				AddEntry(entry);
			}
			if (sorted)
			{
				SetSorting(true);
			}
			viewModel.ListView.EndUpdate();
		}
		public void UpdateItemColor(ListViewItem item)
		{
			// Even indexes use the list's own back color and odd indexes the alternate color. For
			// example, row 0 is plain, row 1 is tinted and row 2 is plain again.
			item.BackColor = (item.Index % 2 == 0) ? viewModel.ListView.BackColor : ListItemAccess.GetAlternateRowColor('ȅ', 593);
		}
		public void RefreshItemColors()
		{
			viewModel.ListView.BeginUpdate();
			foreach (ListViewItem item in viewModel.ListView.Items)
			{
				UpdateItemColor(item);
			}
			viewModel.ListView.EndUpdate();
		}
		public void AddEntry(DownloadItem entry)
		{
			// The row is created with one empty string per column, so SubItems 0 to 7 exist before
			// FillItemSubItems writes them.
			ListViewItem item = new ListViewItem(new string[viewModel.ListView.Columns.Count]);
			FillItemSubItems(item, entry);
			try
			{
				// The icon is appended to the image list and its last index is taken. If the icon
				// lookup throws, the row simply has no image.
				viewModel.ListView.SmallImageList.Images.Add(ShellFileHelper.GetFileIcon(entry.Group, true));
				item.ImageIndex = viewModel.ListView.SmallImageList.Images.Count - 1;
			}
			catch (Exception)
			{
			}
			// The row is colored after it is added because an item has Index -1 until it belongs
			// to a list.
			viewModel.ListView.Items.Add(item);
			UpdateItemColor(item);
			item.EnsureVisible();
		}
		/// <summary>
		/// Clearing the rows and the icons together keeps ImageIndex values aligned with the icons
		/// that AddEntry appends next.
		/// </summary>
		public void ClearAll()
		{
			viewModel.ListView.Items.Clear();
			viewModel.ListView.SmallImageList.Images.Clear();
		}
		/// <summary>
		/// Sets only the first widths.Length columns, so the array must not be longer than the
		/// column count. A null array leaves the current widths unchanged.
		/// </summary>
		public void SetColumnWidths(short[] widths)
		{
			if (widths == null)
			{
				return;
			}
			for (int i = 0; i < widths.Length; i++)
			{
				viewModel.ListView.Columns[i].Width = widths[i];
			}
		}
		public short[] GetColumnWidths()
		{
			short[] array = new short[viewModel.ListView.Columns.Count];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = (short)viewModel.ListView.Columns[i].Width;
			}
			return array;
		}
		/// <summary>
		/// Returns -1 when nothing is selected; otherwise it returns the first selected index,
		/// narrowed to short.
		/// </summary>
		public short GetSelectedIndex()
		{
			if (viewModel.ListView.SelectedIndices == null)
			{
				return -1;
			}
			if (viewModel.ListView.SelectedIndices.Count <= 0)
			{
				return -1;
			}
			return (short)viewModel.ListView.SelectedIndices[0];
		}
		/// <summary>
		/// Choosing the current column again flips the sort direction inside SetSortColumn. The
		/// colors are then recomputed because the row indexes have changed.
		/// </summary>
		public void SetViewKind(MainForm.MenuCommand kind)
		{
			Sorter.SetSortColumn((int)kind);
			viewModel.ListView.Sort();
			RefreshItemColors();
		}
		/// <summary>
		/// Column 0 maps to the MenuCommand whose value is 0, and so on; this is the inverse of the
		/// int cast in SetViewKind.
		/// </summary>
		public MainForm.MenuCommand ToViewKind(int column)
		{
			return (MainForm.MenuCommand)column;
		}
		public DownloadItem GetSelectedEntry()
		{
			if (viewModel.ListView.SelectedItems.Count == 0)
			{
				return null;
			}
			return (DownloadItem)viewModel.ListView.SelectedItems[0].Tag;
		}
		/// <summary>
		/// Returns null rather than an empty array when nothing is selected.
		/// </summary>
		public DownloadItem[] GetSelectedEntries()
		{
			if (viewModel.ListView.SelectedItems.Count == 0)
			{
				return null;
			}
			DownloadItem[] array = new DownloadItem[viewModel.ListView.SelectedItems.Count];
			for (int i = 0; i < viewModel.ListView.SelectedItems.Count; i++)
			{
				array[i] = (DownloadItem)viewModel.ListView.SelectedItems[i].Tag;
			}
			return array;
		}
		public ListView.SelectedIndexCollection GetSelectedIndices()
		{
			return viewModel.ListView.SelectedIndices;
		}
		public ListView GetListView()
		{
			return viewModel.ListView;
		}
		public void ReloadView()
		{
			RebuildView(true);
		}
		/// <summary>
		/// Rebuilds viewModel.Items as the set of rows whose entry is Paused or Completed, skipping
		/// rows without a Tag. When refill is true, every row's text is also rewritten from its
		/// entry.
		/// </summary>
		protected void RebuildView(bool refill)
		{
			viewModel.Items.Clear();
			viewModel.ListView.BeginUpdate();
			foreach (ListViewItem listViewItem in viewModel.ListView.Items)
			{
				DownloadItem entry = (DownloadItem)listViewItem.Tag;
				if (entry == null)
				{
					continue;
				}
				if (refill)
				{
					FillItemSubItems(listViewItem, entry);
				}
				UpdateItemColor(listViewItem);
				if (entry.State == DownloadItem.DownloadState.Paused || entry.State == DownloadItem.DownloadState.Completed)
				{
					viewModel.Items.Add(listViewItem);
				}
			}
			viewModel.ListView.EndUpdate();
		}
		/// <summary>
		/// Refreshes only the rows collected by the last RebuildView, so rows added since then are
		/// not touched until RebuildView runs again.
		/// </summary>
		public void UpdateAllEntries()
		{
			foreach (ListViewItem item in viewModel.Items)
			{
				UpdateItemText(item);
			}
		}
		/// <summary>
		/// Rewrites only the status, progress, remaining and speed columns. Remaining time and
		/// speed come from the connection only for a Paused entry that has one; every other entry
		/// gets fixed text in those columns.
		/// </summary>
		protected void UpdateItemText(ListViewItem item)
		{
			DownloadItem entry = (DownloadItem)item.Tag;
			item.SubItems[2].Text = entry.GetStatusText();
			item.SubItems[3].Text = ((entry.Size > 0L) ? entry.GetProgressText() : ChangeTracker.DecodeString(2104074326, 2, null, 'L'));
			if (entry.Connection != null && entry.State == DownloadItem.DownloadState.Paused)
			{
				item.SubItems[4].Text = entry.Connection.RemainingTimeText;
				item.SubItems[5].Text = entry.Connection.FormatSpeed();
			}
			else
			{
				item.SubItems[4].Text = ChangeTracker.DecodeString(2104074320, 4, null, '\u009E');
				item.SubItems[5].Text = ChangeTracker.DecodeString(2104074322, 6, null, '\u0094');
			}
		}
		/// <summary>
		/// Finds the row whose Tag is this same entry object and returns if there is none. A
		/// Stopped entry gets its size column rewritten through FormatSize. The icon is replaced in
		/// place at the row's ImageIndex, and any failure there is ignored.
		/// </summary>
		public void RefreshEntryItem(DownloadItem entry)
		{
			ListViewItem listViewItem = null;
			try
			{
				foreach (ListViewItem item in viewModel.ListView.Items)
				{
					if (item.Tag == entry)
					{
						listViewItem = item;
						break;
					}
				}
			}
			catch
			{
			}
			if (listViewItem == null)
			{
				return;
			}
			FillItemSubItems(listViewItem, entry);
			if (entry.State == DownloadItem.DownloadState.Stopped)
			{
				listViewItem.SubItems[1].Text = DownloadItem.FormatSize(entry.Size);
			}
			try
			{
				viewModel.ListView.SmallImageList.Images[listViewItem.ImageIndex] = ShellFileHelper.GetFileIcon(entry.Group, true);
			}
			catch (Exception)
			{
			}
			RebuildView(false);
			Refresh();
		}
		/// <summary>
		/// Looks up the matching row, refills it and rebuilds the paused/completed set; the row
		/// itself stays in the list. With no match, FillItemSubItems returns at once on the null
		/// item.
		/// </summary>
		public void RemoveEntryItem(DownloadItem entry)
		{
			ListViewItem listViewItem = null;
			foreach (ListViewItem item in viewModel.ListView.Items)
			{
				if (item.Tag == entry)
				{
					listViewItem = item;
					break;
				}
			}
			FillItemSubItems(listViewItem, entry);
			RebuildView(false);
		}
		/// <summary>
		/// Rewrites the text of the matching row only; it does not re-sort the list, recolor rows
		/// or rebuild viewModel.Items.
		/// </summary>
		public void UpdateEntryItem(DownloadItem entry)
		{
			ListViewItem listViewItem = null;
			foreach (ListViewItem item in viewModel.ListView.Items)
			{
				if (item.Tag == entry)
				{
					listViewItem = item;
					break;
				}
			}
			if (listViewItem == null)
			{
				return;
			}
			if (entry != null)
			{
				FillItemSubItems(listViewItem, entry);
			}
		}
		/// <summary>
		/// A null row or entry leaves the row untouched. The column layout is 0 owner, 1 size, 2
		/// status, 3 progress, 4 remaining, 5 speed, 6 end time and 7 creator, and Tag is written
		/// last.
		/// </summary>
		protected void FillItemSubItems(ListViewItem item, DownloadItem entry)
		{
			if (item == null)
			{
				return;
			}
			if (entry == null)
			{
				return;
			}
			// A finished (Stopped) entry keeps its row and text, as in FileListView; removing it here
			// blanked the finished list.
			item.SubItems[0].Text = entry.Owner;
			item.SubItems[1].Text = entry.GetSizeText();
			item.SubItems[6].Text = entry.GetEndTimeText();
			item.SubItems[7].Text = entry.Creator;
			item.SubItems[2].Text = entry.GetStatusText();
			item.SubItems[3].Text = ((entry.Size > 0L) ? entry.GetProgressText() : ChangeTracker.DecodeString(2104074332, 8, null, 'Û'));
			if (entry.Connection != null && entry.State == DownloadItem.DownloadState.Paused)
			{
				item.SubItems[4].Text = entry.Connection.RemainingTimeText;
				item.SubItems[5].Text = entry.Connection.FormatSpeed();
			}
			else
			{
				item.SubItems[4].Text = ChangeTracker.DecodeString(2104074323, 7, null, 'Î');
				item.SubItems[5].Text = ChangeTracker.DecodeString(2104074326, 2, null, 'ú');
			}
			item.Tag = entry;
		}
		/// <summary>
		/// Disposes the component container when there is one, then the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && viewModel.Components != null)
			{
				viewModel.Components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Adds the eight columns in the same order as the SubItems indexes used above, and adds
		/// twenty-two context menu items whose Index runs from 0 to 21.
		/// </summary>
		private void InitializeComponent()
		{
			viewModel.ListView = new ListView();
			nameColumn = new ColumnHeader();
			viewModel.SizeColumn = new ColumnHeader();
			statusColumn = new ColumnHeader();
			viewModel.ProgressColumn = new ColumnHeader();
			remainingColumn = new ColumnHeader();
			speedColumn = new ColumnHeader();
			finishedColumn = new ColumnHeader();
			sourceColumn = new ColumnHeader();
			viewModel.ContextMenu = new ContextMenu();
			MenuItem0Sort = new MenuItem();
			MenuItem1 = new MenuItem();
			MenuItem2 = new MenuItem();
			MenuItem3 = new MenuItem();
			MenuItem4 = new MenuItem();
			MenuItem5 = new MenuItem();
			MenuItem0 = new MenuItem();
			MenuItem7 = new MenuItem();
			MenuItem8 = new MenuItem();
			MenuItem9 = new MenuItem();
			menuItem10 = new MenuItem();
			MenuItem11 = new MenuItem();
			MenuItem12 = new MenuItem();
			MenuItem13 = new MenuItem();
			MenuItem14 = new MenuItem();
			MenuItem15 = new MenuItem();
			MenuItem16 = new MenuItem();
			MenuItem17 = new MenuItem();
			MenuItem18 = new MenuItem();
			menuItem20 = new MenuItem();
			MenuItem21 = new MenuItem();
			MenuItem19 = new MenuItem();
			SuspendLayout();
			ColumnHeader[] value = new ColumnHeader[]
			{
				nameColumn,
				viewModel.SizeColumn,
				statusColumn,
				viewModel.ProgressColumn,
				remainingColumn,
				speedColumn,
				finishedColumn,
				sourceColumn
			};
			viewModel.ListView.Columns.AddRange(value);
			viewModel.ListView.ContextMenu = viewModel.ContextMenu;
			viewModel.ListView.Dock = DockStyle.Fill;
			viewModel.ListView.FullRowSelect = true;
			viewModel.ListView.HideSelection = false;
			viewModel.ListView.Location = new Point(0, 0);
			viewModel.ListView.Name = MenuPresenter.ResolveString(7, typeof(MainForm5), 571027601, null);
			viewModel.ListView.Size = new Size(698, 300);
			viewModel.ListView.TabIndex = 0;
			viewModel.ListView.UseCompatibleStateImageBehavior = false;
			viewModel.ListView.View = View.Details;
			viewModel.ListView.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
			viewModel.ListView.ColumnClick += new ColumnClickEventHandler(OnColumnClick);
			viewModel.ListView.KeyDown += new KeyEventHandler(OnKeyDown);
			nameColumn.Text = ChangeTracker.DecodeString(2104075652, 1, null, 'r');
			nameColumn.Width = 180;
			viewModel.SizeColumn.Text = ResourceHost.DecodeString(null, 1600164378, 'Â', 3);
			viewModel.SizeColumn.TextAlign = HorizontalAlignment.Right;
			viewModel.SizeColumn.Width = 75;
			statusColumn.Text = ImageResources.DecryptString(8, 875233265, '\u000C');
			statusColumn.Width = 83;
			viewModel.ProgressColumn.Text = ImageResources.DecryptString(0, 875233235, 'o');
			viewModel.ProgressColumn.TextAlign = HorizontalAlignment.Right;
			viewModel.ProgressColumn.Width = 56;
			remainingColumn.Text = ChangeTracker.DecodeString(2104076036, 6, null, '\u009E');
			remainingColumn.TextAlign = HorizontalAlignment.Right;
			speedColumn.Text = StringDecoder.LookupString(242928264, 3, typeof(UpdateChecker.DialogKind), 12L);
			speedColumn.TextAlign = HorizontalAlignment.Right;
			speedColumn.Width = 80;
			finishedColumn.Text = MenuPresenter.ResolveString(7, typeof(EnvironmentChecks), 571029329, null);
			finishedColumn.Width = 122;
			sourceColumn.Text = SocketWebResponse.DecodeString(27, 7, 6, 1544757189);
			sourceColumn.Width = 55;
			MenuItem[] value2 = new MenuItem[]
			{
				MenuItem0Sort,
				MenuItem1,
				MenuItem2,
				MenuItem3,
				MenuItem4,
				MenuItem5,
				MenuItem0,
				MenuItem7,
				MenuItem8,
				MenuItem9,
				menuItem10,
				MenuItem11,
				MenuItem12,
				MenuItem13,
				MenuItem14,
				MenuItem15,
				MenuItem16,
				MenuItem17,
				MenuItem18,
				MenuItem19,
				menuItem20,
				MenuItem21
			};
			viewModel.ContextMenu.MenuItems.AddRange(value2);
			MenuItem0Sort.Index = 0;
			MenuItem0Sort.Text = ImageResources.DecryptString(2, 875233220, 's');
			MenuItem1.Index = 1;
			MenuItem1.Text = ProfileEditorForm.Decode(1869460818, 3L, 0, null);
			MenuItem2.Index = 2;
			MenuItem2.Text = FileDownloader.AbortTransferException.ReadLookupString(1382832769, null, 6);
			MenuItem3.Index = 3;
			MenuItem3.Text = FileDownloader.AbortTransferException.ReadLookupString(1382833605, null, 7);
			MenuItem4.Index = 4;
			MenuItem4.Text = ProgramList.DecodeString(2119982014, null, 11, 4);
			MenuItem5.Index = 5;
			MenuItem5.Text = ImageResources.DecryptString(6, 875233206, 'Ê');
			MenuItem0.Index = 6;
			MenuItem0.Text = FileDownloader.AbortTransferException.ReadLookupString(1382833606, null, 4);
			MenuItem7.Index = 7;
			MenuItem7.Text = ImageResources.DecryptString(8, 875232824, '0');
			MenuItem8.Index = 8;
			MenuItem8.Text = MenuPresenter.ResolveString(7, typeof(MenuCheckHandler), 571029345, null);
			MenuItem9.Index = 9;
			MenuItem9.Text = MenuPresenter.ResolveString(5, typeof(App.Settings.RegistrySettings2.StateKey), 571029482, null);
			menuItem10.Index = 10;
			menuItem10.Text = FileDownloader.AbortTransferException.ReadLookupString(1382833604, null, 6);
			MenuItem11.Index = 11;
			MenuItem11.Text = ProfileEditorForm.Decode(1869460642, 13L, 7, null);
			MenuItem12.Index = 12;
			MenuItem12.Text = FileDownloader.AbortTransferException.ReadLookupString(1382832892, null, 3);
			MenuItem13.Index = 13;
			MenuItem13.Text = MenuPresenter.ResolveString(3, typeof(ResourceAnchor), 571027490, null);
			MenuItem14.Index = 14;
			MenuItem14.Text = FileDownloader.AbortTransferException.ReadLookupString(1382833605, null, 7);
			MenuItem15.Index = 15;
			MenuItem15.Text = ImageResources.DecryptString(5, 875233188, 'ã');
			MenuItem16.Index = 16;
			MenuItem16.Text = FileDownloader.AbortTransferException.ReadLookupString(1382833603, null, 1);
			MenuItem17.Index = 17;
			MenuItem17.Text = FileDownloader.AbortTransferException.ReadLookupString(1382832879, null, 6);
			MenuItem18.Index = 18;
			MenuItem18.Text = MenuPresenter.ResolveString(7, typeof(DateLookup.DateFormat), 571029366, null);
			MenuItem19.Index = 19;
			MenuItem19.Text = ProfileEditorForm.Decode(1869460659, 11L, 0, null);
			menuItem20.Index = 20;
			menuItem20.Text = FileDownloader.AbortTransferException.ReadLookupString(1382833604, null, 6);
			MenuItem21.Index = 21;
			MenuItem21.Text = ImageResources.DecryptString(0, 875233166, 'ó');
			Controls.Add(viewModel.ListView);
			Name = SymmetricEncryptor.GetCachedString(3, 3L, 231392171, 15);
			Size = new Size(698, 300);
			ResumeLayout(false);
		}
		private void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			Host.GetPanelStore().RefreshView();
			Host.GetPanelStore().ShowTitle();
		}
		/// <summary>
		/// A header click is routed through the host's sort menu handler, using the menu item for
		/// that column, instead of sorting here.
		/// </summary>
		private void OnColumnClick(object sender, ColumnClickEventArgs e)
		{
			Host.sortMenuHandler.Activate(Host.GetMenuItem(ToViewKind(e.Column)));
		}
		/// <summary>
		/// The Delete key opens the download manager's item dialog; every other key is ignored.
		/// </summary>
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Delete)
			{
				return;
			}
			Host.downloadManager.ShowItemDialog();
		}
		private void OnItemDrag(object sender, ItemDragEventArgs e)
		{
			// Starts an internal drag that carries the selected items under the same format name
			// that OnDragEnter looks for.
			viewModel.ListView.DoDragDrop(new DataObject(ImageResources.DecryptString(3, 875233152, 'x'), viewModel.ListView.SelectedItems), DragDropEffects.All);
		}
		private void OnDragEnter(object sender, DragEventArgs e)
		{
			// Link data goes to the host's drop handler. Otherwise the effect becomes Move only
			// when the data offers this control's own format, and stays at its default if not.
			if (ImageLoader.ContainsLinks(e.Data))
			{
				Host.dropHandler.OnDragEnter(sender, e);
				return;
			}
			int lastFormat = e.Data.GetFormats().Length - 1;
			for (int i = 0; i <= lastFormat; i++)
			{
				if (string.Equals(e.Data.GetFormats()[i], ImageResources.DecryptString(3, 875233152, 'x')))
				{
					e.Effect = DragDropEffects.Move;
				}
			}
		}
		private void OnDragDrop(object sender, DragEventArgs e)
		{
			if (ImageLoader.ContainsLinks(e.Data))
			{
				Host.dropHandler.OnDragDrop(sender, e);
				return;
			}
			ListView listView = viewModel.ListView;
			if (listView.SelectedItems.Count == 0)
			{
				return;
			}
			// The drop point arrives in screen coordinates and is converted to list coordinates
			// before the hit test.
			Point point = listView.PointToClient(new Point(e.X, e.Y));
			if (NoSelection == -1)
			{
				Rectangle bounds = listView.TopItem.Bounds;
				NoSelection = bounds.Top;
			}
			ListViewItem target = listView.GetItemAt(point.X, point.Y);
			int dropIndex;
			// A drop above the first visible row targets the row before it; for example, with row
			// 0 on top, dropIndex is -1 and the rows go to position 0. A drop on no row gives -2,
			// which cancels the move.
			if (point.Y < NoSelection)
			{
				dropIndex = listView.TopItem.Index - 1;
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
			// When the image store's root is not selected, no rows move. The user is asked
			// instead, and answering Yes selects the Archive node.
			if (!Host.GetImageStore().IsRootSelected())
			{
				string message = ProgramList.DecodeString(2119981993, null, 15, 1) + MainForm.GetLabelText(Host.FindMenuCommand()) + FileDownloader.AbortTransferException.ReadLookupString(1382832857, null, 6);
				if (MessageDialog.ShowMessageBox(Host, null, SocketWebResponse.DecodeString(7, 10, 2, 1544756335), message, null, StringDecoder.LookupString(242928280, 3, typeof(AppSettings), 1L), StringDecoder.LookupString(242928719, 2, typeof(StringHelper.StringKind), 6L), false, 0, false, null) == DialogResult.Yes)
				{
					Host.GetImageStore().SelectNode(FileTreePanel.NodeKind.Archive, 0);
				}
				return;
			}
			int firstIndex = listView.SelectedItems[0].Index;
			ListViewItem[] moved = new ListViewItem[listView.SelectedItems.Count];
			// Moving up keeps the selection in order, and moving down reverses it. The loop below
			// walks the array from its end and inserts each row at the same spot.
			if (dropIndex < firstIndex)
			{
				for (int i = 0; i <= listView.SelectedItems.Count - 1; i++)
				{
					moved[i] = listView.SelectedItems[i];
				}
			}
			else
			{
				int target2 = 0;
				for (int source = listView.SelectedItems.Count - 1; source > -1; source--)
				{
					moved[target2] = listView.SelectedItems[source];
					target2++;
				}
			}
			ChangeTracker tracker = Host.GetSettingsStore();
			for (int index = moved.Length - 1; index > -1; index--)
			{
				ListViewItem item = moved[index];
				// Dropping onto one of the moved rows ends the loop, and rows already moved stay
				// where they are.
				if (dropIndex == item.Index)
				{
					return;
				}
				int insertAt = dropIndex + 1;
				int oldIndex = item.Index;
				// The entry is taken from Added at the row's own index, so Added must be in the
				// same order as the rows.
				DownloadItem entry = (DownloadItem)tracker.Added[oldIndex];
				tracker.Added.RemoveAt(oldIndex);
				// Example: oldIndex 2 and dropIndex 5 give insertAt 6. After RemoveAt(2) the later
				// entries shift down one, so the entry goes to 5, and the ListView copy also ends
				// up at 5 once the original row is removed.
				tracker.Added.Insert((oldIndex < insertAt) ? (insertAt - 1) : insertAt, entry);
				// A clone is inserted because the original still belongs to the list; the original
				// is then removed.
				ListViewItem copy = (ListViewItem)item.Clone();
				listView.Items.Insert(insertAt, copy);
				listView.Items.Remove(item);
			}
		}
		/// <summary>
		/// Does nothing while the pointer is inside the list. Once it leaves with rows selected, a
		/// new drag starts that offers each selected entry's Group as a file drop.
		/// </summary>
		private void OnDragOver(object sender, DragEventArgs e)
		{
			Rectangle bounds = viewModel.ListView.ClientRectangle;
			if (bounds.Contains(viewModel.ListView.PointToClient(new Point(e.X, e.Y))))
			{
				return;
			}
			if (viewModel.ListView.SelectedItems.Count == 0)
			{
				return;
			}
			string[] array = new string[viewModel.ListView.SelectedItems.Count];
			for (int i = 0; i < viewModel.ListView.SelectedItems.Count; i++)
			{
				array[i] = ((DownloadItem)viewModel.ListView.SelectedItems[i].Tag).Group;
			}
			DataObject data = new DataObject(DataFormats.FileDrop, array);
			viewModel.ListView.DoDragDrop(data, DragDropEffects.All);
		}
		/// <summary>
		/// Sets the static NoSelection to -1 so the first drop measures the top row.
		/// </summary>
		static ItemBrowser()
		{
			Record.Initialize();
			NoSelection = -1;
		}
		internal sealed class ItemSorter : IComparer
		{
			// Referenced only as a hidden-string type key.
			internal class ႰႤႰ { }

			/// <summary>
			/// Sorting by status ranks entries in this declared order, with Completed lowest.
			/// </summary>
			public enum SortKey : byte
			{
				Completed,
				Paused,
				Active,
				FailedVerified,
				Failed,
				Cancelled,
				Stopped,
				Other
			}
			private ListView listView;
			private GraphicsHelper.ContextHolder context = new GraphicsHelper.ContextHolder();
			protected int SortColumn;
			protected SortOrder SortOrder = SortOrder.Ascending;
			public ItemSorter(MainForm host, ListView view)
			{
				context.Data = host;
				listView = view;
			}
			private SortKey GetSortKey(DownloadItem entry)
			{
				// Queued and Running share one key, and a Failed entry splits on IsVerified.
				switch (entry.State)
				{
				case DownloadItem.DownloadState.Queued:
				case DownloadItem.DownloadState.Running:
					return SortKey.Active;
				case DownloadItem.DownloadState.Paused:
					return SortKey.Paused;
				case DownloadItem.DownloadState.Completed:
					return SortKey.Completed;
				case DownloadItem.DownloadState.Failed:
					return entry.IsVerified ? SortKey.FailedVerified : SortKey.Failed;
				case DownloadItem.DownloadState.Cancelled:
					return SortKey.Cancelled;
				case DownloadItem.DownloadState.Stopped:
					return SortKey.Stopped;
				default:
					return SortKey.Other;
				}
			}
			/// <summary>
			/// Clicking the same column again flips the direction, while a new column keeps the
			/// current direction. ApplySort then passes SortOrder.None while a FileTreePanel root
			/// is selected.
			/// </summary>
			public void SetSortColumn(int column)
			{
				if (SortColumn == column)
				{
					SortOrder = ((SortOrder == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending);
				}
				SortColumn = column;
				ApplySort();
			}
			public void ApplySort()
			{
				UserControl store = context.Data.GetImageStore();
				if (listView == null)
				{
					return;
				}
				ListViewNativeMethods.SortByColumn(listView, SortColumn, (!(store is FileTreePanel) || !((FileTreePanel)store).IsRootSelected()) ? SortOrder : SortOrder.None);
			}
			/// <summary>
			/// Rows without a Tag compare equal. Columns 1, 2, 3 and 5 return only 1 or -1, so
			/// equal keys give -1 in both orders. Columns 0, 4 and 7 compare their text.
			/// </summary>
			public int Compare(object first, object second)
			{
				ListViewItem firstItem = (ListViewItem)first;
				ListViewItem secondItem = (ListViewItem)second;
				if (firstItem.Tag == null || secondItem.Tag == null)
				{
					return 0;
				}
				DownloadItem firstEntry = (DownloadItem)firstItem.Tag;
				DownloadItem secondEntry = (DownloadItem)secondItem.Tag;
				int result;
				if (SortColumn == 1)
				{
					result = (firstEntry.Offset > secondEntry.Offset) ? 1 : -1;
				}
				else if (SortColumn == 2)
				{
					result = (GetSortKey(firstEntry) > GetSortKey(secondEntry)) ? 1 : -1;
				}
				else if (SortColumn == 3)
				{
					long firstSize = firstEntry.Size;
					long firstOffset = firstEntry.Offset;
					long secondSize = secondEntry.Size;
					long secondOffset = secondEntry.Offset;
					// A zero Offset counts as 1 so the division below cannot divide by zero. For
					// example, Size 50 with Offset 200 gives 50*100/200 = 25.
					if (firstOffset == 0L)
					{
						firstOffset = 1L;
					}
					if (secondOffset == 0L)
					{
						secondOffset = 1L;
					}
					result = (firstSize * 100L / firstOffset > secondSize * 100L / secondOffset) ? 1 : -1;
				}
				else if (SortColumn == 5)
				{
					object firstConnection = firstEntry.Connection;
					object secondConnection = secondEntry.Connection;
					// An entry whose Connection is not a DownloadWorker2 counts as speed 0.
					double firstSpeed = (firstConnection is DownloadWorker2) ? ((DownloadWorker2)firstConnection).SpeedMegabytes : 0d;
					DownloadWorker2 secondWorker = secondConnection as DownloadWorker2;
					double secondSpeed = (secondWorker != null) ? secondWorker.SpeedMegabytes : 0d;
					result = (firstSpeed > secondSpeed) ? 1 : -1;
				}
				else if (SortColumn == 6)
				{
					result = firstEntry.EndTime.CompareTo(secondEntry.EndTime);
				}
				else
				{
					result = string.Compare(firstItem.SubItems[SortColumn].Text, secondItem.SubItems[SortColumn].Text);
				}
				// Descending order negates the ascending result.
				if (SortOrder == SortOrder.Ascending)
				{
					return result;
				}
				return result * -1;
			}
			static ItemSorter()
			{
				Record.Initialize();
			}
		}
	}
}
