namespace Helpers
{
    // Used only as a typeof key of hidden-string lookups.
    public partial class Counter
    {
    }
}
