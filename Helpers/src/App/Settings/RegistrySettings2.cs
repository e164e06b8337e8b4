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
	public partial class RegistrySettings2
	{
		// The program's after-download store (Helpers UiStateStore): its names for the fields
		// below; StartupState (StateKey) is ViewMode (SettingKind).
		public bool Enabled { get { return IsEnabled; } set { IsEnabled = value; } }
		public bool SidebarVisible { get { return ConfirmExit; } set { ConfirmExit = value; } }
		public bool IsFullScreen { get { return ShowLineNumbers; } set { ShowLineNumbers = value; } }
		public bool ShowGrid { get { return WordWrap; } set { WordWrap = value; } }
		public bool ShowRuler { get { return UseDarkTheme; } set { UseDarkTheme = value; } }
		public bool ShowScrollbars;
		public bool AutoStart { get { return AutoSave; } set { AutoSave = value; } }
		public StateKey StartupState { get { return (StateKey)ViewMode; } set { ViewMode = (SettingKind)value; } }
		public string RecentFile { get { return LastFile; } set { LastFile = value; } }
		public string SavedLayout { get { return LastFolder; } set { LastFolder = value; } }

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
				RegistryKey key = MainForm.RunKeyUser;
				this.IsEnabled = Shared.IsNonZero((int)key.GetValue("Position", 1));
				ShowToolbar = Shared.IsNonZero((int)key.GetValue("UseExecutable", 0));
				this.ShowStatusBar = Shared.IsNonZero((int)key.GetValue("CheckVersion", 0));
				ConfirmExit = Shared.IsNonZero((int)key.GetValue("ColorScheme", 0));
				// The value is unboxed as int, then kept only in its low byte. For example, 260
				// loads as 4 (Color), and anything above 5 loads as a kind KindToName rejects. A
				// value stored as a non-DWORD throws InvalidCastException.
				this.ViewMode = (RegistrySettings2.SettingKind)(byte)(int)key.GetValue("IFItmsWnd", 0);
				ShowLineNumbers = Shared.IsNonZero((int)key.GetValue("BrowserIntegration", 0));
				WordWrap = Shared.IsNonZero((int)key.GetValue("HTMLParse", 0));
				AutoSave = Shared.IsNonZero((int)key.GetValue("StartupAtLogon", 0));
				UseDarkTheme = Shared.IsNonZero((int)key.GetValue("WindowPos", 0));
				LastFolder = (string)key.GetValue("FlashGetPath", null);
				LastFile = (string)key.GetValue("FILEPATH", SettingsControl.DecryptString(1, 645185079, 'Ì'));
				ShowScrollbars = Shared.IsNonZero((int)key.GetValue("RunProgram", 0));
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Exception occured: " + ex.Message +
					" at \r\n" + ex.StackTrace);
			}
		}

		public void SaveSettings()
		{
			// A failure part way leaves the earlier values already written.
			try
			{
				MainForm.RunKeyUser.SetValue("Position", Shared.BoolToInt(IsEnabled));
				MainForm.RunKeyUser.SetValue("UseExecutable", Shared.BoolToInt(ShowToolbar));
				MainForm.RunKeyUser.SetValue("CheckVersion", Shared.BoolToInt(this.ShowStatusBar));
				MainForm.RunKeyUser.SetValue("ColorScheme", Shared.BoolToInt(ConfirmExit));
				MainForm.RunKeyUser.SetValue("IFItmsWnd", (int)(byte)ViewMode);
				MainForm.RunKeyUser.SetValue("BrowserIntegration", Shared.BoolToInt(ShowLineNumbers));
				MainForm.RunKeyUser.SetValue("HTMLParse", Shared.BoolToInt(WordWrap));
				MainForm.RunKeyUser.SetValue("StartupAtLogon", Shared.BoolToInt(AutoSave));
				MainForm.RunKeyUser.SetValue("WindowPos", Shared.BoolToInt(UseDarkTheme));
				Shared.SetRegistryValue(MainForm.RunKeyUser, "FlashGetPath", LastFolder);
				Shared.SetRegistryValue(MainForm.RunKeyUser, "FILEPATH", LastFile);
				MainForm.RunKeyUser.SetValue("RunProgram", Shared.BoolToInt(ShowScrollbars));
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Exception occured: " + ex.Message +
					" at \r\n" + ex.StackTrace);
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
