namespace Helpers
{
    public partial class LinkReader
    {
        // Used only as a typeof key of hidden-string lookups.
        public class LinkItem
        {
        }
    }
}
