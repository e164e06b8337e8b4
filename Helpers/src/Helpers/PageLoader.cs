using System.Text;
using System.Windows.Forms;

namespace Helpers
{
    public partial class PageLoader
    {
        private Orientation layout;
        private AuthTicket ticket;
        private EventCallback onStart;
        private EventCallback onRefused;
        private EventCallback onError;
        private EventCallback onAccepted;

        public PageLoader(Orientation layout, AuthTicket ticket, EventCallback onStart, EventCallback onRefused, EventCallback onError, EventCallback onAccepted)
        {
            this.layout = layout;
            this.ticket = ticket;
            this.onStart = onStart;
            this.onRefused = onRefused;
            this.onError = onError;
            this.onAccepted = onAccepted;
        }

        /// <summary>
        /// Runs the online re-check of the registration and calls back with its answer.
        /// </summary>
        public void Execute(bool wait)
        {
            if (onStart != null)
                onStart(ticket);
            EventCallback answer = AskServer(ticket) ? onAccepted : onRefused;
            if (answer != null)
                answer(ticket);
        }

        // Stand-in for the licence server: it always refuses.
        private static bool AskServer(AuthTicket ticket)
        {
            return false;
        }

        internal static byte[] GetEncodedBytes<T0, T1>(T0 encoding, T1 text, int key1, int key2) where T0 : Encoding where T1 : class
        {
            if ((key1 ^ key2) != 0)
            {
                return null;
            }
            return encoding.GetBytes((string)(object)text);
        }
    }
}
