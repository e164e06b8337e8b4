namespace MediaGrabber
{
    public partial class Server
    {
        // Used only as a key of hidden-string lookups (MediaToolbar).
        public class ClientHandler
        {
        }
    }
}
