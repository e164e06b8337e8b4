namespace Helpers
{
    public partial class FontHelper
    {
        /// <summary>
        /// The after-download system actions (shut down, restart, log off, lock, stand by,
        /// hibernate). A plain stand-in: it records the request and does not act on this machine.
        /// </summary>
        public static class ColumnCollections
        {
            public static string LastRequest;

            public static void Shutdown(bool force) { LastRequest = "Shutdown"; }

            public static void Restart(bool force) { LastRequest = "Restart"; }

            public static void LogOff(bool force) { LastRequest = "LogOff"; }

            public static void LockWorkstation() { LastRequest = "Lock"; }

            public static void Suspend(bool hibernate, bool force) { LastRequest = hibernate ? "Hibernate" : "Suspend"; }

            public class ColumnSet
            {
            }
        }
    }
}
