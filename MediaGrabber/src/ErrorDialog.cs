/*
 * Shows an error dialog, built on ConfirmDialog through Configure, for unhandled and thread
 * exceptions. OnUnhandledException takes the message and details from the exception object and
 * shows a fatal dialog, while OnThreadException shows a non-fatal one. IgnoreClicked copies the
 * option checkbox into the static SendReport flag, and once that flag is true, later thread
 * exceptions show no dialog.
 */
#pragma warning disable 1591

namespace MediaGrabber
{
	public class ErrorDialog : ConfirmDialog
	{
		#region  Fields 

		/// <summary>
		/// Static, so it is shared by every dialog instance and persists after the dialog closes.
		/// </summary>
		public static bool SendReport;

		#endregion

		#region  Constructors and Destructors 

		static ErrorDialog()
		{
			OptionsPanel.RegisterResourceResolver();
		}

		public ErrorDialog(string title, string message, string details, bool fatal)
		{
			// The fatal flag chooses between texts, and for a fatal error two arguments are null.
			Configure(
                title, 
                NumericInput.ToBitmap<System.Drawing.Icon>(UrlCodec.GetErrorIcon('ǥ', 409), '˘', 694), 
                fatal ? OptionsPanel2.DecodeString(22, 2, 129426476, 8L) : OptionsPanel2.DecodeString(23, 0, 129426610, 13L), 
                message, 
                fatal ? null : OptionsPanel2.DecodeString(17, 3, 129426789, 7L), 
                details, 
                OptionsPanel2.DecodeString(17, 6, 129426870, 15L), 
                fatal ? null : OptionsPanel2.DecodeString(4, 2, 129426823, 13L), 
                OptionsPanel2.DecodeString(13, 5, 129426857, 10L), 
                this.UndoEdit, 
                this.IgnoreClicked, 
                OnOkClicked);
		}

		#endregion

		#region Methods

	    public void UndoEdit(object sender, System.EventArgs e)
	    {
	        // Selecting all the text first lets Copy put the whole details text on the clipboard.
	        this.DetailsBox.SelectAll();
	        this.DetailsBox.Copy();
	        this.DetailsBox.Undo();
	    }

	    public void IgnoreClicked(object sender, System.EventArgs e)
	    {
	        SendReport = this.OptionCheckBox.Checked;
	        this.DialogResult = System.Windows.Forms.DialogResult.Ignore;
	        this.Close();
	    }

	    public static void OnOkClicked(object sender, System.EventArgs e)
	    {
	        AppLauncher.ExitApplication(472, 482);
	    }
	
		public static void OnUnhandledException(object sender, System.UnhandledExceptionEventArgs e)
		{
			string message = null;
			string details = null;
			var exception = e.ExceptionObject as System.Exception;

			if (exception != null)
			{
				message = exception.Message;
				details = exception.ToString();
			}
			else
			{
				// A thrown non-Exception object has no Message, so its type name serves as the
				// message and the details are formatted from it.
				message = e.ExceptionObject.GetType().ToString();
				details = string.Format(OptionsPanel2.DecodeString(10, 4, 129426851, 10L), message, e.ExceptionObject.ToString(), System.Environment.NewLine);
			}

			new ErrorDialog(OptionsPanel2.DecodeString(9, 2, 129426895, 11L) + System.Windows.Forms.Application.ProductName, message, details, true).ShowDialog();
		}

		public static void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			// After SendReport is set, thread exceptions are passed over without a dialog.
			if (!SendReport)
			{
				new ErrorDialog(UiHelpers.GetApplicationInfo(359, 302), e.Exception.Message, e.Exception.ToString(), false).ShowDialog();
			}
		}

		#endregion
	}
}
