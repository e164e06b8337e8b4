/*
 * Routes menu clicks from the owning form to help, details or overview actions, and keeps one
 * picker window that page requests reuse once it exists. ShowPage creates that window on first
 * use, refreshes and selects a page, then picks how to display it from the owner's visibility and
 * window state. The static helpers each wrap one framework member behind a generic call.
 */
using System;
using Microsoft.Win32;
using System.Collections;
using System.Net;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.Management;
using System.Collections.Generic;
using System.Text;
using System.Web;
using DamLinkHandler;

namespace App.Settings
{
	public class WindowController
	{
		private MainForm2 owner;

		/// <summary>
		/// Created by the first ShowPage call and reused afterwards, so repeated menu clicks do not
		/// open new windows.
		/// </summary>
		internal TreePickerForm mainWindow;

		static WindowController()
		{
			OptionsPanel.EnsureResolverHooked();
		}

		public WindowController(MainForm2 owner)
		{
			this.owner = owner;
		}

		public void HandleOwnerEvent(object sender, EventArgs e)
		{
			// Senders are compared by reference with the owner's three menu items; any other
			// sender does nothing.
			if (sender == this.owner.helpMenuItem)
			{
				WindowController.OpenHelp();
				return;
			}
			if (sender == this.owner.detailsMenuItem)
			{
				this.ShowDetails();
				return;
			}
			if (sender == this.owner.overviewMenuItem)
			{
				this.ShowOverview();
			}
		}

		public static void OpenHelp()
		{
			// Any failure to start the process is swallowed, so it never reaches the user.
			try
			{
				Process.Start(BrowserScanner.ConcatStrings<string, string>(RegistryHelper.GetStartupPath(727, 670), ExceptionMessages.GetString(12L, 315537834, 0), 421, 467));
			}
			catch
			{
			}
		}

		public void ShowDetails()
		{
			this.ShowPage(TreePickerForm.PageKind.Details);
		}

		public void ShowOverview()
		{
			this.ShowPage(TreePickerForm.PageKind.Summary);
		}

		public void ShowPage(TreePickerForm.PageKind page)
		{
			// True only when the window is created in this call, so the owned display path runs
			// just on first creation.
			bool flag = false;
			if (this.mainWindow == null)
			{
				this.mainWindow = new TreePickerForm(this.owner.GetSettingsObject(), this.owner);
				flag = true;
			}
			this.mainWindow.RefreshPages();
			this.mainWindow.SelectPage(page);
			// First creation with a visible, non-minimized owner shows the window owned by that
			// owner, then passes the owner to the two helper calls below.
			if (flag && ControlHelperException.IsControlVisible<Control>(this.owner, 952, 'ϱ') && CategoryDialog.GetWindowState<Form>(this.owner, 699, '˶') != FormWindowState.Minimized)
			{
				FormActions.ShowOwned<IWin32Window, Form>(this.mainWindow, this.owner, 'Ƥ', 436);
				Shared.CloseForm<Form>(this.owner, 'Ƿ', 417);
				AppSettings.BringControlToFront<Control>(this.owner, '<', '@');
				return;
			}
			// Reached on later calls, or when the owner is hidden or minimized.
			this.mainWindow.StartPosition = FormStartPosition.CenterScreen;
			this.mainWindow.Show();
			this.mainWindow.Activate();
			this.mainWindow.BringToFront();
		}

		internal static void RemoveFromList<T0, T1>(T1 list, T0 item, char seed, short key) where T1 : ArrayList
		{
			list.Remove(item);
		}

		internal static Type ResolveElementType<T0>(T0 type, short seed, int key) where T0 : Type
		{
			return type.GetElementType();
		}

		internal static string GetAbsoluteUri<T0>(T0 uri, char seed, short key) where T0 : Uri
		{
			return uri.AbsoluteUri;
		}

		internal static Uri GetRequestUri<T0>(T0 request, char seed, short key) where T0 : WebRequest
		{
			return request.RequestUri;
		}

		internal static string GetProductVersion<T0>(T0 control, char seed, char key) where T0 : Control
		{
			return control.ProductVersion;
		}

		internal static void SetStartPosition<T0>(T0 form, FormStartPosition position, char seed, short key) where T0 : Form
		{
			form.StartPosition = position;
		}

		internal static DialogResult ShowMessage<T0, T1>(T0 owner, T1 text, char seed, short key) where T0 : IWin32Window where T1 : class
		{
			return MessageBox.Show(owner, text as string);
		}
	}
}
