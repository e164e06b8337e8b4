namespace App.Settings
{
    using System;
    using System.Data;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class DownloadPresenter : MenuControllerBase
    {
        private ProgressDialog view;
        private DownloadItem item;
        public const string ConnectingText = "Connecting...";
        public const string ReceivingText = "Receiving data...";
        public const string MovingText = "Moving temporary file to final destination...";
        public const string CompleteText = "Download complete";
        public const string DoneText = "Done";

        /// <summary>
        /// Runs once, before the first instance is made or a static member is used.
        /// </summary>
        static DownloadPresenter()
        {
            OptionsPanel.EnsureResolverHooked();
        }

        /// <summary>
        /// The item is read once from the view's context and kept for the presenter's lifetime.
        /// </summary>
        public DownloadPresenter(ProgressDialog oMainForm)
        {
            this.view = oMainForm;
            this.item = this.view.GetContext();
        }

        /// <summary>
        /// Steps run in order, and all exceptions are swallowed. A throw in one step skips the ones
        /// after it.
        /// </summary>
        public void Execute()
        {
            try
            {
                this.FillDetails();
                this.RunDownload();
                this.Prepare();
            }
            catch (Exception)
            {
            }
        }

        public void ApplyState()
        {
            if (this.item.State == DownloadItem.DownloadState.Paused)
            {
                // The text depends on whether the reader can resume.
                if ((this.item.Connection != null) && this.item.Connection.IsAnyPartActive())
                {
                    this.view.modifiedTextBox.Text = StringTable.DecodeString(typeof(ExportDialog), 3, 606650860, 29);
                }
                else
                {
                    this.view.modifiedTextBox.Text = SettingsControl.DecryptString(4, 645182465, '>');
                }
                this.view.finishButton.Text = TimedWebClient.DecodeString(25, 183005968, 3);
                return;
            }
            if (this.item.State == DownloadItem.DownloadState.Completed)
            {
                this.view.modifiedTextBox.Text = StringTable.DecodeString(typeof(Settings2), 2, 606650873, 12);
                this.view.finishButton.Enabled = false;
                return;
            }
            if (this.item.State == DownloadItem.DownloadState.Stopped)
            {
                this.view.modifiedTextBox.Text = ToolBarController.DecodeString(7, 1264504746, typeof(StringLookup.Entry));
                this.view.finishButton.Enabled = false;
                ProgressDialog.UpdateControls(this.view.pauseButton, this.view.verifyCheckBox, this.item);
                // The list is hidden through actionButton when the details box is unchecked.
                if (!this.view.showDetailsCheckBox.Checked && this.view.IsListVisible())
                {
                    this.view.actionButton.PerformClick();
                }
                if (this.view.verifyCheckBox.Checked)
                {
                    this.view.pauseButton.PerformClick();
                }
                if (this.view.logCheckBox.Checked)
                {
                    this.view.resumeButton.PerformClick();
                }
                // The close action is taken last and returns, so window positioning below runs
                // only when the window stays open.
                if (this.view.showDetailsCheckBox.Checked)
                {
                    this.view.closeButton.PerformClick();
                    return;
                }
                IntPtr handle = this.view.Handle;
                LayoutPositioner.Apply(handle.ToInt32(), 0);
                return;
            }
            if (this.item.State == DownloadItem.DownloadState.Cancelled)
            {
                this.view.modifiedTextBox.Text = this.item.GetStatusText();
                this.view.finishButton.Text = UrlFetchForm.DecodeString(1, 1848155724, 13);
                this.view.finishButton.Enabled = true;
                // The window closes on failure only when a reader exists and the details box is
                // checked.
                if ((this.item.Connection != null) && this.view.showDetailsCheckBox.Checked)
                {
                    this.view.closeButton.PerformClick();
                }
                return;
            }
            this.view.modifiedTextBox.Text = this.item.GetStatusText();
            this.view.finishButton.Text = UrlFetchForm.DecodeString(6, 1848155723, 11);
        }

        internal void RefreshFileList()
        {
            if (this.item.Connection != null)
            {
                // Positive when the list shows more rows than there are workers, negative when it
                // shows fewer. With 5 rows and 3 workers it is 2, so the last two rows are
                // removed.
                int num = this.view.itemsListView.Items.Count - this.item.Connection.Connections.Count;
                this.view.itemsListView.BeginUpdate();
                if (num > 0)
                {
                    for (int i = 0; i < num; i++)
                    {
                        this.view.itemsListView.Items.RemoveAt(this.view.itemsListView.Items.Count - 1);
                    }
                }
                else if (num < 0)
                {
                    num *= -1;
                    for (int j = 0; j < num; j++)
                    {
                        // Placeholder rows with three sub-items, so that SubItems[0..2] exist for
                        // the loop below. The loop overwrites all three texts.
                        this.view.itemsListView.Items.Add(new ListViewItem(new string[] { "문서.txt", "문서.txt", "C:\\문서\\문서.txt" }));
                    }
                }
                // The empty catch lets EndUpdate still run when any row throws, so the list is
                // never left in update mode.
                try
                {
                    for (int k = 0; k < this.item.Connection.Connections.Count; k++)
                    {
                        object worker = this.item.Connection.Connections[k];
                        // Column one holds the worker's 1-based index.
                        this.view.itemsListView.Items[k].SubItems[0].Text = (k + 1).ToString();
                        this.view.itemsListView.Items[k].SubItems[1].Text = ((FileDownloader) worker).BytesDownloaded.ToString();
                        // Per-worker state is shown only while downloading: finished workers read
                        // "Complete", and the rest depend on whether a data stream exists. In any
                        // other status every row shows the item's status text.
                        this.view.itemsListView.Items[k].SubItems[2].Text = (this.item.State == DownloadItem.DownloadState.Paused) ? (((FileDownloader) worker).IsRunning ? "Complete" : (((FileDownloader) worker).HasOpenStream() ? StringTable.DecodeString(typeof(RequestExecutor.RequestState), 0, 606650863, 8) : SettingsControl.DecryptString(5, 645182464, '\u00A4'))) : this.item.GetStatusText();
                        // Once the second worker has received data, priority 2 drops to 1.
                        // FillDetails maps that to a different path text the next time it runs.
                        if ((k == 1) && (this.item.Priority == 2) && (((FileDownloader) worker).BytesDownloaded > 0L))
                        {
                            this.item.Priority = 1;
                        }
                    }
                }
                catch
                {
                }
                this.view.itemsListView.EndUpdate();
            }
        }

        private void FillDetails()
        {
            this.view.sourceTextBox.Text = this.item.Name;
            this.view.pathTextBox.Text = (this.item.Priority == 1) ? UrlFetchForm.DecodeString(6, 1848155740, 15) : ((this.item.Priority == 0) ? ConfigPanel.DecodeString(366543237, 7L, 2) : TimedWebClient.DecodeString(30, 183009182, 4));
            this.view.createdTextBox.Text = this.item.GetSizeText();
        }

        public void RunDownload()
        {
            string percentText;
            this.view.typeTextBox.Text = ((this.item.Connection != null) && (this.item.State == DownloadItem.DownloadState.Paused)) ? this.item.Connection.FormatSpeed() : UrlFetchForm.DecodeString(0, 1848154109, 15);
            // When the percent text is empty, a fixed suffix follows the byte text. Otherwise the
            // percent text is wrapped between two strings.
            this.view.sizeTextBox.Text = string.Concat(this.item.GetDownloadedText(), ((percentText = this.item.GetProgressText()) == "") ? UrlFetchForm.DecodeString(8, 1848154101, 7) : string.Concat(StringTable.DecodeString(typeof(FormActions), 6, 606650413, 8), percentText, ToolBarController.DecodeString(5, 1264504708, typeof(EventBinding.Entry))));
            try
            {
                // Percentage of bytes received, e.g. 512 of 2048 bytes gives 25. If the result
                // falls outside the bar's range, the setter throws, and the catch sets the title
                // without a percentage.
                this.view.progressBar.Value = (int) ((100.0 * this.item.Size) / this.item.Offset);
                this.view.SetTitle(string.Concat(this.item.GetProgressText(), SettingsControl.DecryptString(5, 645184966, '\u008D'), this.item.Owner));
            }
            catch (Exception)
            {
                this.view.SetTitle(this.item.Owner);
            }
            // A finished download's bar is forced full, overriding the value computed above.
            if (this.item.State == DownloadItem.DownloadState.Stopped)
            {
                this.view.progressBar.Value = this.view.progressBar.Maximum;
            }
            if ((this.item.WorkQueue != null) && this.item.WorkQueue.IsListVisible())
            {
                this.view.detailsView.Refresh();
            }
        }

        public void Prepare()
        {
            // Prepare can run on its own, so in DetailsMode 1 it also refills the fields that
            // FillDetails sets.
            if (ItemPoller.tickCounter == 1)
            {
                this.FillDetails();
            }
            this.view.nameTextBox.Text = ((this.item.Connection != null) && (this.item.State == DownloadItem.DownloadState.Paused)) ? this.item.Connection.RemainingTimeText : UrlFetchForm.DecodeString(2, 1848154111, 10);
            this.ApplyState();
            if ((this.item.WorkQueue != null) && this.item.WorkQueue.IsListVisible())
            {
                this.RefreshFileList();
            }
        }

        internal static int GetWin32Error(short key1, short key2)
        {
            return Marshal.GetLastWin32Error();
        }

        internal static string FormatText<T0>(T0 format, object[] args, short key1, int key2) where T0 : class
        {
            return string.Format((string) (object) format, args);
        }

        internal static void CloseSocket<T0>(T0 socket, short key1, char key2) where T0 : Socket
        {
            socket.Close();
        }

        internal static char ParseChar<T0>(T0 text, char fallback, short key) where T0 : class
        {
            return char.Parse((string) (object) text);
        }

        internal static object GetFieldValue<T0, T1>(T1 field, T0 target, char key1, short key2) where T1 : FieldInfo
        {
            return field.GetValue(target);
        }

        internal static void ShowTooltip<T0, T1, T2>(T2 toolTip, T0 text, T1 window, int duration, int key1, short key2) where T0 : class where T1 : IWin32Window where T2 : ToolTip
        {
            toolTip.Show((string) (object) text, window, duration);
        }

        internal static IntPtr HandleMessage(ref Message message, int key1, char key2)
        {
            return message.LParam;
        }
    }
}
