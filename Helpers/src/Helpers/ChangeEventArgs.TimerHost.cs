using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Helpers
{
	public partial class ChangeEventArgs
	{
		/// <summary>
		/// The Scheduler's state: its saved settings, the clock timer, the stop time and handler.
		/// </summary>
		public class TimerHost
		{
			public UserPreferences Owner;
			public Timer ClockTimer;
			public DateTime StartTime;
			public DateTime LastTick;
			public ISynchronizeInvoke SyncTarget;
			public EventHandler TickHandler;
		}
	}
}
