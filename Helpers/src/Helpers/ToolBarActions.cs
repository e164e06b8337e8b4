/*
 * Routes toolbar clicks to actions on the main form by comparing the clicked button against eight
 * configured buttons in turn. Each match calls one handler, and a button matching none does
 * nothing.
 */
using System.Media;
using System.Drawing.Drawing2D;
using System.Web;
using System.Windows.Forms;

namespace Helpers
{
	public class  ToolBarActions
	{
		#region delegates & variables
		
		MainForm dam;
		
		#endregion
		
		#region constructor
		
		public ToolBarActions( MainForm manager )
		{
			dam = manager;
		}
		
		#endregion
		
		#region event methods
		
		public void OnToolBarButtonClick( object sender, ToolBarButtonClickEventArgs e )
		{
			// Replaces sender with the clicked button, so the reference comparisons below test the
			// button rather than the toolbar raising the event.
			sender = e.Button;
			if( sender == dam.AppConfig.FirstButton )
			{
				dam.overview.Open();
			}
			else if( sender == dam.AppConfig.SecondButton )
			{
				// Static call, so no HelpActions instance is needed here.
				HelpActions.OpenExternal();
			}
			else if( sender == dam.AppConfig.ThirdButton )
			{
				dam.downloadManager.AddDownload();
			}
			else if( sender == dam.AppConfig.FourthButton )
			{
				dam.downloadManager.StartDownload();
			}
			else if( sender == dam.AppConfig.FifthButton )
			{
				dam.queueManager.ShowQueue();
			}
			else if( sender == dam.AppConfig.SixthButton )
			{
				dam.downloadManager.StopDownload();
			}
			else if( sender == dam.AppConfig.SeventhButton )
			{
				dam.Log.ShowLog();
			}
			else if( sender == dam.AppConfig.EighthButton )
			{
				dam.statusView.ShowStatus();
			}
		}
		
		public void Reset()
		{
		}
		
		#endregion
	}
}
