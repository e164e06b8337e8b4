namespace Helpers
{
    public partial class StartupOptionsPanel
    {
        // Used only as a typeof key of hidden-string lookups.
        public class LookupResult
        {
        }
    }
}
