using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Helpers
{
	/// <summary>
	/// Dial-up settings edited by OptionsPanel2: phone-book entry, login, redial count and delay.
	/// </summary>
	public partial class CharTable
	{
		// Scratch table the obfuscated string helpers write into (MediaGrabber UiHelpers).
		public static char[] Chars = new char[512];

		public bool Enabled;
		public string EntryName = "";
		public string UserName = "";
		public string Password = "";
		public short RetryCount = 3;
		public short RetryDelay = 10;

		public void LoadSettings()
		{
			try
			{
				RegistryKey key = MainForm.RunKeyUser;
				Enabled = (int)key.GetValue("DialEnabled", 0) != 0;
				EntryName = (string)key.GetValue("DialEntry", "");
				UserName = (string)key.GetValue("DialUser", "");
				Password = (string)key.GetValue("DialPassword", "");
				RetryCount = (short)(int)key.GetValue("DialRetries", 3);
				RetryDelay = (short)(int)key.GetValue("DialDelay", 10);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Exception occured: " + ex.Message + " at \r\n" + ex.StackTrace);
			}
		}

		public void SaveSettings()
		{
			try
			{
				RegistryKey key = MainForm.RunKeyUser;
				key.SetValue("DialEnabled", Enabled ? 1 : 0);
				key.SetValue("DialEntry", EntryName == null ? "" : EntryName);
				key.SetValue("DialUser", UserName == null ? "" : UserName);
				key.SetValue("DialPassword", Password == null ? "" : Password);
				key.SetValue("DialRetries", (int)RetryCount);
				key.SetValue("DialDelay", (int)RetryDelay);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Exception occured: " + ex.Message + " at \r\n" + ex.StackTrace);
			}
		}
	}
}
