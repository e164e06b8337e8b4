using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Helpers
{
	/// <summary>
	/// Proxy settings edited by ProxySettingsPanel (LogPath holds the user name and CachePath the
	/// password); kept apart from App.Settings.RegistrySettings2, the after-download store.
	/// </summary>
	public partial class RegistrySettings2
	{
		public bool IsEnabled;
		public string HostName = "";
		public int Port = 8080;
		public string LogPath = "";
		public string CachePath = "";

		public void LoadSettings()
		{
			try
			{
				RegistryKey key = MainForm.RunKeyUser;
				IsEnabled = (int)key.GetValue("ProxyEnabled", 0) != 0;
				HostName = (string)key.GetValue("ProxyHost", "");
				Port = (int)key.GetValue("ProxyPort", 8080);
				LogPath = (string)key.GetValue("ProxyUser", "");
				CachePath = (string)key.GetValue("ProxyPassword", "");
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
				key.SetValue("ProxyEnabled", IsEnabled ? 1 : 0);
				key.SetValue("ProxyHost", HostName == null ? "" : HostName);
				key.SetValue("ProxyPort", Port);
				key.SetValue("ProxyUser", LogPath == null ? "" : LogPath);
				key.SetValue("ProxyPassword", CachePath == null ? "" : CachePath);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Exception occured: " + ex.Message + " at \r\n" + ex.StackTrace);
			}
		}

		internal static System.Drawing.Image LoadImageFile<T0>(T0 fileName, int key1, int key2) where T0 : class
		{
			if ((key1 ^ key2) != 63)
			{
				return null;
			}
			return System.Drawing.Image.FromFile((string)(object)fileName);
		}

		// ValueNode's value; a struct, since ValueNode never news it.
		public struct ValueHolder
		{
			public object Value;
		}
	}
}
