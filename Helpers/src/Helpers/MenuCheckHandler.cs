/*
 * Routes menu clicks from a MainForm to the form's windows and actions, and sets the check mark on
 * its ResumeMenu from the form's DownloadsWindow.
 */
namespace Helpers
{
	using System;
	using System.Windows.Forms;

	public class MenuCheckHandler : IChangeListener
	{
		private MainForm mainForm;

		public MenuCheckHandler(MainForm form)
		{
			mainForm = form;
		}

		public void Notify(object sender, EventArgs e)
		{
			if (!(sender is MenuItem))
			{
				return;
			}

			// Senders are compared by reference with the form's menu items in this order. The
			// first match runs its action and returns, and an unmatched MenuItem does nothing.
			if (sender == mainForm.QueueMenuItem)
			{
				mainForm.Queue.Show();
				return;
			}

			if (sender == mainForm.ConnectionsMenuItem)
			{
				HelpActions.OpenExternal();
				return;
			}

			if (sender == mainForm.LogMenuItem)
			{
				mainForm.Log.Show();
				return;
			}

			if (sender == mainForm.ResumeMenu)
			{
				mainForm.Downloads.Resume(true);
				return;
			}

			if (sender == mainForm.RestoreMenuItem)
			{
				mainForm.RestoreWindow();
				return;
			}

			if (sender == mainForm.PriorityMenuItem)
			{
				mainForm.Queue.ShowPriorities();
				return;
			}

			if (sender == mainForm.OpenFolderMenuItem)
			{
				mainForm.statusView.OpenFolder();
				return;
			}

			if (sender == mainForm.CopyUrlMenuItem2)
			{
				mainForm.statusView.CopyUrl();
				return;
			}

			if (sender == mainForm.PropertiesMenuItem)
			{
				mainForm.statusView.ShowProperties();
				return;
			}

			if (sender == mainForm.AboutMenuItem)
			{
				MainMenuHandler.ShowAbout();
			}
		}

		internal static void UpdateCheckedState(MainForm form)
		{
			MenuItem resumeMenu = form.ResumeMenu;
			int num;
			// The null test comes first so GetVisible is never called with a null window. A
			// missing window leaves the menu unchecked.
			if (form.DownloadsWindow == null || !ChangeEventArgs.GetVisible<Control>(form.DownloadsWindow, 919, 963))
			{
				num = 0;
			}
			else
			{
				num = 1;
			}
			resumeMenu.Checked = num != 0;
		}
	}
}
