/*
 * Sets the enabled and checked state of the main form's menu items from the current selection and
 * from download counts. Render runs two passes, each of which first disables every item in one
 * submenu of the tray menu and then enables only what the current data allows. Item states come
 * from the selected DownloadItem's state and from counts returned by the form's settings store.
 * Three static helpers wrap single WinForms property reads or writes.
 */
using System.Windows.Forms;

namespace Helpers
{
    /// <summary>
    /// Enables and disables the main form's menu items according to the current selection.
    /// </summary>
    public class MenuController : IRenderable
    {
        #region Fields

        /// <summary>
        /// Set once by the constructor. Every query and every menu change goes through this form.
        /// </summary>
        private MainForm mainForm;

        #endregion Fields

        #region Constructors and Destructors

        public MenuController(MainForm parent)
        {
            mainForm = parent;
        }

        #endregion Constructors and Destructors

        #region Public Methods and Operators

        /// <summary>
        /// Updates the UI (menu and toolbars).
        /// </summary>
        public void Render()
        {
            UpdateItemStates();
            UpdateToolbarStates();
        }

        #endregion Public Methods and Operators

        #region Methods

        protected void UpdateItemStates()
        {
            // Index 1 is the tray menu's second submenu, so that menu must have at least two
            // entries. Disabling everything first means any item a later step does not enable
            // stays off.
            foreach (MenuItem item in mainForm.GetTrayMenu().MenuItems[1].MenuItems)
            {
                item.Enabled = false;
            }

            var selectedNode = mainForm.GetCurrentItem();

            // For any other selection, including none, the items disabled above stay disabled.
            if (selectedNode is DownloadItem)
            {
                // This flag sets a baseline that the state branches below then override; later
                // assignments win. For a Stopped item, Refresh and Properties start disabled, then
                // the Stopped branch enables CopyUrl, Proxy, Stop and others.
                bool stopped = ((DownloadItem)(selectedNode)).State == DownloadItem.DownloadState.Stopped;

                mainForm.RefreshMenuItem.Enabled = !stopped;
                mainForm.PropertiesMenuItem.Enabled = !stopped;
                mainForm.ႣႣႰ.Enabled = !stopped;
                mainForm.FileMenuItem.Enabled = !stopped;
                mainForm.ToolsMenuItem2.Enabled = !stopped;
                mainForm.ႠႥ.Enabled = !stopped;

                mainForm.HelpTopicMenuItem.Enabled = stopped;
                mainForm.UpdateMenuItem.Enabled = stopped;

                mainForm.ႣႨႭ.Enabled = stopped;
                mainForm.LogMenuItem.Enabled = stopped;

                mainForm.ႠႷ.Enabled = true;
                mainForm.ႠႣ.Enabled = true;

                mainForm.ႠႤ.Enabled = true;
                // The check mark mirrors IsVerified even though the next line disables the item.
                // Only the Cancelled and Failed branches enable it again.
                mainForm.ႠႥ.Checked = ((DownloadItem)(selectedNode)).IsVerified;

                mainForm.ႠႥ.Enabled = false;
                // The image store's root selection gates ႣႷႤ, SaveMenuItem and ႣႷႠ, whatever the
                // download state is.
                bool active = mainForm.GetImageStore().IsRootSelected();
                mainForm.ႣႷႤ.Enabled = active;
                mainForm.SaveMenuItem.Enabled = active;

                mainForm.ႣႷႠ.Enabled = active;
                mainForm.SaveMenuItem.Enabled = active;

                mainForm.ႣႷႠ.Enabled = active;

                // The branches are tested in order: Stopped, Paused or Queued, Completed,
                // Cancelled, and then every remaining state.
                if (((DownloadItem)(selectedNode)).State == DownloadItem.DownloadState.Stopped)
                {
                    mainForm.CopyUrlMenuItem.Enabled = true;
                    mainForm.ProxyMenuItem.Enabled = true;

                    mainForm.StopMenuItem.Enabled = true;
                    mainForm.ႠႠ.Enabled = true;

                    mainForm.UpdateMenuItem.Enabled = true;
                    mainForm.ႣႨႭ.Enabled = true;

                    mainForm.LogMenuItem.Enabled = true;
                }
                else if (((DownloadItem)(selectedNode)).State == DownloadItem.DownloadState.Paused
                    || ((DownloadItem)(selectedNode)).State == DownloadItem.DownloadState.Queued)
                {
                    mainForm.PropertiesMenuItem.Enabled = true;
                    // Paused and Queued items both get Properties and lose ႠႣ. Only Queued also
                    // gets ႣႣႰ.
                    mainForm.ႠႣ.Enabled = false;

                    if ((selectedNode as DownloadItem).State == DownloadItem.DownloadState.Queued)
                        mainForm.ႣႣႰ.Enabled = true;
                }
                else if (((DownloadItem)(selectedNode)).State == DownloadItem.DownloadState.Completed)
                    mainForm.ႠႣ.Enabled = false;
                else if ((selectedNode as DownloadItem).State == DownloadItem.DownloadState.Cancelled)
                {
                    mainForm.StopMenuItem.Enabled = true;
                    mainForm.RefreshMenuItem.Enabled = true;

                    mainForm.ႠႥ.Enabled = true;
                    mainForm.ႣႣႰ.Enabled = true;
                }
                else
                {
                    // Any state not matched above reaches this branch. Refresh and ႣႣႰ are enabled
                    // for all of them, and only Failed adds Stop and ႠႥ.
                    if ((selectedNode as DownloadItem).State == DownloadItem.DownloadState.Failed)
                    {
                        mainForm.StopMenuItem.Enabled = true;
                        mainForm.ႠႥ.Enabled = true;
                    }

                    mainForm.RefreshMenuItem.Enabled = true;
                    mainForm.ႣႣႰ.Enabled = true;
                }

                // This call runs after every branch, so whatever it sets on CopyUrlMenuItem is the
                // final value.
                ProgressDialog.UpdateControls(mainForm.CopyUrlMenuItem, null, selectedNode as DownloadItem);
            }
        }

        /// <summary>
        /// The same disable-then-enable pattern is applied to the tray menu's third submenu. Four
        /// items are always enabled, and three depend on counts from the settings store.
        /// </summary>
        protected void UpdateToolbarStates()
        {
            foreach (MenuItem item in mainForm.GetTrayMenu().MenuItems[2].MenuItems)
            {
                item.Enabled = false;
            }

            mainForm.ႣႣႨ.Enabled = true;
            mainForm.ႣႣႠ.Enabled = true;

            mainForm.ScheduleMenuItem.Enabled = true;
            mainForm.ႥႣ.Enabled = true;

            var tracker = mainForm.GetSettingsStore();

            // ႠႳ is enabled when at least one download is queued or running. For example, zero
            // queued and two running gives true.
            bool resumable = tracker.CountInState(DownloadItem.DownloadState.Queued) != 0
                || tracker.CountInState(DownloadItem.DownloadState.Paused) != 0;
            // ႠႼ is only enabled when at least one download has completed.
            // Finished downloads are Stopped (7), as the engine sets them.
            bool hasCompleted = tracker.CountInState(DownloadItem.DownloadState.Stopped) != 0;
            // HasAdded alone decides whether ႠႰ is enabled.
            bool hasAdded = tracker.HasAdded();

            // Each flag only ever enables its item. When a flag is false, this method leaves that
            // item as it was.
            if (resumable)
            {
                mainForm.ႠႳ.Enabled = true;
            }

            if (hasAdded)
            {
                mainForm.ႠႰ.Enabled = true;
            }

            if (hasCompleted)
            {
                mainForm.ႠႼ.Enabled = true;
            }
        }

        #endregion Methods

        #region Class Methods and Operators

        /// <summary>
        /// Sets the dialog result of the form.
        /// </summary>
        /// <param name="form"> </param>
        /// <param name="result"> </param>
        internal static void CloseWithResult<T0>(T0 form, System.Windows.Forms.DialogResult result, int seed, short salt)
            where T0 : System.Windows.Forms.Form
        {
            // When the form is shown with ShowDialog, assigning DialogResult also closes it and
            // passes the result back to the caller.
            form.DialogResult = result;
        }

        /// <summary>
        /// Returns the node of the tree view event.
        /// </summary>
        /// <param name="e"> </param>
        internal static System.Windows.Forms.TreeNode GetNode<T0>(T0 e, short seed, char salt)
            where T0 : System.Windows.Forms.TreeViewEventArgs
        {
            // Returns the tree node carried by the event arguments.
            return e.Node;
        }

        /// <summary>
        /// Returns the text of the tree node.
        /// </summary>
        /// <param name="node"> </param>
        internal static string GetNodeText<T0>(T0 node, int seed, int salt)
            where T0 : System.Windows.Forms.TreeNode
        {
            // Returns the node's display text.
            return node.Text;
        }

        #endregion Class Methods and Operators
    }
}
