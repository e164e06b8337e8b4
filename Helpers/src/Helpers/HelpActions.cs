using System;
using System.Media;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Web;
using System.Windows.Forms;

namespace Helpers
{
	public class  HelpActions
	{
	
		#region delegates & variables
		
		
		MainForm dam;
		internal TreePickerForm helpForm;
		
		#endregion
		
		/// <summary>Opens the options dialog on its first page (tray menu).</summary>
		public void Show()
		{
			ShowIndex();
		}

		/// <summary>Opens the options dialog on its first page (toolbar).</summary>
		public void ShowLog()
		{
			ShowIndex();
		}

		#region constructor
		
		public HelpActions( MainForm manager )
		{
			dam = manager;
		}
		
		#endregion
		
		#region public events
		
		public void OnHelpClicked( object sender, EventArgs e )
		{
			if( sender == dam.WebsiteMenuItem )
			{
				OpenExternal();
			}
			else if( sender == dam.ContentsMenuItem )
			{
				ShowContents();
			}
			else if( sender == dam.IndexMenuItem )
			{
				ShowIndex();
			}
		}
		
		public static void OpenExternal()
		{
			// Any failure to launch the browser is swallowed so a help click never throws.
			try
			{
				Process.Start("http://downloads.example/?utm_source=dam&utm_medium=menu&utm_campaign=dam_registered");
			}
			catch
			{}
		}
		
		public void ShowContents()
		{
			ShowHelpPage(TreePickerForm.PageKind.Storage);
		}
		
		public void ShowIndex()
		{
			ShowHelpPage(TreePickerForm.PageKind.General);
		}
		
		/// <summary>
		/// Reuses one dialog across calls; only the first call shows it modal, later calls show it
		/// modeless and bring it forward.
		/// </summary>
		public void ShowHelpPage( TreePickerForm.PageKind page )
		{
			bool new_diag = false;
			
			// check
			if( helpForm == null )
			{
				new_diag = true;
				helpForm = new TreePickerForm( dam.GetNotifyStore(), dam );
			}
			
			// show
			helpForm.ResetPageItems();
			helpForm.SelectPage( page );
			// Modal only when the dialog was just created and the main window is visible and not
			// minimised, so ShowDialog has a usable owner.
			if( new_diag && dam.Visible && dam.WindowState != FormWindowState.Minimized )
			{
				helpForm.ShowDialog( dam );
				// Mono keeps the owner after ShowDialog (.NET restores it); OK/Cancel hide a modeless dialog only without one.
				helpForm.Owner = null;
				// ShowDialog blocks until closed; afterwards focus goes back to the main window.
				dam.Activate();
				dam.Show();
				return;
			}
			
			// focus
			helpForm.StartPosition = FormStartPosition.CenterScreen;
			helpForm.Show();
			helpForm.Activate();
			helpForm.BringToFront();
		}
		
		#endregion
	}
}
