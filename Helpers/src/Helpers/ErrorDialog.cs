/*
 * Shows error dialogs for unhandled and thread exceptions, with a restart path for fatal errors
 * and a continue path for recoverable ones. The constructor chooses heading, label and button text
 * by the fatal flag and passes three handlers to Configure. OnUnhandledException builds a message
 * and details and opens a fatal dialog through ShowErrorDialog. OnThreadException opens a
 * non-fatal dialog unless SendReports is already set. HandleDefault writes that static flag, so a
 * user's choice in one dialog decides whether later thread exceptions show any dialog.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace Helpers
{
    public class ErrorDialog : MessageDialog
    {
        /// <summary>
        /// Shared by every dialog; while true, OnThreadException returns at once and no further
        /// thread-exception dialogs appear.
        /// </summary>
        public static bool SendReports = false;

        /// <summary>
        /// Runs Record.Initialize once, before the first dialog is built or any static handler here
        /// runs.
        /// </summary>
        static ErrorDialog()
        {
            Record.Initialize();
        }

        public ErrorDialog(string title, string message, string details, bool fatal)
        {
            string heading;
            string detailLabel = null;
            string altButtonText;
            // Only the non-fatal branch sets detailLabel; a fatal dialog passes null for it.
            if (fatal)
            {
                heading = FileDownloader.AbortTransferException.ReadLookupString(1382833239, message, 1);
                altButtonText = SettingsStore.DecodeString(2119982880, null, 1, 3);
            }
            else
            {
                heading = ImageResources.DecryptString(8, 875230887, 'G');
                detailLabel = FileDownloader.AbortTransferException.ReadLookupString(1382833448, title, 3);
                altButtonText = SettingsStore.DecodeString(2119982870, null, 2, 3);
            }

            Configure(title,
                Md5Hasher.GetErrorIcon('Ǉ', 482).ToBitmap(),
                heading,
                message,
                detailLabel,
                details,
                MenuPresenter.ResolveString(7, typeof(DateLookup.Entries), 571027664, message),
                altButtonText,
                ImageResources.DecryptString(2, 875231193, '¯'),
                new EventHandler(this.UndoEdit),
                fatal ? new EventHandler(this.RestartApplication) : new EventHandler(this.HandleDefault),
                new EventHandler(ErrorDialog.CloseDialog));
        }
        public void UndoEdit(object sender, EventArgs e)
        {
            // Selecting all text before Copy puts the whole details text on the clipboard, not
            // just the current selection.
            DetailsText.SelectAll();
            DetailsText.Copy();
            DetailsText.Undo();
        }
        public void RestartApplication(object sender, EventArgs e)
        {
            this.Close();
            PathHelper.StartApplication(387, 481);
            // Starts a new process of the same executable after this dialog has closed.
            System.Diagnostics.Process.Start(Application.ExecutablePath);
        }
        public void HandleDefault(object sender, EventArgs e)
        {
            ErrorDialog.SendReports = DetailsOption.Checked;
            this.DialogResult = DialogResult.Ignore;
            this.Close();
        }
        public static void CloseDialog(object sender, EventArgs e)
        {
            PathHelper.StartApplication(203, 169);
        }
        public static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string message = null;
            string details = null;
            Exception exception = e.ExceptionObject as Exception;
            if (exception != null)
            {
                message = exception.Message;
                details = exception.ToString();
            }
            else
            {
                // The thrown object is not an Exception, so its runtime type name serves as the
                // message.
                message = e.ExceptionObject.GetType().ToString();
                details = string.Format(StringDecoder.LookupString(242928890, 5, typeof(JsonWriter), 6L),
                    message, e.ExceptionObject.ToString(), Environment.NewLine);
            }
            ErrorDialog.ShowErrorDialog(message, details);
        }
        public static void ShowErrorDialog(string message, string details)
        {
            ErrorDialog f = new ErrorDialog(
                FileDownloader.AbortTransferException.ReadLookupString(1382833422, null, 8) + PairEventArgs.GetProductName(369, 'Ŷ'),
                message, details, true);
            f.ShowDialog();
        }

        /// <summary>
        /// Handler for thread exceptions; the dialog is built with fatal set to false, so its
        /// second handler is HandleDefault.
        /// </summary>
        public static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if (SendReports)
                return;

            new ErrorDialog(PairEventArgs.GetProductName(546, 'ȥ'),
                e.Exception.Message,
                e.Exception.ToString(),
                false).ShowDialog();
        }
    }
}
