/*
 * Drives periodic refresh of download windows from a Windows Forms timer, while FileSegment tracks
 * a byte range and how much of it has been downloaded. Once the timer runs, each OnTimerTick
 * redraws the visible work-queue window of every pending item. About once every 19 ticks, if the
 * current second is even, it also recalculates remaining times, updates the browser's entries when
 * the browser is visible, and refreshes the details views. Every tick then stores each
 * connection's received-byte count in a bucket indexed by the shared tickCounter and resets that
 * count.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;


namespace Helpers {
    public class FileSegment {
		public long Start;
		public long End;
		public long Downloaded;
		public FileDownloader Owner;
		public byte Mode=1;
		public short Slot;
		
        public
        FileSegment() {
        }
		public bool
        IsComplete() {
            // Complete once Downloaded covers End minus Start; for example, Start 0, End 100 and
            // Downloaded 100 gives 0, so the result is true.
            if( ( End-Start-Downloaded ) <=0) {
				return true;
            }else {
				return false;
            }
        }
    }
    #region ItemPoller
    public class ItemPoller : IRenderable {
		public const short TickInterval = 50;
		public const byte ModeNormal = 1;
		public const byte FrameCount = 19;
		public const byte HistorySize = 20;
		public const double SmallStep = 0.0009765625;
		public const double TinyStep = 9.5367431640625e-07;
		
		ItemBrowser	oDnldWndMgr;
		System.Windows.Forms.Timer oTimer;
		RegistryEntries.SessionState	dwndMgr_state;

		public
		ItemPoller( ItemBrowser obj_downloadwndmgr,ChangeTracker data) {
			oDnldWndMgr = obj_downloadwndmgr;
			this.dwndMgr_state.Tracker = data;
			Start();
		}
		
		#region ItemPoller.Start()
		private void 
		Start() {
			
			//Instantiate new timer
			oTimer=new System.Windows.Forms.Timer();
			//Set timer to tick after each 50 milliseconds(about 20 times in a second)
			oTimer.Interval=TickInterval;
			
			//Add Tick Event
			oTimer.Tick+=new EventHandler(OnTimerTick);
		}
		#endregion
		
		
		/// <summary>
		/// Static, so all ItemPoller instances share it; the modulo in OnTimerTick keeps it cycling
		/// through 0 to 18.
		/// </summary>
		public static volatile byte tickCounter=0;
		#region ItemPoller.OnTimerTick()
		protected 
		void OnTimerTick(object sender, EventArgs e) {
			DateTime dtNow=new DateTime();
			
			try{
				
				UpdateItems();
				
				// Because tickCounter never exceeds 18, this is true only when it equals 1, which
				// happens once per 19 ticks (about 950 ms at the 50 ms interval).
				if(tickCounter%HistorySize==1){
					dtNow=DateTime.Now;
					
					if(dtNow.Second%2==0){
						ResetItems();
						
						if(oDnldWndMgr.Visible){
							oDnldWndMgr.UpdateAllEntries();
						}
						
						DisposeItems();
					}
				}

				// Runs before the increment, so bucket indexes range from 0 to 18 and ByteBuckets
				// needs at least 19 slots.
				RecordSample();
				
				tickCounter=(byte)((tickCounter+1)%FrameCount);
			}catch (Exception Ex){
			}
		}
		#endregion
		
		#region ItemPoller.DisposeItems()
		protected 
		void DisposeItems() {
			foreach (object o in dwndMgr_state.Tracker.Pending) {
				
				// A Pending element that is not a DownloadItem throws here, and OnTimerTick's
				// catch swallows the exception.
				if(((DownloadItem)o).WorkQueue != null) {
					
					if(((DownloadItem)o).WorkQueue.Visible){
						((DownloadItem)o).WorkQueue.detailsView.Refresh();
					}
				
				}
			}
		}
		#endregion
		#region ItemPoller.UpdateItems()
		protected 
		void UpdateItems() {
			if(dwndMgr_state.Tracker.Pending.Count == 0) {
				return;
			}
			foreach (object o in dwndMgr_state.Tracker.Pending) {
				
				if(((DownloadItem)o).WorkQueue != null) {
					
					if(((DownloadItem)o).WorkQueue.Visible){
						((DownloadItem)o).WorkQueue.detailsView.Invalidate();
						((DownloadItem)o).WorkQueue.Icon = oDnldWndMgr.Host.Icon;
						// The window's texts, connection rows and progress bar (DownloadForm renders the DetailsForm view).
						new DownloadForm(((DownloadItem)o).WorkQueue).Render();
					}
				
				}
			}
		}
		#endregion
		#region ItemPoller.ResetItems()
		public 
		void ResetItems() {
			foreach (DownloadItem q in dwndMgr_state.Tracker.Pending) {
			
				if (q.Connection != null) {
				
					q.Connection.UpdateRemainingTime();
				
				}
			
			}
			
		}
		#endregion
		#region ItemPoller.RecordSample()
		public 
		void RecordSample() {
			foreach (DownloadItem q in dwndMgr_state.Tracker.Pending) {
				
				if(q.Connection != null) {
				
					// The count is zeroed after it is stored, so each bucket holds only the bytes
					// received during one tick.
					q.Connection.ByteBuckets[tickCounter] = q.Connection.BytesReceived;
				
					q.Connection.BytesReceived = 0;
				
				}
				
				
			}
		}
		#endregion
		
		
		#region ItemPoller.Render()
		public
		void Render() {
			oDnldWndMgr.ReloadView();
		}
		#endregion
		#region ItemPoller.StopTimer()
		public
		void StopTimer() {
			this.oTimer.Start();
		}
		#endregion
		#region ItemPoller.ReleaseTimer()
		public
		void ReleaseTimer() {
			this.oTimer.Stop();
		}
		#endregion
	}
    #endregion
}
