using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Helpers
{
	public partial class ListItemAccess
	{
		// The nine boxes of the general options page (OptionsPanel).
		public bool RestrictedOptionADisabled = true;
		public bool RestrictedOptionBDisabled = true;
		public bool MiddleOptionEnabled = true;
		public bool MiddleOption = true;
		public bool SecondaryOptionA;
		public bool SecondaryOptionB = true;
		public bool ShowTrayIcon = true;
		public bool BottomOptionB;
		public bool BottomOptionC = true;
		// ResourceHost.Options: counter kept across sessions by MainForm.
		public int Counter = 1;

		// Names other callers use for the same boxes (the page's labels are hidden).
		public bool ShowCompleteDialog { get { return MiddleOptionEnabled; } }
		public bool ShowFailureMessage { get { return MiddleOption; } }
		public bool ShowDetailsOnStart { get { return SecondaryOptionA; } }
		public bool ConfirmRemove { get { return SecondaryOptionB; } }
		public bool StartMinimized { get { return BottomOptionB; } }
		public bool ShowAddDialog { get { return BottomOptionC; } }
		public bool MonitorEnabled { get { return !RestrictedOptionADisabled; } }

		public void LoadSettings()
		{
			try
			{
				RegistryKey key = MainForm.RunKeyUser;
				RestrictedOptionADisabled = (int)key.GetValue("OptionADisabled", 1) != 0;
				RestrictedOptionBDisabled = (int)key.GetValue("OptionBDisabled", 1) != 0;
				MiddleOptionEnabled = (int)key.GetValue("ShowCompleteDialog", 1) != 0;
				MiddleOption = (int)key.GetValue("ShowFailureMessage", 1) != 0;
				SecondaryOptionA = (int)key.GetValue("ShowDetailsOnStart", 0) != 0;
				SecondaryOptionB = (int)key.GetValue("ConfirmRemove", 1) != 0;
				ShowTrayIcon = (int)key.GetValue("ShowTrayIcon", 1) != 0;
				BottomOptionB = (int)key.GetValue("StartMinimized", 0) != 0;
				BottomOptionC = (int)key.GetValue("ShowAddDialog", 1) != 0;
				Counter = (int)key.GetValue("Counter", 1);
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
				key.SetValue("OptionADisabled", RestrictedOptionADisabled ? 1 : 0);
				key.SetValue("OptionBDisabled", RestrictedOptionBDisabled ? 1 : 0);
				key.SetValue("ShowCompleteDialog", MiddleOptionEnabled ? 1 : 0);
				key.SetValue("ShowFailureMessage", MiddleOption ? 1 : 0);
				key.SetValue("ShowDetailsOnStart", SecondaryOptionA ? 1 : 0);
				key.SetValue("ConfirmRemove", SecondaryOptionB ? 1 : 0);
				key.SetValue("ShowTrayIcon", ShowTrayIcon ? 1 : 0);
				key.SetValue("StartMinimized", BottomOptionB ? 1 : 0);
				key.SetValue("ShowAddDialog", BottomOptionC ? 1 : 0);
				key.SetValue("Counter", Counter);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Exception occured: " + ex.Message + " at \r\n" + ex.StackTrace);
			}
		}

		internal static Color GetAlternateRowColor(int key1, int key2)
		{
			if ((key1 ^ key2) != 84)
			{
				return default(Color);
			}
			return SystemColors.Info;
		}
	}
}
