namespace MediaGrabber
{
    // Used only as a key of hidden-string lookups.
    public partial class MemoryLabelKey
    {
    }
}
