using System;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Web;

namespace App.Settings
{
	/// <summary>
	/// Routes the owner's menu clicks to their actions. The sender is compared by reference, each
	/// branch returns, and a sender matching no item does nothing.
	/// </summary>
	public class FormCommandHandler : BaseForm
	{
		protected MainForm2 owner;

		internal static char[] CharBuffer;

		public FormCommandHandler(MainForm2 han)
		{
			owner = han;
		}

		public void HandleButtonClick(object sender, EventArgs e)
		{
			if (sender == owner.reportFailureMenuItem)
			{
				ReportFailure();
				return;
			}
			if (sender == owner.showFailureMenuItem)
			{
				ShowFailure();
				return;
			}
			if (sender == owner.openViewerMenuItem)
			{
				OpenViewer();
				return;
			}
			if (sender == owner.loginMenuItem)
			{
				ShowLoginDialog();
				return;
			}
			if (sender == owner.ownerErrorMenuItem)
			{
				ShowOwnerError();
				return;
			}
			if (sender == owner.warningMenuItem)
			{
				ShowWarning();
				return;
			}
			if (sender == owner.mainDialogMenuItem)
			{
				ShowMainDialog();
			}
		}

		public static void ShowWarning()
		{
			string path = TimedWebClient.DecodeString(21, 183006397, 2);
			// Any failure to start the process is swallowed, so the menu click never raises.
			try
			{
				SettingsForm.StartProcess<string>(path, 'ˁ', 754);
			}
			catch (Exception)
			{
			}
		}

		public static void ShowDialogForm(Form menu)
		{
			DialogForm manager = new DialogForm();
			// With an owner the dialog is modal. Without one, the modal path is skipped and the
			// form is brought to front last.
			if (menu != null)
			{
				manager.ShowDialog(menu);
				return;
			}
			ButtonToolBar.ConfigureFormWindow<Form>(manager, true, '\u032B', 813);
			ControlUtils.ShowControl<Control>(manager, 290, '\u0176');
			Shared.CloseForm<Form>(manager, '\u00CE', 152);
			manager.BringToFront();
		}

		public void ShowMainDialog()
		{
			ShowDialogForm(owner);
		}

		public void ReportFailure()
		{
			string path = BrowserScanner.ConcatStrings<string, string>(MainForm2.GetInstallDirectory(), RegistryBackup.LookupString(2036987302, '\u0010', 6, typeof(OptionsPanel)), 379, 269);
			try
			{
				SettingsForm.StartProcess<string>(path, 'ů', 348);
			}
			catch (Exception)
			{
			}
		}

		public void ShowFailure()
		{
			string path = ConfigPanel.DecodeString(366543198, 3L, 2);
			try
			{
				SettingsForm.StartProcess<string>(path, 'Ɇ', 629);
			}
			catch (Exception)
			{
			}
		}

		public void OpenEditor(bool Admin)
		{
			// The report carries the description of the owner's last error. Admin is passed
			// through unchanged.
			EditorForm remote = new EditorForm(EditorForm.EditorMode.Report, UrlFetchForm.DecodeString(0, 1848153367, 0), WindowController.GetProductVersion<Control>(owner, 'p', '\u0001'), MainForm2.GetErrorDescription(owner.lastError), null, Admin);
			remote.Open();
		}

		public void OpenViewer()
		{
			OpenEditor(false);
		}

		public void ShowLoginDialog()
		{
			// The ref parameters need assignable locals, so all three start as null.
			string text = null;
			string text2 = null;
			string text3 = null;
			SplashForm2 fileLocationDialog = new SplashForm2(UrlFetchForm.DecodeString(8, 1848153375, 10), CaptionText.DecodeString(938, 991), true, false, ref text, ref text2, ref text3);
			fileLocationDialog.ShowDialog(owner);
		}

		internal static string BuildTitle(MainForm2 A_0)
		{
			// The owner's last error description sits between the two looked-up parts.
			return ControlUtilities.CombineStrings<string, string, string>(RegistryBackup.LookupString(2036987308, '\u00DB', 3, typeof(DownloadMenuForm)), MainForm2.GetErrorDescription(A_0.lastError),
				StringTable.DecodeString(typeof(CaptionText), 4, 606650808, 10), '\u03C5', 906);
		}

		internal static void ShowTitleError(MainForm2 A_0)
		{
			try
			{
				// The built title is appended to a second string before launch. Exceptions of any
				// kind are swallowed.
				SettingsForm.StartProcess<string>(BrowserScanner.ConcatStrings<string, string>(SettingsControl.DecryptString(7, 645182583, 'J'), BuildTitle(A_0), 47, 89), 'ʴ', 647);
			}
			catch
			{
			}
		}

		public void ShowOwnerError()
		{
			ShowTitleError(owner);
		}
	}
}
