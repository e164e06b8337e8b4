using System;
using System.Net;

namespace Helpers
{
    // The scheduler's settings: the same store as App.Settings.Settings2 (PeriodicRefresher's),
    // under the names Scheduler uses.
    public partial class UserPreferences : App.Settings.Settings2
    {
        public bool IsFirstRun { get { return StartWithWindows; } }
        public bool IsCollapsed { get { return MinimizeToTray; } }
        public DateTime LastOpened { get { return CreatedAt; } }
        public DateTime PreviousOpened { get { return ModifiedAt; } }
        public bool IsPinned { get { return ConfirmOnExit; } }
        public DateTime SavedAt { get { return LastRun; } }

        public void LoadState() { LoadFromRegistry(); }

        public void SaveState() { SaveToRegistry(); }

        internal static IWebProxy GetWebProxy(int key1, int key2)
        {
            if ((key1 ^ key2) != 108)
            {
                return null;
            }
            return WebRequest.DefaultWebProxy;
        }
    }
}
