/*
 * Routes clicks from a progress dialog's buttons to actions on one download item. The constructor
 * stores the main form and the dialog in a shared ViewParams object and reads the item from the
 * dialog once, so every later action works on that same item. OnStatusChanged compares the sender
 * by reference against five dialog buttons and calls the matching method. A sender that matches
 * none of them is ignored.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App.Settings
{
	public class ConnectionForm : BaseForm
	{
		/// <summary>
		/// LayoutKind.Auto lets the runtime order these fields freely, so this struct's layout
		/// cannot be relied on when passing it to native code.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		internal struct DialState
		{
			internal bool IsConnected;
			internal string ErrorText;
			internal EventHandler Completed;
			internal ႥႥႨ Options;
		}

		private DownloadItem item;

		private TreePickerForm.ViewParams parameters = new TreePickerForm.ViewParams();

		public ConnectionForm(MainForm mainForm, ProgressDialog dialog)
		{
			parameters.Config = mainForm;
			parameters.Provider = dialog;
			item = parameters.Provider.GetContext();
		}

		public void OnStatusChanged(object sender, EventArgs e)
		{
			if (sender == parameters.Provider.actionButton)
			{
				HangUp();
			}
			else if (sender == parameters.Provider.pauseButton)
			{
				ShowStatus();
			}
			else if (sender == parameters.Provider.resumeButton)
			{
				ShowPrompt();
			}
			else if (sender == parameters.Provider.finishButton)
			{
				Connect();
			}
			else if (sender == parameters.Provider.closeButton)
			{
				ReleaseResources();
			}
		}

		public void HangUp()
		{
			parameters.Provider.ToggleList();
		}

		public void ShowStatus()
		{
			DownloadMenuForm.ConfirmAndStart(parameters.Config, item.Group, item.LocalPath);
		}

		public void ShowPrompt()
		{
			DownloadMenuForm.OpenFolder(AppSettings.GetOwnerForm<Form>(parameters.Provider, 908, 'Ϲ'), item.Group);
		}

		/// <summary>
		/// One branch runs per status, and all three then pass the item to the main form, even
		/// after the finished branch has disposed the dialog.
		/// </summary>
		public void Connect()
		{
			if (item.State == DownloadItem.DownloadState.Paused)
			{
				DownloadMenuForm.RemoveItem(item, parameters.Config);
				parameters.Provider.progressTracker.Execute();
			}
			else if (item.State == DownloadItem.DownloadState.Stopped)
			{
				ReleaseResources();
			}
			else
			{
				DownloadMenuForm.CanCancelItem(item, parameters.Config);
			}
			parameters.Config.RefreshDownload(item);
		}

		public void ReleaseResources()
		{
			// The context is read from the dialog again here rather than taken from the stored
			// item. After the dialog is closed and disposed, the stored Provider should not be
			// used for anything that needs a live dialog.
			parameters.Provider.GetContext().WorkQueue = null;
			Shared.CloseForm<Form>(parameters.Provider, 'ǹ', 430);
			parameters.Provider.Dispose();
			GC.Collect();
		}

		internal static void BeginListUpdate<T0>(T0 listView, char key1, char key2) where T0 : ListView
		{
			listView.BeginUpdate();
		}

		internal static object GetRowValue<T0, T1>(T1 row, T0 column, char key1, short key2) where T0 : DataColumn where T1 : DataRow
		{
			return row[column];
		}

		internal static TreeNodeCollection GetTreeNodes<T0>(T0 treeView, short key1, int key2) where T0 : TreeView
		{
			return treeView.Nodes;
		}

		internal static nint GetControlHandle<T0>(T0 control, char key1, short key2) where T0 : Control
		{
			return control.Handle;
		}
	}
}
