namespace App.Settings
{
    /// <summary>
    /// The mode on the first line of a browser hand-off file (FileStorage.ParseMode).
    /// </summary>
    public enum ParseMode2 : byte
    {
        Default,
        Shared,
        Queue
    }
}
