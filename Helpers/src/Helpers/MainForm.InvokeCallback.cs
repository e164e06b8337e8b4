namespace Helpers
{
    public partial class MainForm
    {
        // Runs a step on the window's thread through Control.Invoke (also a typeof key).
        public delegate void InvokeCallback(MainForm owner);
    }
}
