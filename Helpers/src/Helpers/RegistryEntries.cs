using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Helpers
{
	/// <summary>
	/// The sounds played when a download completes or fails.
	/// </summary>
	public partial class RegistryEntries
	{
		public SoundEntry CompleteSound = new SoundEntry();
		public SoundEntry FailureSound = new SoundEntry();

		// Referenced only as a hidden-string type key.
		public class ToolEntry
		{
		}

		public class SoundEntry
		{
			public bool Enabled;
			public string FilePath;
		}

		/// <summary>
		/// ItemPoller's view of the download store.
		/// </summary>
		public struct SessionState
		{
			public ChangeTracker Tracker;
		}

		public void LoadEntries()
		{
			try
			{
				RegistryKey key = MainForm.RunKeyUser;
				CompleteSound.Enabled = (int)key.GetValue("CompleteSoundEnabled", 0) != 0;
				CompleteSound.FilePath = (string)key.GetValue("CompleteSoundFile", null);
				FailureSound.Enabled = (int)key.GetValue("FailureSoundEnabled", 0) != 0;
				FailureSound.FilePath = (string)key.GetValue("FailureSoundFile", null);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Exception occured: " + ex.Message + " at \r\n" + ex.StackTrace);
			}
		}

		public void SaveEntries()
		{
			try
			{
				RegistryKey key = MainForm.RunKeyUser;
				key.SetValue("CompleteSoundEnabled", CompleteSound.Enabled ? 1 : 0);
				DownloadItem.WriteValue(key, "CompleteSoundFile", CompleteSound.FilePath);
				key.SetValue("FailureSoundEnabled", FailureSound.Enabled ? 1 : 0);
				DownloadItem.WriteValue(key, "FailureSoundFile", FailureSound.FilePath);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Exception occured: " + ex.Message + " at \r\n" + ex.StackTrace);
			}
		}
	}
}
