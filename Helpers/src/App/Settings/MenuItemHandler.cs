/*
 * Routes menu clicks to actions on a MainForm2 and offers static helpers that make one framework
 * call only when their two key arguments XOR to an expected constant. OnMenuItemClick matches the
 * sender by reference against the form's menu item fields. The static constructor calls
 * OptionsPanel.EnsureResolverHooked before any member of this class is used.
 */
using System;
using System.Net;
using System.Web;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
	public class MenuItemHandler : BaseForm
	{
		private MainForm2 mw;
		
		public MenuItemHandler(MainForm2 mainWindow)
		{
			this.mw = mainWindow;
		}
		
		/// <summary>
		/// Senders that are not MenuItem are ignored, and a MenuItem matching none of the fields
		/// does nothing.
		/// </summary>
		public void OnMenuItemClick(object sender, EventArgs e)
		{
			if (!(sender is MenuItem))
			{
				return;
			}
			if (sender == this.mw.showDownloadsMenuItem)
			{
				this.mw.downloadsView.Open();
			}
			else if (sender == this.mw.helpMenuItem)
			{
				WindowController.OpenHelp();
			}
			else if (sender == this.mw.settingsMenuItem)
			{
				this.mw.settingsView.Open();
			}
			else if (sender == this.mw.dropTargetMenuItem)
			{
				this.mw.dropTargetView.Toggle(true);
			}
			else if (sender == this.mw.restoreMenuItem)
			{
				this.mw.ActivateMainWindow();
			}
			else if (sender == this.mw.showAllDownloadsMenuItem)
			{
				this.mw.downloadsView.OpenAll();
			}
			else if (sender == this.mw.startQueueMenuItem)
			{
				this.mw.queueController.Start();
			}
			else if (sender == this.mw.stopQueueMenuItem)
			{
				this.mw.queueController.Stop();
			}
			else if (sender == this.mw.clearQueueMenuItem)
			{
				this.mw.queueController.Clear();
			}
			else if (sender == this.mw.warningMenuItem)
			{
				FormCommandHandler.ShowWarning();
			}
		}

		internal static void SyncCheckedState(MainForm2 form)
		{
		    // With a null drop target the item is unchecked and the visibility check is never
		    // called.
		    form.dropTargetMenuItem.Checked = form.dropTarget != null && ControlHelperException.IsControlVisible<Control>(form.dropTarget, 498, 'ƻ');
		}

		static MenuItemHandler()
		{
		    OptionsPanel.EnsureResolverHooked();
		}

		internal static void StartTimer<T0>(T0 timer, int key, char check) where T0 : Timer
		{
		    // The timer starts only when check XOR key equals 87; otherwise the call does nothing.
		    if ((check ^ key) - 87 == 0)
		    {
		        timer.Start();
		    }
		}

		internal static WebExceptionStatus GetWebStatus<T0>(T0 exception, short key, short check) where T0 : WebException
		{
		    if ((check ^ key) - 3 == 0)
		    {
		        return exception.Status;
		    }
		    // On a key mismatch the result is Success, whatever the exception's real status.
		    return WebExceptionStatus.Success;
		}

		internal static string EncodeUrl<T0>(T0 value, int key, char check) where T0 : class
		{
		    if ((check ^ key) - 87 == 0)
		    {
		        // The cast requires value to be a string; any other class type throws
		        // InvalidCastException.
		        return HttpUtility.UrlEncode((string)(object)value);
		    }
		    return null;
		}

		internal static Icon LoadIcon(IntPtr handle, char key, short check)
		{
		    if ((key ^ check) - 45 == 0)
		    {
		        return Icon.FromHandle(handle);
		    }
		    return null;
		}

		internal static SecurityProtocolType GetSecurityProtocol(char key, short check)
		{
		    if ((key ^ check) - 62 == 0)
		    {
		        return ServicePointManager.SecurityProtocol;
		    }
		    // On a mismatch the result is the enum's zero value.
		    return default(SecurityProtocolType);
		}

		internal static string ReadCookieHeader<T0, T1>(T1 container, T0 uri, char key, short check) where T0 : Uri where T1 : CookieContainer
		{
		    if ((key ^ check) - 62 == 0)
		    {
		        // On a mismatch the result is null and the container is not read.
		        return container.GetCookieHeader(uri);
		    }
		    return null;
		}
	}
}
