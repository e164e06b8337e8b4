/*
 * Raises two events on a repeating schedule that a WinForms timer checks every three seconds. The
 * first time is the next enabled weekday at the time of day taken from LastOpened. The second time
 * is the first moment at or after that one with the time of day taken from SavedAt. Each tick
 * fires a handler when its time falls within three seconds of now and then moves on to the next
 * time. The preferences flags decide which of the two checks run. While IsCollapsed is set, the
 * computed times stay fixed instead of advancing.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace Helpers
{
    /// <summary>
    ///     Inherits from Object and Nothing else
    /// </summary>
    public class Scheduler
    {
        /// <summary>
        /// Handler raised when the weekly time in lastRun comes due.
        /// </summary>
        private EventHandler onTimeReached;
        /// <summary>
        /// Next weekly fire time, or DateTime.MinValue when IsFirstRun is off or no weekday is
        /// enabled.
        /// </summary>
        internal DateTime lastRun;
        /// <summary>
        /// Weekly time that last fired; year 1 means nothing has fired yet.
        /// </summary>
        private DateTime previousRun;
        private ChangeEventArgs.TimerHost timerHost;

        /// <summary>
        ///     Creates a new instance of Scheduler
        /// </summary>
        /// <param name="prefs">The saved schedule settings</param>
        /// <param name="sync">ISynchronizeInvoke object</param>
        /// <param name="timeToStart">Raised when the start time is reached</param>
        /// <param name="scheduler">Raised when the stop time is reached</param>
        public Scheduler(UserPreferences prefs, ISynchronizeInvoke sync,
                         EventHandler timeToStart, EventHandler scheduler)
        {
            timerHost = new ChangeEventArgs.TimerHost();
            previousRun = new DateTime(1, 1, 1);
            timerHost.LastTick = new DateTime(1, 1, 1);
            timerHost.Owner = prefs;
            timerHost.SyncTarget = sync;
            onTimeReached = timeToStart;
            timerHost.TickHandler = scheduler;
            // lastRun must be set first, because ComputeNextDailyRun builds its result from
            // lastRun.
            lastRun = ComputeNextWeeklyRun();
            timerHost.StartTime = ComputeNextDailyRun();

            timerHost.ClockTimer = new Timer();

            // A 3000 ms interval matches the 3000 ms tolerance in OnTick, so at least one tick
            // lands inside each due window.
            timerHost.ClockTimer.Interval = 3000;
            timerHost.ClockTimer.Tick += OnTick;
            StartTimer();
        }

        /// <summary>
        ///     Checks whether the given time lies within the tolerance of now
        /// </summary>
        /// <param name="dt">The time to check</param>
        /// <param name="tolerance">Tolerance in milliseconds</param>
        /// <returns></returns>
        public static bool IsDue(DateTime dt, int tolerance)
        {
            // Taking the absolute difference makes the window two-sided: with a tolerance of 3000,
            // any time from 3 s before now to 3 s after now counts as due.
            TimeSpan timeSpan = DateTime.Now.Subtract(dt);
            double milliseconds = Math.Abs(timeSpan.TotalMilliseconds);

            if (milliseconds >= 0.0)
            {
                return milliseconds <= tolerance;
            }

            return false;
        }

        /// <summary>
        ///     Fire when the timer is at the set time
        /// </summary>
        /// <param name="obj">An object</param>
        /// <param name="ea">The event</param>
        protected void OnTick(object obj, EventArgs ea)
        {
            if (timerHost.Owner.IsFirstRun && IsDue(lastRun, 3000))
            {
                // Several ticks can fall inside one six-second window, so a time fires only if it
                // is more than 9 s after the last fired time. A collapsed schedule keeps lastRun
                // equal to previousRun, which then blocks any repeat.
                if (previousRun.Year == 1 || lastRun.Subtract(previousRun).TotalSeconds > 9.0)
                {
                    // Recording the fired time before advancing lets the else branch below detect
                    // a time that never moved on.
                    previousRun = lastRun;

                    if (!timerHost.Owner.IsCollapsed)
                    {
                        lastRun = ComputeNextWeeklyRun();
                    }

                    RaiseTickHandler();
                }
            }
            else if (timerHost.Owner.IsFirstRun && !timerHost.Owner.IsCollapsed && lastRun == previousRun &&
                     DateTime.Now > lastRun)
            {
                // A fired time that stayed put, for example because the schedule was collapsed
                // during the fire, is advanced once it has passed.
                lastRun = ComputeNextWeeklyRun();
            }

            if (timerHost.Owner.IsPinned && IsDue(timerHost.StartTime, 3000))
            {
                // Uses the same 9-second guard as the weekly check, with LastTick as the last
                // fired daily time.
                if (timerHost.LastTick.Year == 1 ||
                    timerHost.StartTime.Subtract(timerHost.LastTick).TotalSeconds > 9.0)
                {
                    timerHost.LastTick = timerHost.StartTime;

                    if (!timerHost.Owner.IsCollapsed)
                    {
                        timerHost.StartTime = ComputeNextDailyRun();
                    }

                    RaiseTick();
                }
            }
            else if (timerHost.Owner.IsPinned && !timerHost.Owner.IsCollapsed &&
                     timerHost.StartTime == timerHost.LastTick)
            {
                timerHost.StartTime = ComputeNextDailyRun();
            }
        }
        /// <summary>
        /// Keeps the date of dt and replaces its time of day; fractional seconds are dropped.
        /// </summary>
        public static DateTime WithTime(DateTime dt, int hours, int minutes, int seconds)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, hours, minutes, seconds);
        }
        /// <summary>
        ///     Return the next start time
        /// </summary>
        /// <returns></returns>
        public DateTime ComputeNextWeeklyRun()
        {
            UserPreferences prefs = timerHost.Owner;

            if (!prefs.IsFirstRun)
            {
                return DateTime.MinValue;
            }
            DateTime datetime;

            if (prefs.IsCollapsed)
            {
                datetime = prefs.PreviousOpened;
                return WithTime(datetime, prefs.LastOpened.Hour, prefs.LastOpened.Minute, prefs.LastOpened.Second);
            }

            // Today's date with the LastOpened time; GetFlags is indexed by DayOfWeek, so index 0
            // is Sunday.
            datetime = WithTime(DateTime.Now, prefs.LastOpened.Hour, prefs.LastOpened.Minute, prefs.LastOpened.Second);

            bool[] repeatDays = prefs.GetFlags();
            // 8 is a marker meaning no enabled day has been found yet.
            int day = 8;

            int i = (int)datetime.DayOfWeek;
            // If today's time has already passed, the search starts with tomorrow.
            if (datetime.CompareTo(DateTime.Now) < 0)
            {
                i++;
            }

            while (i < repeatDays.Length)
            {
                if (repeatDays[i])
                {
                    day = i;
                    break;
                }
                i++;
            }

            if (day == 8)
            {
                int j = 0;
                // Wraps around to the days before today in the week.
                while (j < (int)datetime.DayOfWeek)
                {
                    if (repeatDays[j])
                    {
                        day = j;
                        break;
                    }
                    j++;
                }
            }

            if (day == 8)
            {
                // Only today remains; it is used only if enabled, and below it moves a week ahead
                // because its time has passed.
                if (!repeatDays[(int)datetime.DayOfWeek])
                {
                    return DateTime.MinValue;
                }
                day = (int)datetime.DayOfWeek;
            }

            // Example: on Wednesday (3) after the time has passed, with only Monday (1) enabled,
            // day is 1 and difference is -2, so 5 days are added to reach next Monday.
            int difference = day - (int)datetime.DayOfWeek;
            if (difference > 0)
            {
                datetime = datetime.AddDays(difference);
            }
            else if (difference == 0)
            {
                if (datetime.CompareTo(DateTime.Now) < 0)
                {
                    datetime = datetime.AddDays(difference + 7);
                }
            }
            else
            {
                datetime = datetime.AddDays(difference + 7);
            }

            return datetime;
        }
        /// <summary>
        ///     Get the stop time following the start time
        /// </summary>
        /// <returns></returns>
        public DateTime ComputeNextDailyRun()
        {
            if (!timerHost.Owner.IsPinned)
                return DateTime.MinValue;

            // Example: with lastRun on Monday at 22:00 and SavedAt at 06:00, Monday 06:00 is
            // earlier than lastRun, so the loop gives Tuesday 06:00.
            DateTime stopTime = WithTime(lastRun, timerHost.Owner.SavedAt.Hour,
                                         timerHost.Owner.SavedAt.Minute, timerHost.Owner.SavedAt.Second);
            while (stopTime.CompareTo(lastRun) < 0)
            {
                stopTime = stopTime.AddDays(1.0);
            }
            return stopTime;
        }
        /// <summary>
        ///     Stop Timer
        /// </summary>
        public void StopTimer()
        {
            timerHost.ClockTimer.Stop();
        }
        /// <summary>
        ///     Start Timer
        /// </summary>
        public void StartTimer()
        {
            timerHost.ClockTimer.Start();
        }
        /// <summary>
        ///     Invoke the start handler
        /// </summary>
        public void RaiseTickHandler()
        {
            // Invoke runs the handler synchronously on the sync target's thread; the two-element
            // array passes null as both the sender and the EventArgs.
            timerHost.SyncTarget.Invoke(onTimeReached, new object[2]);
        }
        /// <summary>
        ///     Invoke the stop handler
        /// </summary>
        public void RaiseTick()
        {
            timerHost.SyncTarget.Invoke(timerHost.TickHandler, new object[2]);
        }
        /// <summary>
        ///     Refresh Schedule
        /// </summary>
        public void RefreshSchedule()
        {
            // lastRun is refreshed before the daily time because the daily time depends on it.
            lock (this)
            {
                lastRun = ComputeNextWeeklyRun();

                DateTime tempTime = ComputeNextDailyRun();

                timerHost.StartTime = tempTime;
            }
        }

        /// <summary>
        /// Returns true when the two handles differ: the caller goes on only when a window was found.
        /// </summary>
        internal static bool AreDifferent(IntPtr first, IntPtr second, int key1, int key2)
        {
            // Returns false unless key1 XOR key2 equals 31, whatever the handles are.
            if ((key1 ^ key2) != 31)
            {
                return false;
            }
            return first != second;
        }
    }
}
