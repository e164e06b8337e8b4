namespace Helpers
{
	// A step run on the window's thread through Control.Invoke (SplashForm.CloseSplash).
	public delegate void SimpleCallback();
}
