/*
 * Keeps a progress dialog in step with one download item. The constructor takes the item from the
 * dialog, and Render runs UpdateInfo, ReportProgress and RefreshView in that order, discarding any
 * exception they raise. RefreshView then calls UpdateControls, which sets status text and buttons
 * for the item's state and clicks buttons when the item stops, and UpdateItems, which mirrors each
 * connection into one list row. The static generic helpers forward single calls to WebClient,
 * control and parsing members and ignore their key and salt arguments.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace Helpers
{
    public class DownloadForm : IRenderable
    {
        public const string StatusConnecting = "Connecting...";
        public const string StatusReceiving = "Receiving data...";
        public const string StatusMoving = "Moving temporary file to final destination...";
        public const string StatusComplete = "Download complete";
        public const string StatusDone = "Done";
        private DownloadItem item;
        /// <summary>
        /// Every UI access below goes through controls.Form, so the constructor must set it before
        /// any other member runs.
        /// </summary>
        private FileDownloader.AbortTransferException.ControlHolder controls = new FileDownloader.AbortTransferException.ControlHolder();

        public DownloadForm(ProgressDialog form)
        {
            controls.Form = form;
            // The item is read once here; every instance method dereferences it without a null
            // check, so a null context makes them throw.
            item = controls.Form.GetContext();
        }

        public void Render()
        {
            // An exception in one step skips the remaining steps for this call only, and nothing
            // is reported.
            try
            {
                UpdateInfo();
                ReportProgress();
                RefreshView();
            }
            catch (Exception)
            {
            }
        }

        public void UpdateControls()
        {
            if (item.State == DownloadItem.DownloadState.Paused)
            {
                // With no connection, or no active part, the second text is used.
                if (item.Connection != null && item.Connection.IsAnyPartActive())
                {
                    controls.Form.modifiedTextBox.Text = ChangeTracker.DecodeString(2104076854, 6, null, '®');
                }
                else
                {
                    controls.Form.modifiedTextBox.Text = MenuPresenter.ResolveString(7, typeof(UpdateChecker), 571030448, null);
                }
                controls.Form.finishButton.Text = MenuPresenter.ResolveString(2, typeof(ExportForm), 571030341, null);
                return;
            }
            if (item.State == DownloadItem.DownloadState.Completed)
            {
                controls.Form.modifiedTextBox.Text = ChangeTracker.DecodeString(2104076846, 2, null, '\u0006');
                controls.Form.finishButton.Enabled = false;
                return;
            }
            if (item.State == DownloadItem.DownloadState.Stopped)
            {
                controls.Form.modifiedTextBox.Text = MenuPresenter.ResolveString(2, typeof(OptionsHost), 571030349, null);
                controls.Form.finishButton.Enabled = false;
                // When the item stops, the checkboxes choose follow-up actions by clicking buttons
                // in code, in this order: refresh the pause button and verify checkbox, toggle the
                // list, then pause, resume and close clicks.
                if (!controls.Form.showDetailsCheckBox.Checked)
                {
                    ProgressDialog.UpdateControls(controls.Form.pauseButton, controls.Form.verifyCheckBox, item);
                }
                if (!controls.Form.showDetailsCheckBox.Checked && controls.Form.IsListVisible())
                {
                    controls.Form.actionButton.PerformClick();
                }
                if (controls.Form.verifyCheckBox.Checked)
                {
                    controls.Form.pauseButton.PerformClick();
                }
                if (controls.Form.logCheckBox.Checked)
                {
                    controls.Form.resumeButton.PerformClick();
                }
                // If showDetailsCheckBox is checked the close button is clicked and the handle
                // step below is skipped.
                if (controls.Form.showDetailsCheckBox.Checked)
                {
                    controls.Form.closeButton.PerformClick();
                    return;
                }
                // Reading Handle creates the window handle if it does not exist yet; its value is
                // passed on as a 32-bit integer.
                IntPtr handle = controls.Form.Handle;
                LayoutPositioner.Apply(handle.ToInt32(), 0);
                return;
            }
            if (item.State == DownloadItem.DownloadState.Cancelled)
            {
                controls.Form.modifiedTextBox.Text = item.GetStatusText();
                controls.Form.finishButton.Text = SettingsStore.DecodeString(2119980937, null, 14, 8);
                // Unlike the Completed and Stopped branches, this one leaves the finish button
                // enabled.
                controls.Form.finishButton.Enabled = true;
                if (item.Connection != null && controls.Form.showDetailsCheckBox.Checked)
                {
                    controls.Form.closeButton.PerformClick();
                }
                return;
            }
            // Any other state shows the item's own status text.
            controls.Form.modifiedTextBox.Text = item.GetStatusText();
            controls.Form.finishButton.Text = SettingsStore.DecodeString(2119980933, null, 11, 4);
        }

        internal void UpdateItems()
        {
            ListView listView;
            int difference;
            FileDownloader worker;
            // Without a connection the list is left as it is.
            if (item.Connection == null)
            {
                return;
            }
            listView = controls.Form.itemsListView;
            // Positive means surplus rows, negative means missing rows; for example, 5 rows and 3
            // connections give 2, so the last two rows are removed.
            difference = listView.Items.Count - item.Connection.Connections.Count;
            // Redrawing is suspended while rows change; since the try below catches everything,
            // EndUpdate is still reached when a row update fails.
            listView.BeginUpdate();
            if (difference > 0)
            {
                for (int i = 0; i < difference; i++)
                {
                    listView.Items.RemoveAt(listView.Items.Count - 1);
                }
            }
            else if (difference < 0)
            {
                difference *= -1;
                for (int i = 0; i < difference; i++)
                {
                    // Each new row gets three columns of initial text, all of which the loop below
                    // overwrites.
                    listView.Items.Add(new ListViewItem(new string[]
                    {
                        ChangeTracker.DecodeString(2104074323, 7, null, '\u0014'),
                        ChangeTracker.DecodeString(2104074327, 3, null, '±'),
                        ChangeTracker.DecodeString(2104074325, 1, null, '^')
                    }));
                }
            }
            try
            {
                for (int index = 0; index < item.Connection.Connections.Count; index++)
                {
                    worker = (FileDownloader)item.Connection.Connections[index];
                    // The first column shows a 1-based connection number.
                    listView.Items[index].Text = (index + 1).ToString();
                    listView.Items[index].SubItems[1].Text = worker.BytesDownloaded.ToString();
                    // While the item is Paused, each row's status follows its worker: running,
                    // holding an open stream, or neither; in any other state every row shows the
                    // item's status text.
                    listView.Items[index].SubItems[2].Text = item.State == DownloadItem.DownloadState.Paused
                        ? (worker.IsRunning
                            ? SocketWebResponse.DecodeString(7, 26, 8, 1544757170)
                            : (worker.HasOpenStream()
                                ? ChangeTracker.DecodeString(2104076853, 5, null, 'ã')
                                : MenuPresenter.ResolveString(7, typeof(ListViewNativeMethods.ListViewItemInfo), 571030448, null)))
                        : item.GetStatusText();
                    // Once the second connection has received bytes, priority 2 drops to 1; it
                    // changes at most once, as the test then fails.
                    if (index == 1 && item.Priority == 2 && worker.BytesDownloaded > 0L)
                    {
                        item.Priority = 1;
                    }
                }
            }
            catch
            {
            }
            listView.EndUpdate();
        }

        private void UpdateInfo()
        {
            TextBox label;
            TextBox textBox;
            label = controls.Form.sourceTextBox;
            label.Text = item.Name;
            textBox = controls.Form.pathTextBox;
            // Priority 1 and 0 each get their own text; any other value, including 2, gets the
            // third.
            if (item.Priority == 1)
            {
                textBox.Text = FileDownloader.AbortTransferException.ReadLookupString(1382831940, null, 7);
            }
            else if (item.Priority == 0)
            {
                textBox.Text = FileDownloader.AbortTransferException.ReadLookupString(1382831956, null, 7);
            }
            else
            {
                textBox.Text = ImageResources.DecryptString(7, 875230905, '\a');
            }
            controls.Form.createdTextBox.Text = item.GetSizeText();
        }

        public void ReportProgress()
        {
            string value;
            TextBox label;
            ProgressBar progressBar;
            string format;
            // A speed is shown only while the connection exists and the state is Paused; otherwise
            // a fixed text is shown.
            if (item.Connection != null && item.State == DownloadItem.DownloadState.Paused)
            {
                value = item.Connection.FormatSpeed();
            }
            else
            {
                value = ChangeTracker.DecodeString(2104074332, 8, null, ']');
            }
            label = controls.Form.typeTextBox;
            label.Text = value;
            value = item.GetProgressText();
            label = controls.Form.sizeTextBox;
            // The downloaded amount is followed by one fixed suffix when the progress text equals
            // the compared string, otherwise by the progress text between two other strings.
            label.Text = item.GetDownloadedText() + (value == ChangeTracker.DecodeString(2104074332, 8, null, 'b')
                ? ChangeTracker.DecodeString(2104074323, 7, null, '¡')
                : ResourceHost.DecodeString(null, 1600165789, '-', 3) + value + SettingsStore.DecodeString(2119980941, null, 15, 5));
            progressBar = controls.Form.progressBar;
            try
            {
                // The bar value is Size as a percentage of Offset, e.g. Size 50 and Offset 200
                // give 25. A result outside the bar's range makes the assignment throw, and the
                // title then falls back to the owner alone.
                progressBar.Value = (int)(100.0 * item.Size / item.Offset);
                format = item.GetProgressText() + StringDecoder.LookupString(242928796, 2, typeof(ResourceTypeD.DynamicTypeHolder), 14L) + item.Owner;
                controls.Form.SetTitle(format);
            }
            catch (Exception)
            {
                controls.Form.SetTitle(item.Owner);
            }
            // A stopped item always shows a full bar, whatever the ratio above gave.
            if (item.State == DownloadItem.DownloadState.Stopped)
            {
                progressBar.Value = progressBar.Maximum;
            }
            // The details view is refreshed only while the work queue's list is visible.
            if (item.WorkQueue != null && item.WorkQueue.IsListVisible())
            {
                controls.Form.detailsView.Refresh();
            }
        }

        public void RefreshView()
        {
            // UpdateInfo runs here a second time, on the poll tick where the counter equals 1.
            if (ItemPoller.tickCounter == 1)
                UpdateInfo();
            // The remaining time follows the same Paused-and-connected rule as the speed text.
            controls.Form.nameTextBox.Text = item.Connection != null && item.State == DownloadItem.DownloadState.Paused ? item.Connection.RemainingTimeText : ChangeTracker.DecodeString(2104074324, 0, null, 'F');
            this.UpdateControls();
            if (item.WorkQueue != null && item.WorkQueue.IsListVisible())
            {
                UpdateItems();
            }
        }

        /// <summary>
        /// Record.Initialize runs once, before the first use of this type.
        /// </summary>
        static DownloadForm()
        {
            Record.Initialize();
        }

        internal static string DownloadText<TClient, TAddress>(TClient client, TAddress address, int key, short salt)
            where TClient : WebClient
            where TAddress : class
        {
            // The address is cast to string, so a non-string argument throws InvalidCastException
            // before any request.
            return client.DownloadString((string)(object)address);
        }

        internal static void SetColumnWidth<TColumn>(TColumn column, int width, int key, char salt)
            where TColumn : ColumnHeader
        {
            column.Width = width;
        }

        internal static byte[] UploadBytes<TClient, TMethod, TAddress, TData>(TClient client, TAddress address, TMethod method, TData data, char key, short salt)
            where TClient : WebClient
            where TMethod : class
            where TAddress : class
            where TData : NameValueCollection
        {
            // Address and method are cast to string; the response body is returned as raw bytes.
            return client.UploadValues((string)(object)address, (string)(object)method, data);
        }

        internal static void SetMaximum<TUpDown>(TUpDown upDown, decimal maximum, short key, int salt)
            where TUpDown : NumericUpDown
        {
            upDown.Maximum = maximum;
        }

        internal static short ParseShort<TText>(TText text, int key, short salt) where TText : class
        {
            // Text outside the short range throws; for example "40000" raises OverflowException,
            // and non-numeric text raises FormatException.
            return short.Parse((string)(object)text);
        }

        internal static Graphics GetGraphics<TControl>(TControl control, char key, int salt)
            where TControl : Control
        {
            // The caller owns the returned Graphics and must dispose it.
            return control.CreateGraphics();
        }

        /// <summary>
        /// Groups references to one dialog's buttons, fields and item; all fields stay null until
        /// assigned, since the constructor sets none.
        /// </summary>
        internal sealed class FormControls
        {
            internal Button PrimaryButton;
            internal Button SecondaryButton;
            internal CheckBox OptionCheckBox;
            internal MainForm SummaryPanel;
            internal Button CancelButton;
            internal TextBox PathTextBox;
            internal TextBox UrlTextBox;
            internal GroupBox OptionsGroup;
            internal Button OpenButton;
            internal DownloadItem Job;

            internal FormControls()
            {
            }
        }
    }
}
