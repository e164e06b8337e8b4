using System;
using System.Windows.Forms;

namespace App.Settings
{
    /// <summary>
    /// Keeps the list view's context menu in step with the main form's menu items and routes
    /// context commands to the main form's download menu. One handler serves the popup, item clicks
    /// and list activation.
    /// </summary>
    public class MenuStateSynchronizer : BaseForm
    {
        private MainForm2 mainForm;
        private FileListView fileListView;

        public MenuStateSynchronizer(MainForm2 form, FileListView listView)
        {
            mainForm = form;
            fileListView = listView;
        }

        /// <summary>
        /// The runtime type of sender picks the branch. A sender that is not a ContextMenu,
        /// MenuItem or ListView is ignored.
        /// </summary>
        public void OnContextMenuPopup(object sender, EventArgs e)
        {
            // States are refreshed just before the menu shows, so they match the main menu at that
            // moment.
            if (sender is ContextMenu)
            {
                ApplyMenuState();
                return;
            }

            if (sender is MenuItem)
            {
                // Matching is by reference against the list view's own items. A MenuItem not
                // listed here falls through to the return with no action.
                if (sender == fileListView.menuOpen)
                {
                    mainForm.DownloadMenu.ProcessSelection();
                }
                else if (sender == fileListView.menuRename)
                {
                    mainForm.DownloadMenu.OpenItems();
                }
                else if (sender == fileListView.menuCopy)
                {
                    mainForm.DownloadMenu.OpenSelectedFolder();
                }
                else if (sender == fileListView.menuViewList)
                {
                    mainForm.DownloadMenu.ScanSelectedItem();
                }
                else if (sender == fileListView.menuCut)
                {
                    mainForm.DownloadMenu.ShowFileLocation();
                }
                else if (sender == fileListView.menuSortDescending)
                {
                    mainForm.DownloadMenu.OnSelectAll();
                }
                else if (sender == fileListView.menuSortAscending)
                {
                    mainForm.DownloadMenu.OnDeselectAll();
                }
                else if (sender == fileListView.menuDelete)
                {
                    mainForm.DownloadMenu.ConfirmRemove();
                }
                else if (sender == fileListView.menuViewSmall)
                {
                    mainForm.DownloadMenu.OpenFolderItems();
                }
                else if (sender == fileListView.menuProperties)
                {
                    mainForm.DownloadMenu.ReprocessItems();
                }
                else if (sender == fileListView.menuRefresh)
                {
                    mainForm.DownloadMenu.RemoveSelectedFiles();
                }
                else if (sender == fileListView.menuSortByName)
                {
                    mainForm.DownloadMenu.ToggleItemFlag();
                }
                else if (sender == fileListView.menuShowHidden)
                {
                    mainForm.DownloadMenu.RunAction(ItemActions.ActionKind.Start);
                }
                else if (sender == fileListView.menuRefreshAll)
                {
                    mainForm.DownloadMenu.RunAction(ItemActions.ActionKind.Pause);
                }
                else if (sender == fileListView.menuArrange)
                {
                    mainForm.DownloadMenu.RunAction(ItemActions.ActionKind.Stop);
                }
                else if (sender == fileListView.menuSortBySize)
                {
                    mainForm.DownloadMenu.ShowSettingsDialog();
                }
                return;
            }

            if (sender is ListView)
            {
                UpdateListViewState(sender, e);
            }
        }

        /// <summary>
        /// Copies enabled state, and checked state for the sort-by-name item, from each main menu
        /// item to its context menu counterpart. The steps run in a fixed order: helper calls
        /// first, then plain assignments, then the selection-based adjustment. Each later step can
        /// overwrite what an earlier one set.
        /// </summary>
        public void ApplyMenuState()
        {
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuOpen, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.openMenuItem, 1002, 896), 882, 843);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuRename, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.renameMenuItem, 459, 417), 761, 704);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuViewSmall, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.viewSmallMenuItem, 688, 730), 785, 808);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuNewFolder, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.startMenuItem, 972, 934), 273, 296);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuViewLarge, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.viewLargeMenuItem, 836, 814), 162, 155);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuSortDescending, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.sortDescendingMenuItem, 726, 700), 426, 403);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuSortAscending, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.sortAscendingMenuItem, 1009, 923), 382, 327);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuSort, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.stopMenuItem, 864, 778), 590, 631);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuSortByName, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.sortByNameMenuItem, 679, 717), 808, 785);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuSortByName, DownloadItem.IsMenuChecked<MenuItem>(mainForm.sortByNameMenuItem, 329, 'Ÿ'), 144, 168);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuViewDetails, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.viewDetailsMenuItem, 159, 245), 850, 875);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuShowHidden, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.showHiddenMenuItem, 770, 872), 600, 609);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuRefreshAll, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.refreshAllMenuItem, 215, 189), 578, 635);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.menuArrange, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.arrangeMenuItem, 221, 183), 270, 311);

            DownloadItem.SetMenuEnabled<MenuItem>(fileListView.menuOpen, FormActions.IsItemEnabled<MenuItem>(mainForm.openMenuItem, 520, 544), 74, 37);
            DownloadItem.SetMenuEnabled<MenuItem>(fileListView.menuRename, FormActions.IsItemEnabled<MenuItem>(mainForm.renameMenuItem, 129, 169), 942, 961);
            DownloadItem.SetMenuEnabled<MenuItem>(fileListView.menuCopy, FormActions.IsItemEnabled<MenuItem>(mainForm.copyMenuItem, 20, 60), 843, 804);
            DownloadItem.SetMenuEnabled<MenuItem>(fileListView.menuViewList, FormActions.IsItemEnabled<MenuItem>(mainForm.viewListMenuItem, 796, 820), 448, 431);
            fileListView.menuCut.Enabled = FormActions.IsItemEnabled<MenuItem>(mainForm.cutMenuItem, 208, 248);
            // These assignments run after the helper calls. For an item touched by both, the value
            // set here is the one left in place.
            fileListView.menuSortDescending.Enabled = mainForm.sortDescendingMenuItem.Enabled;
            fileListView.menuSortAscending.Enabled = mainForm.sortAscendingMenuItem.Enabled;
            fileListView.menuDelete.Enabled = mainForm.deleteMenuItem.Enabled;
            fileListView.menuViewSmall.Enabled = mainForm.viewSmallMenuItem.Enabled;
            fileListView.menuProperties.Enabled = mainForm.propertiesMenuItem.Enabled;
            fileListView.menuRefresh.Enabled = mainForm.refreshMenuItem.Enabled;
            fileListView.menuSortByName.Enabled = mainForm.sortByNameMenuItem.Enabled;
            fileListView.menuSortByName.Checked = mainForm.sortByNameMenuItem.Checked;
            fileListView.menuShowHidden.Enabled = mainForm.showHiddenMenuItem.Enabled;
            fileListView.menuRefreshAll.Enabled = mainForm.refreshAllMenuItem.Enabled;
            fileListView.menuArrange.Enabled = mainForm.arrangeMenuItem.Enabled;
            fileListView.menuSortBySize.Enabled = mainForm.sortBySizeMenuItem.Enabled;

            // menuCopy is adjusted further only when the main form's selection is a DownloadItem.
            // With no selection, or another type, it keeps the state set above.
            object selected = mainForm.GetSelectedDownload();
            if (selected is DownloadItem)
            {
                ProgressDialog.UpdateControls(fileListView.menuCopy, null, (DownloadItem)selected);
            }
        }

        /// <summary>
        /// Handles activation of a list entry. Only the first selected entry is used, and an empty
        /// selection returns without doing anything.
        /// </summary>
        public void UpdateListViewState(object sender, EventArgs e)
        {
            object selectedItems = null;
            object item;
            if (sender is ListView)
            {
                selectedItems = ((ListView)sender).SelectedItems;
                if (((ListView.SelectedListViewItemCollection)selectedItems).Count == 0)
                {
                    return;
                }

                // The direct cast needs the entry to resolve to a DownloadItem. Any other non-null
                // object throws InvalidCastException here.
                item = (DownloadItem)FileListModel.FileListItem.GetItem<ListViewItem>(((ListView.SelectedListViewItemCollection)selectedItems)[0], 478, 413);
                // Every status other than Active goes to confirm-and-start. Only an active
                // download opens the progress dialog.
                if ((item as DownloadItem).Status != DownloadItem.DownloadStatus.Active)
                {
                    DownloadMenuForm.ConfirmAndStart(mainForm, ((DownloadItem)item).Category, (item as DownloadItem).FilePath);
                    return;
                }

                ProgressDialog.ShowProgressDialog((DownloadItem)item, mainForm);
            }
        }

        /// <summary>
        /// Runs once before the type is first used, so the hook is in place before any instance or
        /// static member runs.
        /// </summary>
        static MenuStateSynchronizer()
        {
            OptionsPanel.EnsureResolverHooked();
        }

        /// <summary>
        /// Only value is read; the other two arguments have no effect on the result.
        /// </summary>
        internal static string FormatValue<T0>(T0 value, short unused1, int unused2)
        {
            return ((object)value).ToString();
        }

        /// <summary>
        /// T0 must be an array, and dimension is zero-based. For an int[3,5], dimension 1 gives 5.
        /// A dimension outside the array's rank throws.
        /// </summary>
        internal static int GetDimensionLength<T0>(T0 array, int dimension, int unused1, char unused2)
        {
            return ((Array)(object)array).GetLength(dimension);
        }
    }
}
