using Microsoft.Win32;

namespace Helpers
{
	/// <summary>
	/// The virus scanner program and its arguments (DownloadMenuForm's scan of the selected files).
	/// </summary>
	public class ScannerSettings
	{
		public string ProgramPath = "";
		public string Arguments = "";

		public void LoadSettings()
		{
			RegistryKey key = MainForm.RunKeyUser;
			ProgramPath = (string)key.GetValue("ScannerPath", "");
			Arguments = (string)key.GetValue("ScannerArguments", "");
		}

		public void SaveSettings()
		{
			RegistryKey key = MainForm.RunKeyUser;
			key.SetValue("ScannerPath", ProgramPath ?? "");
			key.SetValue("ScannerArguments", Arguments ?? "");
		}
	}
}
