namespace Helpers
{
    public partial class MainForm
    {
        // An action on one download, run on the window's thread (FileDownloader's prompt answers).
        public delegate bool ItemCallback(DownloadItem item, MainForm form);
    }
}
