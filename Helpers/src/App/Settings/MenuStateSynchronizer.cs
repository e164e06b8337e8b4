/*
 * Keeps a file list view's context menu in step with the main form's menus, and routes that menu's
 * clicks and list view activations to the main form. Notify is the shared entry point and branches
 * on the sender's runtime type. A ContextMenu goes to ApplyMenuState, a MenuItem to the matching
 * downloadManager call on mainForm, and a ListView to UpdateListViewState. ApplyMenuState reads
 * the main form's items each time it runs, so the context menu shows their state at that moment.
 * Both collaborators come from the constructor and are shared by every method.
 */
using System;
using System.Windows.Forms;

namespace App.Settings
{
    public class MenuStateSynchronizer : BaseForm
    {
        /// <summary>
        /// Source of truth for enabled and checked state, and the owner of downloadManager, which
        /// does the work for each context menu command.
        /// </summary>
        private MainForm mainForm;
        /// <summary>
        /// Owns the context menu items that are updated and compared against. It is read on each
        /// call, so item references are never cached here.
        /// </summary>
        private ItemBrowser fileListView;

        /// <summary>
        /// Neither argument is null-checked here, but the handlers dereference both. A null
        /// argument only fails later, on the first event that uses it.
        /// </summary>
        public MenuStateSynchronizer(MainForm form, ItemBrowser listView)
        {
            mainForm = form;
            fileListView = listView;
        }

        /// <summary>
        /// Senders that are not a ContextMenu, MenuItem or ListView are ignored. The type tests run
        /// in this order, and each handled branch returns or ends the method, so at most one branch
        /// runs per event.
        /// </summary>
        public void Notify(object sender, EventArgs e)
        {
            if (sender is ContextMenu)
            {
                ApplyMenuState();
                return;
            }

            if (sender is MenuItem)
            {
                // Matching is by reference against the list view's own items, so a MenuItem from
                // any other menu falls through every test and does nothing.
                if (sender == fileListView.MenuItem1)
                {
                    mainForm.downloadManager.ProcessSelection();
                }
                else if (sender == fileListView.MenuItem0Sort)
                {
                    mainForm.downloadManager.OpenItems();
                }
                else if (sender == fileListView.MenuItem7)
                {
                    mainForm.downloadManager.OpenSelectedFolder();
                }
                else if (sender == fileListView.MenuItem8)
                {
                    mainForm.downloadManager.ScanSelectedItem();
                }
                else if (sender == fileListView.MenuItem9)
                {
                    mainForm.downloadManager.ShowFileLocation();
                }
                else if (sender == fileListView.MenuItem4)
                {
                    mainForm.downloadManager.OnSelectAll();
                }
                else if (sender == fileListView.MenuItem5)
                {
                    mainForm.downloadManager.OnDeselectAll();
                }
                else if (sender == fileListView.MenuItem13)
                {
                    mainForm.downloadManager.ConfirmRemove();
                }
                else if (sender == fileListView.MenuItem2)
                {
                    mainForm.downloadManager.OpenFolderItems();
                }
                else if (sender == fileListView.MenuItem11)
                {
                    mainForm.downloadManager.ReprocessItems();
                }
                else if (sender == fileListView.MenuItem12)
                {
                    mainForm.downloadManager.RemoveSelectedFiles();
                }
                else if (sender == fileListView.MenuItem15)
                {
                    mainForm.downloadManager.ToggleItemFlag();
                }
                else if (sender == fileListView.MenuItem17)
                {
                    mainForm.downloadManager.RunAction(ItemActions.ActionKind.Start);
                }
                else if (sender == fileListView.MenuItem18)
                {
                    mainForm.downloadManager.RunAction(ItemActions.ActionKind.Pause);
                }
                else if (sender == fileListView.MenuItem19)
                {
                    mainForm.downloadManager.RunAction(ItemActions.ActionKind.Stop);
                }
                else if (sender == fileListView.MenuItem21)
                {
                    mainForm.downloadManager.ShowSettingsDialog();
                }
                // Returning here keeps a MenuItem sender from reaching the ListView test below.
                return;
            }

            if (sender is ListView)
            {
                UpdateListViewState(sender, e);
            }
        }

        /// <summary>
        /// Runs in two passes over the context menu items. The first passes each result from
        /// ControlAccessor.IsItemEnabled to TextBundle.ApplyMenuItemState. The second copies
        /// enabled state from the main form's counterpart items.
        /// </summary>
        public void ApplyMenuState()
        {
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem1, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.PropertiesMenuItem, 1002, 896), 882, 843);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem0Sort, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.RefreshMenuItem, 459, 417), 761, 704);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem2, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.SecondMenuItem3, 688, 730), 785, 808);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem0, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.FileMenuItem, 972, 934), 273, 296);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem3, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.SecondMenuItem4, 836, 814), 162, 155);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem4, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.SaveMenuItem, 726, 700), 426, 403);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem5, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.SecondMenuItem6, 1009, 923), 382, 327);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem14, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.ToolsMenuItem2, 864, 778), 590, 631);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem15, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.SecondMenuItem16, 679, 717), 808, 785);
            // MenuItem15 gets a second ApplyMenuItemState call, this one fed by
            // DownloadItem.IsMenuChecked rather than an enabled test, so both its enabled and
            // checked state come from SecondMenuItem16.
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem15, DownloadItem.IsMenuChecked<MenuItem>(mainForm.SecondMenuItem16, 329, 'Ÿ'), 144, 168);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem16, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.HelpTopicMenuItem, 159, 245), 850, 875);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem17, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.UpdateMenuItem, 770, 872), 600, 609);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem18, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.SecondMenuItem19, 215, 189), 578, 635);
            TextBundle.ApplyMenuItemState<MenuItem>(fileListView.MenuItem19, ControlAccessor.IsItemEnabled<MenuItem>(mainForm.LogMenuItem, 221, 183), 270, 311);

            // These assignments run after the first pass. Whatever the helper calls did,
            // MenuItem15's Checked and each directly assigned Enabled therefore end up equal to
            // the main form item's current value. MenuItem0, MenuItem3, MenuItem14 and MenuItem16
            // get no second-pass step.
            DownloadItem.SetMenuEnabled<MenuItem>(fileListView.MenuItem1, FormActions.IsItemEnabled<MenuItem>(mainForm.PropertiesMenuItem, 520, 544), 74, 37);
            DownloadItem.SetMenuEnabled<MenuItem>(fileListView.MenuItem0Sort, FormActions.IsItemEnabled<MenuItem>(mainForm.RefreshMenuItem, 129, 169), 942, 961);
            DownloadItem.SetMenuEnabled<MenuItem>(fileListView.MenuItem7, FormActions.IsItemEnabled<MenuItem>(mainForm.CopyUrlMenuItem, 20, 60), 843, 804);
            DownloadItem.SetMenuEnabled<MenuItem>(fileListView.MenuItem8, FormActions.IsItemEnabled<MenuItem>(mainForm.ProxyMenuItem, 796, 820), 448, 431);
            // From here on, plain property copies replace helper calls. For example, disabling
            // SecondMenuItem6 on the main form disables MenuItem5 the next time this runs.
            fileListView.MenuItem9.Enabled = FormActions.IsItemEnabled<MenuItem>(mainForm.SecondMenuItem10, 208, 248);
            fileListView.MenuItem4.Enabled = mainForm.SaveMenuItem.Enabled;
            fileListView.MenuItem5.Enabled = mainForm.SecondMenuItem6.Enabled;
            fileListView.MenuItem13.Enabled = mainForm.SecondMenuItem14.Enabled;
            fileListView.MenuItem2.Enabled = mainForm.SecondMenuItem3.Enabled;
            fileListView.MenuItem11.Enabled = mainForm.StopMenuItem.Enabled;
            fileListView.MenuItem12.Enabled = mainForm.SecondMenuItem13.Enabled;
            fileListView.MenuItem15.Enabled = mainForm.SecondMenuItem16.Enabled;
            fileListView.MenuItem15.Checked = mainForm.SecondMenuItem16.Checked;
            fileListView.MenuItem17.Enabled = mainForm.UpdateMenuItem.Enabled;
            fileListView.MenuItem18.Enabled = mainForm.SecondMenuItem19.Enabled;
            fileListView.MenuItem19.Enabled = mainForm.LogMenuItem.Enabled;
            fileListView.MenuItem21.Enabled = mainForm.SecondMenuItem22.Enabled;

            // Only a DownloadItem selection triggers the extra MenuItem7 update. With any other
            // selection or none, MenuItem7 keeps the state set above.
            object selected = mainForm.GetCurrentItem();
            if (selected is DownloadItem)
            {
                ProgressDialog.UpdateControls(fileListView.MenuItem7, null, (DownloadItem)selected);
            }
        }

        /// <summary>
        /// Handles the case where the sender is not a ListView by doing nothing, since the method
        /// is public and may be called outside Notify.
        /// </summary>
        public void UpdateListViewState(object sender, EventArgs e)
        {
            object selectedItems = null;
            object item;
            if (sender is ListView)
            {
                selectedItems = ((ListView)sender).SelectedItems;
                // With no selection there is nothing to act on, so it returns before any item
                // lookup.
                if (((ListView.SelectedListViewItemCollection)selectedItems).Count == 0)
                {
                    return;
                }

                // Only the first selected item is used, even when several rows are selected. The
                // cast to DownloadItem throws InvalidCastException if GetItem returns another
                // type.
                item = (DownloadItem)FileListModel.FileListItem.GetItem<ListViewItem>(((ListView.SelectedListViewItemCollection)selectedItems)[0], 478, 413);
                // Every state other than downloading goes to confirm-and-start. Only a running
                // download opens the progress dialog.
                if ((item as DownloadItem).State != DownloadItem.DownloadState.Paused)
                {
                    DownloadMenuForm.ConfirmAndStart(mainForm, ((DownloadItem)item).Group, (item as DownloadItem).LocalPath);
                    return;
                }

                // Reached only when the item's State is Paused. Every other state has already
                // returned through ConfirmAndStart.
                ProgressDialog.ShowProgressDialog((DownloadItem)item, mainForm);
            }
        }

        /// <summary>
        /// The runtime runs this once, before the first instance is created or any static member is
        /// used, so EnsureResolverHooked has been called before any code in this class runs.
        /// </summary>
        static MenuStateSynchronizer()
        {
            OptionsPanel.EnsureResolverHooked();
        }

        /// <summary>
        /// Only value is used, so the other two arguments have no effect. A null reference value
        /// throws NullReferenceException on ToString.
        /// </summary>
        internal static string FormatValue<T0>(T0 value, short unused1, int unused2)
        {
            return value.ToString();
        }

        /// <summary>
        /// Both trailing arguments are ignored. The cast requires an array, or an
        /// InvalidCastException is thrown, and GetLength throws IndexOutOfRangeException when
        /// dimension is not below the array's rank. For example, for an array created as new int[3,
        /// 5], dimension 1 returns 5.
        /// </summary>
        internal static int GetDimensionLength<T0>(T0 array, int dimension, int unused1, char unused2)
        {
            return ((Array)(object)array).GetLength(dimension);
        }
    }
}
