using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App.Settings
{
	public class FileLineProcessor
	{
		public static void ProcessSettingsFile(String dir)
		{
			try
			{
				String sFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\x005cDownload Accelerator Manager" + "\x005c" + "Download_Counter";
				if ( Directory.Exists(sFolderPath) )
				{
					String [] files = Directory.GetFiles(sFolderPath, "*.log");
					int length;
					if ( files != null )
					{
						length = files.Length;
						if ( length > 0 )
						{
							foreach ( String sNextFile in files )
							{
								// Each .log file is paired with a settings file named from its
								// full path plus a suffix. Only pairs that exist are rewritten.
								String sSettingsFile = sNextFile + TimedWebClient.DecodeString(3, 183008096, 1);
								if ( File.Exists(sSettingsFile) )
								{
									ReplaceTextInFile(sSettingsFile, dir);
								}
							}
						}
					}
				}
			}
			catch { }
		}

		public static void ReplaceTextInFile(String fileName, String dir)
		{
			try
			{
				StreamReader sr = new StreamReader(fileName);
				String sLine = null;
				StringBuilder sb = new StringBuilder();
				bool hasChanged = false;

				String findStr = ToolBarController.DecodeString(0, 1264501245, typeof(ByteLookup)) + dir + '\x005c';
				String marker = ExceptionMessages.DecodeString(2L, 315537901, 4);

				// Each line containing the marker is replaced whole, not just the marker text. All
				// lines are written back with CRLF whatever the file used.
				while ( (sLine = sr.ReadLine()) != null )
				{
					if ( sLine.Contains(marker) )
					{
						sLine = findStr;
						hasChanged = true;
					}
					sb.Append( sLine );
					sb.Append( "\x000d\x000a" );
				}

				sr.Close();

				// If no line matched, the new line is added at the end. A buffer of four
				// characters or fewer gets nothing added.
				if ( !hasChanged )
				{
					// The buffer always ends in CRLF here, so a line feed three characters back
					// means the last line was empty. The new line then goes into that empty line
					// instead of adding another.
					if ( sb.Length > 4 && sb[sb.Length - 1] == '\x000a' )
					{
						if ( sb[sb.Length - 3] == '\x000a' )
						{
							sb.Insert( sb.Length - 2, findStr );
						}
						else
						{
							sb.Append(findStr);
							sb.Append( "\x000d\x000a" );
						}
					}
				}

				StreamWriter sw = new StreamWriter(fileName, false);
				sw.Write( sb.ToString() );
				sw.Flush();
				sw.Close();
			}
			catch { }
		}

		public static void ReplaceLinesInFile(String fileName, String findText, String replaceText)
		{
			try
			{
				StreamReader sr = new StreamReader(fileName);
				String sLine = null;
				StringBuilder sb = new StringBuilder();

				while ( (sLine = sr.ReadLine()) != null )
				{
					// Only the first match on each line is replaced. An empty findText matches at
					// index 0, so replaceText is put before every line.
					int index = sLine.IndexOf(findText);
					if ( index != -1 )
					{
						String sOriginal = sLine;
						sLine = sLine.Substring(0, index) + replaceText;
						if ( index + findText.Length < sOriginal.Length )
						{
							sLine = sLine + sOriginal.Substring(index + findText.Length);
						}
					}
					sb.Append( sLine );
					sb.Append( StringLookup.DecodeString(null, 0, 1524087776, null) );
				}

				sr.Close();

				StreamWriter sw = new StreamWriter(fileName, false);
				sw.Write( sb.ToString() );
				sw.Flush();
				sw.Close();
			}
			catch { }
		}

		public FileLineProcessor()
		{

		}

		static FileLineProcessor()
		{
			OptionsPanel.EnsureResolverHooked();
		}

		internal static DialogResult ShowFormDialog<T0>(T0 form, char key1, char key2) where T0 : Form
		{
			// The dialog is shown only when the two keys XOR to 102. Otherwise None is returned
			// without showing it.
			if ( (key1 ^ key2) - 102 == 0 )
			{
				return form.ShowDialog();
			}
			return DialogResult.None;
		}

		internal static void ConfigureTextBox<T0>(T0 textBox, bool readOnly, int key1, int key2) where T0 : TextBoxBase
		{
			if ( (key1 ^ key2) - 107 == 0 )
			{
				textBox.ReadOnly = readOnly;
			}
		}

		internal static bool IsUriDifferent<T0, T1>(T1 first, T0 second, int key1, int key2) where T0 : Uri where T1 : Uri
		{
			if ( (key1 ^ key2) - 123 == 0 )
			{
				return first != second;
			}
			// A key mismatch reports the URIs as different without comparing them.
			return true;
		}

		internal static void SetListViewAlignment<T0>(T0 listView, ListViewAlignment alignment, short key1, short key2) where T0 : ListView
		{
			if ( (key2 ^ key1) - 91 == 0 )
			{
				listView.Alignment = alignment;
			}
		}

		[StructLayout(LayoutKind.Auto)]
		internal struct FormControls
		{
			internal System.Windows.Forms.Label titleLabel;
			internal System.Windows.Forms.TextBox inputBox;
			internal System.Windows.Forms.CheckBox enabledCheckBox;
			internal System.ComponentModel.Container components;
			internal System.Windows.Forms.Button okButton;
			internal System.Windows.Forms.Label statusLabel;
			internal System.Windows.Forms.Button cancelButton;
		}
	}
}
