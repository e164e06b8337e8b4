/*
 * Polls every 3 seconds on a WinForms timer and raises two callbacks through the invoker when a
 * scheduled start moment or a deadline has just passed. The constructor computes the next start
 * from a time of day and weekday flags, then the deadline as the next occurrence of another time
 * of day at or after that start. Each tick checks whether either moment fell within the last 3000
 * ms and ignores repeats less than nine minutes apart. Unless settings.MinimizeToTray is set, it
 * then advances that moment to its next occurrence.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

namespace App.Settings
{
    public class PeriodicRefresher
    {
        private class RefreshState
        {
            public ISynchronizeInvoke Invoker;

            public EventHandler InitializedHandler;

            public DateTime LastStart;

            public DateTime Deadline;

            public System.Windows.Forms.Timer Timer;
        }

        private Settings2 settings;

        private EventHandler initializingHandler;

        private RefreshState state = new RefreshState();

        internal DateTime lastRefresh;

        private DateTime lastStop = new DateTime(1, 1, 1);

        public PeriodicRefresher(Settings2 download, ISynchronizeInvoke window, EventHandler OnInitializing, EventHandler OnInitialized)
        {
            state.LastStart = new DateTime(1, 1, 1);
            lastStop = new DateTime(1, 1, 1);
            settings = download;
            state.Invoker = window;
            initializingHandler = OnInitializing;
            state.InitializedHandler = OnInitialized;
            // Must run before ComputeDeadline, which builds the deadline from lastRefresh's date.
            lastRefresh = ComputeNextRun();
            DateTime deadline = ComputeDeadline();
            state.Deadline = deadline;
            state.Timer = new System.Windows.Forms.Timer();
            state.Timer.Interval = 3000;
            state.Timer.Tick += OnTick;
            StartTimer();
        }

        /// <summary>
        /// True only when date lies in the past by at most range milliseconds. For example, with
        /// range 3000, a date 2 s ago gives true, while 4 s ago or any future date gives false.
        /// </summary>
        public static bool IsWithinWindow(DateTime date, int range)
        {
            DateTime now = DateTime.Now;
            TimeSpan timeSpan = now.Subtract(date);
            double num = timeSpan.TotalMilliseconds;
            if (num < 0.0)
                return false;
            return num <= range;
        }

        protected void OnTick(object sender, EventArgs e)
        {
            if (settings.StartWithWindows && IsWithinWindow(lastRefresh, 3000))
            {
                // Year 1 means this moment has not fired yet. The 3000 ms window can match on more
                // than one tick, so a repeat within nine minutes is skipped.
                if (state.LastStart.Year == 1 || lastRefresh.Subtract(state.LastStart).TotalMinutes > 9.0)
                {
                    state.LastStart = lastRefresh;
                    if (!settings.MinimizeToTray)
                        lastRefresh = ComputeNextRun();
                    NotifyChanged();
                }
            }

            if (!settings.ConfirmOnExit)
                return;
            if (!IsWithinWindow(state.Deadline, 3000))
                return;
            // Same nine-minute repeat guard as the start check, using lastStop.
            if (lastStop.Year != 1 && state.Deadline.Subtract(lastStop).TotalMinutes <= 9.0)
                return;

            lastStop = state.Deadline;
            if (!settings.MinimizeToTray)
                state.Deadline = ComputeDeadline();
            NotifyStateChanged();
        }

        public static DateTime MakeDate(DateTime date, int hour, int minute, int second)
        {
            return new DateTime(date.Year, date.Month, date.Day, hour, minute, second);
        }

        public DateTime ComputeNextRun()
        {
            if (!settings.StartWithWindows)
                return DateTime.MinValue;

            DateTime value;
            if (settings.MinimizeToTray)
            {
                value = settings.ModifiedAt;
                return MakeDate(value, settings.CreatedAt.Hour, settings.CreatedAt.Minute, settings.CreatedAt.Second);
            }

            value = MakeDate(DateTime.Now, settings.CreatedAt.Hour, settings.CreatedAt.Minute, settings.CreatedAt.Second);
            bool[] days = settings.GetFlags();
            // 8 is a sentinel for no flagged day found. Flags are indexed by DayOfWeek, with
            // Sunday as 0.
            int found = 8;

            int day;
            // If today's time has already passed, the search starts tomorrow. That index can reach
            // 7, which the loop bound handles.
            if (value.CompareTo(DateTime.Now) < 0)
                day = (int)value.DayOfWeek + 1;
            else
                day = (int)value.DayOfWeek;

            for (; day < days.Length; day++)
            {
                if (days[day])
                {
                    found = day;
                    break;
                }
            }

            // Wraps around to weekdays earlier than today.
            if (found == 8)
            {
                for (int i = 0; i < (int)value.DayOfWeek; i++)
                {
                    if (days[i])
                    {
                        found = i;
                        break;
                    }
                }
            }

            // Covers the case where today is the only flagged day and its time has passed.
            if (found == 8 && days[(int)value.DayOfWeek])
                found = (int)value.DayOfWeek;

            if (found == 8)
                return DateTime.MinValue;

            // Trace: today is Wednesday (3), the time has passed, and Monday (1) is flagged. The
            // offset is -2, and adding 7 gives Monday, 5 days later. If only Wednesday is flagged,
            // the offset is 0 and the time has passed, so the result is one week later.
            int offset = found - (int)value.DayOfWeek;
            if (offset > 0)
                return value.AddDays(offset);
            if (offset != 0 || value.CompareTo(DateTime.Now) < 0)
                return value.AddDays(offset + 7);
            return value;
        }

        public DateTime ComputeDeadline()
        {
            if (!settings.ConfirmOnExit)
                return DateTime.MinValue;

            // Example: lastRefresh is Monday 08:00 and LastRun is 07:30. Monday 07:30 is earlier,
            // so the result becomes Tuesday 07:30.
            DateTime value = MakeDate(lastRefresh, settings.LastRun.Hour, settings.LastRun.Minute, settings.LastRun.Second);
            if (value.CompareTo(lastRefresh) < 0)
                value = value.AddDays(1.0);
            return value;
        }

        public void StartTimer()
        {
            state.Timer.Enabled = true;
        }

        public void StopTimer()
        {
            state.Timer.Enabled = false;
        }

        public void NotifyChanged()
        {
            // Invokes the handler through the invoker with two null arguments, passed as sender
            // and event args.
            state.Invoker.Invoke(initializingHandler, new object[2]);
        }

        public void NotifyStateChanged()
        {
            state.Invoker.Invoke(state.InitializedHandler, new object[2]);
        }

        public void Refresh()
        {
            object obj = this;
            // Locks on the instance so the start and deadline are recomputed together.
            Monitor.Enter(obj);
            try
            {
                lastRefresh = ComputeNextRun();
                DateTime deadline = ComputeDeadline();
                state.Deadline = deadline;
            }
            finally
            {
                Monitor.Exit(obj);
            }
        }
    }
}
