namespace MediaGrabber
{
    /// <summary>
    /// The resolution of a captured file (ThreadSafeList.FindIndexFrom); UiHelpers.DecodeString gives its label.
    /// </summary>
    public enum Severity
    {
        None,
        Low,
        Medium,
        High,
        Critical
    }
}
