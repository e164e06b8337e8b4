namespace Helpers
{
    public partial class MainForm
    {
        // Opens the splash/dial-up window on the window's thread (SplashForm.GetInstance).
        public delegate SplashForm ShowSplashHandler(SplashForm.StartupMode mode, DownloadItem item, MainForm owner);
    }
}
