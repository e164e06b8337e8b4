using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Helpers
{
	public class WindowSettings
	{	
		public MainForm.MenuCommand Level;
		public FileTreePanel.NodeKind Shading;	
		public System.Drawing.Point Location = new System.Drawing.Point(0, 0);public System.Drawing.Size WindowSize = new System.Drawing.Size(750, 550);public FormWindowState WindowState = FormWindowState.Maximized;public bool ShowStatusBar = true;
        public System.Drawing.Point DialogLocation = new System.Drawing.Point(700, 500);public bool ShowGrid = true;public bool ShowRuler = true;
	
		public short SelectedIndex = -1;
		public bool UseDefaults = true;
		public static bool StartupFlag = false;
		
		public short[] Values;		
	
		/// <summary>
		/// Values from -12800 to 12800 inclusive are kept. Outside that range each axis falls back
		/// to its own default independently, so 13000 becomes defaultX while y is left unchanged.
		/// </summary>
		public static void ClampToRange(ref int x, ref int y, int defaultX, int defaultY)
		{
			if (x > 12800 || x < -12800)
				x = defaultX;
			if (y > 12800 || y < -12800)
				y = defaultY;
		}

		public void LoadSettings()
		{
			// Any failure, such as a missing key, a value of another registry type or a bad
			// number, abandons the rest of the load. Fields read before the failure keep their
			// loaded values and the rest keep their defaults.
			try
			{	RegistryKey rk = MainForm.RunKeyUser;
		       int gen_y = (int)rk.GetValue(@"DAM_Y",0);int gen_x = (int)rk.GetValue(@"DAM_X",0);ClampToRange(ref gen_x, ref gen_y, 0, 0);Location = new System.Drawing.Point(gen_x,gen_y);
                // Here gen_y carries the width and gen_x the height, and they are passed to
                // ClampToRange in that same order, so 755 and 550 stay the defaults for width and
                // height.
                gen_y = (int)rk.GetValue(@"DAM_Width",755);gen_x = (int)rk.GetValue(@"DAM_Height",550);ClampToRange(ref gen_y, ref gen_x, 755, 550);WindowSize = new System.Drawing.Size(gen_y, gen_x);
                WindowState = (FormWindowState)rk.GetValue(@"DAM_WindowState",FormWindowState.Maximized);
                ShowStatusBar = RegistryHelper.ToBoolean((int)rk.GetValue(@"DAM_dontsave", 1));
                gen_y = (int)rk.GetValue(@"M_y", 500);gen_x = (int)rk.GetValue(@"M_x", 700);DialogLocation = new System.Drawing.Point(gen_x, gen_y);
                ShowGrid = RegistryHelper.ToBoolean((int)rk.GetValue(@"M_imessagedock", 1));
                ShowRuler = RegistryHelper.ToBoolean((int)rk.GetValue(@"M_imanagerdock", 1));
                Level = (MainForm.MenuCommand)(byte)(int)rk.GetValue(@"DAM_DPPROTOCOL", 0);
                Shading = (FileTreePanel.NodeKind)(byte)(int)rk.GetValue(@"DAM_DFFOLDER", 0);
                SelectedIndex = (short)(int)rk.GetValue(@"DAM_CLIMGEXPSTATUS", -1);
                string values = (string)rk.GetValue(@"DAM_BINIMGEXPSTATUS", null);
                if (values != null)
                {
                    // The list is split on single spaces, so "3 -1 7" becomes {3, -1, 7}. Any part
                    // that is not a short makes short.Parse throw.
                    string[] parts = values.Split(new char[] { ' ' });
                    Values = new short[parts.Length];
                    for (int i = 0; i < parts.Length; i++)
                        Values[i] = short.Parse(parts[i]);
                }
                UseDefaults = RegistryHelper.ToBoolean((int)rk.GetValue(@"DAM_SAVECL", 1));
                StartupFlag = RegistryHelper.ToBoolean((int)rk.GetValue(@"DAM_SRUNONCE", 0));
		    }catch(Exception)
			{}	
		
		}
		
	
		public void SaveSettings()
		{
			try
			{
                RegistryKey rk = MainForm.RunKeyUser;

                // A maximized window's bounds are not written, so the last restored position and
                // size survive for when the window is un-maximized.
                if (WindowState != FormWindowState.Maximized)
                {
                    rk.SetValue(@"DAM_Y", Location.Y);
                    rk.SetValue(@"DAM_X", Location.X);
                    rk.SetValue(@"DAM_Width", WindowSize.Width);
                    rk.SetValue(@"DAM_Height", WindowSize.Height);
                }

                rk.SetValue(@"DAM_WindowState", (int)WindowState);
                rk.SetValue(@"DAM_dontsave", RegistryHelper.FromBoolean(ShowStatusBar));

                rk.SetValue(@"M_y", DialogLocation.Y);
                rk.SetValue(@"M_x", DialogLocation.X);

                rk.SetValue(@"M_imessagedock", RegistryHelper.FromBoolean(ShowGrid));
                rk.SetValue(@"M_imanagerdock", RegistryHelper.FromBoolean(ShowRuler));
                rk.SetValue(@"DAM_DPPROTOCOL", (int)(byte)Level);
                rk.SetValue(@"DAM_DFFOLDER", (int)(byte)Shading);
                rk.SetValue(@"DAM_CLIMGEXPSTATUS", (int)SelectedIndex);
                if (Values != null)
                    rk.SetValue(@"DAM_BINIMGEXPSTATUS", JoinValues(Values));
                rk.SetValue(@"DAM_SAVECL", RegistryHelper.FromBoolean(false));
                rk.SetValue(@"DAM_SRUNONCE", RegistryHelper.FromBoolean(StartupFlag));
			}catch(Exception)
			{}
		}
		
		/// <summary>
		/// Joins items with single spaces in a form the loader can split again. {3, -1, 7} becomes
		/// "3 -1 7", and an empty list becomes "".
		/// </summary>
		public static string JoinValues(System.Collections.IList arr)
		{
			StringBuilder buf = new StringBuilder();
			for (int i = 0; i < arr.Count; ++i) 
			{
				object o = arr[i];
				buf.Append(o);			
				if ( i < arr.Count - 1) 
					buf.Append(' ');
			}

			return buf.ToString();
		}
		
	}
}
