using System;
using System.IO;
using System.Data;
using System.Web;
using System.Diagnostics;
using System.Security.Policy;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
	public class RegistrySettings2
	{
		/// <summary>
		/// Loading and saving use the literal, so this must stay equal to it.
		/// </summary>
		public const string FilePathKey = "FILEPATH";
		public bool ShowToolbar;
		public bool ShowStatusBar;
		public bool ConfirmExit;
		public SettingKind ViewMode;
		public bool ShowLineNumbers;
		public bool WordWrap;
		public bool AutoSave;
		public bool UseDarkTheme;
		public string LastFolder;
		public string LastFile;
		public bool IsEnabled = true;
		/// <summary>
		/// Throws for any value outside 0 to 5, which a ViewMode loaded from the registry can hold.
		/// </summary>
		public static string KindToName(SettingKind kind)
		{
			switch (kind)
			{
				case SettingKind.Text: return "Left";
				case SettingKind.Integer: return "Top";
				case SettingKind.Boolean: return "Width";
				case SettingKind.Path: return "Height";
				case SettingKind.Color: return "State"; 
				case SettingKind.Font: return "Split";
				default: throw new System.Exception("Can't conver to string from "+typeof(SettingKind).ToString()+" value "+kind.ToString());
			}
		}
		public void LoadSettings()
		{
			// A failure stops the remaining reads, so earlier fields hold registry values and
			// later fields keep their previous ones.
			try
			{
				RegistryKey key = MainForm2.RegistryRoot;
				this.IsEnabled = Shared.IsZero((int)key.GetValue("Position", 1));
				ShowToolbar = Shared.IsZero((int)key.GetValue("UseExecutable", 0));
				this.ShowStatusBar = Shared.IsZero((int)key.GetValue("CheckVersion", 0));
				ConfirmExit = Shared.IsZero((int)key.GetValue("ColorScheme", 0));
				// The value is unboxed as int, then kept only in its low byte. For example, 260
				// loads as 4 (Color), and anything above 5 loads as a kind KindToName rejects. A
				// value stored as a non-DWORD throws InvalidCastException.
				this.ViewMode = (RegistrySettings2.SettingKind)(byte)(int)key.GetValue("IFItmsWnd", 0);
				ShowLineNumbers = Shared.IsZero((int)key.GetValue("BrowserIntegration", 0));
				WordWrap = Shared.IsZero((int)key.GetValue("HTMLParse", 0));
				AutoSave = Shared.IsZero((int)key.GetValue("StartupAtLogon", 0));
				UseDarkTheme = Shared.IsZero((int)key.GetValue("WindowPos", 0));
				LastFolder = (string)key.GetValue("FlashGetPath", null);
				LastFile = (string)key.GetValue("FILEPATH", SettingsControl.DecryptString(1, 645185079, 'Ì'));
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Exception occured: " + ((System.Exception)ex).Message +
					" at \r\n" + ((System.Exception)ex).StackTrace);
			}
		}

		public void SaveSettings()
		{
			// A failure part way leaves the earlier values already written.
			try
			{
				MainForm2.RegistryRoot.SetValue("Position", Shared.BoolToInt(IsEnabled));
				MainForm2.RegistryRoot.SetValue("UseExecutable", Shared.BoolToInt(ShowToolbar));
				MainForm2.RegistryRoot.SetValue("CheckVersion", Shared.BoolToInt(this.ShowStatusBar));
				MainForm2.RegistryRoot.SetValue("ColorScheme", Shared.BoolToInt(ConfirmExit));
				MainForm2.RegistryRoot.SetValue("IFItmsWnd", (int)(byte)ViewMode);
				MainForm2.RegistryRoot.SetValue("BrowserIntegration", Shared.BoolToInt(ShowLineNumbers));
				MainForm2.RegistryRoot.SetValue("HTMLParse", Shared.BoolToInt(WordWrap));
				MainForm2.RegistryRoot.SetValue("StartupAtLogon", Shared.BoolToInt(AutoSave));
				MainForm2.RegistryRoot.SetValue("WindowPos", Shared.BoolToInt(UseDarkTheme));
				Shared.SetRegistryValue(MainForm2.RegistryRoot, "FlashGetPath", LastFolder);
				Shared.SetRegistryValue(MainForm2.RegistryRoot, "FILEPATH", LastFile);
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Exception occured: " + ((System.Exception)ex).Message +
					" at \r\n" + ((System.Exception)ex).StackTrace);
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

		/// <summary>
		/// The byte backing matches the byte casts in LoadSettings and SaveSettings.
		/// </summary>
		public enum SettingKind : byte
		{
			Text = 0,
			Integer = 1,
			Boolean = 2,
			Path = 3,
			Color = 4,
			Font = 5,
		}

		internal static void ApplyColors<T>(T control, System.Drawing.Color color, int key1, int key2) where T : Control
		{
			if ((key1 ^ key2) != 50)
			{
				return;
			}
			control.BackColor = color;
		}
	}
}
