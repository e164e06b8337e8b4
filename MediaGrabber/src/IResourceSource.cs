namespace MediaGrabber
{
    /// <summary>
    /// An options page: GetResource applies what the page shows (OptionsForm's OK button).
    /// </summary>
    public interface IResourceSource
    {
        void GetResource();
    }
}
