namespace Helpers
{
	/// <summary>
	/// Runs a step on the main form's thread through Control.Invoke (DownloadWorker2.StartWorker).
	/// </summary>
	public delegate void InvokeCallback(MainForm owner);
}
