/*
 * Routes menu clicks from the main form to actions: queue commands on its queue manager, pages
 * opened in the default browser, a newly created form, an update dialog and a modal dialog. The
 * handler keeps the form given to its constructor and reads its menu items, queue manager, version
 * and current state.
 */
using System;
using System.Windows.Forms;

namespace Helpers
{
	public class MainMenuHandler : IChangeListener
	{
		/// <summary>
		/// Set only by the constructor and read by every instance method.
		/// </summary>
		protected MainForm mainForm;

		// Tray queue items (App MenuItemHandler: start, stop and clear the queue).
		public void OpenFolder()
		{
			mainForm.queueManager.RefreshList();
		}

		public void CopyUrl()
		{
			mainForm.queueManager.ProcessSelected();
		}

		public void ShowProperties()
		{
			mainForm.queueManager.ClearFinishedDownloads(false);
		}

		#region events

		public MainMenuHandler(MainForm base_interface)
		{
			mainForm = base_interface;
		}

		/// <summary>
		/// Compares the sender by reference in a fixed order, so the first match wins, and a sender
		/// matching no item, null included, does nothing. The pairing is exactly as written: for
		/// example, the clear-history item shows the status page and the second exit item opens the
		/// exceptions dialog.
		/// </summary>
		public void Notify(object sender, EventArgs e)
		{
			if (sender == mainForm.ClearHistoryMenuItem)
			{
				ShowStatus();
			}
			else if (sender == mainForm.DetailsMenuItem)
			{
				ShowDetails();
			}
			else if (sender == mainForm.OpenWindowMenuItem)
			{
				OpenDefaultWindow();
			}
			else if (sender == mainForm.ExitMenuItem2)
			{
				ShowOptions();
			}
			else if (sender == mainForm.LanguageMenuItem)
			{
				ShowVersion();
			}
			else if (sender == mainForm.ContextMenuItem)
			{
				ShowAbout();
			}
			else if (sender == mainForm.ReloadMenuItem)
			{
				ShowMainForm();
			}
		}

		#endregion

		#region menu handling functions

		// Open the browser selection page
		public static void ShowAbout()
		{
			// A failure to launch the browser is swallowed, so the click then does nothing
			// visible.
			try
			{
				System.Diagnostics.Process.Start("http://www.teltanex.com/damlinkhandler/choosebrowser/");
			}
			catch (Exception) { }
		}

		// Display the form modally over the given owner, or on its own when there is none
		public static void ShowFormDialog(Form form_in)
		{
			// The argument only picks owner and modality; a new form of this fixed type is the one
			// shown.
			Form display_form = new MainForm5();

			// Determine relative location
			if (form_in == null)
			{
				display_form.ShowInTaskbar = true;
				display_form.Show();
				display_form.Activate();
				display_form.BringToFront();
			}
			else
			{
				display_form.ShowDialog(form_in);
			}
		}

		public void ShowMainForm()
		{
			ShowFormDialog(mainForm);
		}

		public void ShowStatus()
		{
			try
			{
				// The address is launched as is, so the default browser opens it.
				System.Diagnostics.Process.Start("http://www.teltanex.com/damlinkhandler/?version=");
			}
			catch (Exception) { }
		}

		// Help with integration
		public void ShowDetails()
		{
			try
			{
				System.Diagnostics.Process.Start("http://www.teltanex.com/damlinkhandler/help/");
			}
			catch (Exception) { }
		}

		#endregion


        public void OpenWindow(bool pIsDownloads)
        {
            // Passes the window kind, an empty string, the form's product version, the text for
            // its current state, null and the downloads flag; OpenDefaultWindow passes false.
            UpdateChecker window = new UpdateChecker(UpdateChecker.DialogKind.AddToExceptionList, "", mainForm.ProductVersion, MainForm.GetErrorText(mainForm.currentState), null, pIsDownloads);
			window.Run();
        }

        public void OpenDefaultWindow()
        {
			OpenWindow(false);
        }

		// Show exceptions
		public void ShowOptions()
		{
			string exception_regex = null;
			string download_url_regex = null;
			string resources = null;
			new SplashForm2("http://www.teltanex.com/dlh/exceptions/", "Exceptions - DAM Link Handler", true, false, ref exception_regex, ref download_url_regex, ref resources).ShowDialog(mainForm);
		}

		internal static string BuildTitle(MainForm form_in)
		{
			// For example, state text "Idle" gives "Check for updates to Idle ?".
			return "Check for updates to " + MainForm.GetErrorText(form_in.currentState) + " ?";
		}

		internal static void ShowVersionMessage(MainForm form_in)
		{
			try
			{
				// The whole title, spaces and question mark included, is appended verbatim after
				// the query key.
				System.Diagnostics.Process.Start("http://www.teltanex.com/damlinkhandler/?version=" + BuildTitle(form_in));
			}
			catch
			{
			}
		}

		public void ShowVersion()
		{
			ShowVersionMessage(mainForm);
		}
	}
}
