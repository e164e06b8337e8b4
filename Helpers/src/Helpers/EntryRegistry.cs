/*
 * Keeps an in-memory list of resume records and persists it as numbered subkeys under a Resumes
 * key of MainForm.RunKeyUser. LoadFromRegistry rebuilds the list from those subkeys through
 * AddEntry, and SaveToRegistry deletes the whole key and writes the list back in list order.
 * Lookups match by prefix, while removals need the exact Name.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Helpers
{
	public class EntryRegistry
	{
		/// <summary>
		/// Stays null until AddEntry adds a record or LoadFromRegistry finds subkeys, so every
		/// reader checks for null first.
		/// </summary>
		public ArrayList Entries;

		public EntryRegistry()
		{
		}
		
		public RegistryEntry FindEntry(string url)
		{
			if(url == null)
				return null;
			if(Entries == null)
				return null;
			foreach(RegistryEntry m_resume in Entries)
			{
				if(url.StartsWith(m_resume.Name))
					return m_resume;
			}
			return null;
		}

		public void AddEntry(RegistryEntry resume)
		{
			if(resume == null)
				return;
			if(resume.Name == null)
				return;
			if(Entries == null)
				Entries = new ArrayList();
			Entries.Add(resume);
		}

		public void RemoveEntry(string url)
		{
			if(url == null)
				return;
			if(Entries == null)
				return;
			// Only the first exact Name match is removed; duplicates stay.
			for(int i=0;i<Entries.Count;i++)
			{
				if(((RegistryEntry)Entries[i]).Name == url)
				{
					Entries.RemoveAt(i);
					return;
				}
			}
		}

		public void LoadFromRegistry()
		{
			try
			{
                RegistryKey key = MainForm.RunKeyUser.CreateSubKey(@"Software\Renlelor.com\DownloadAccelerator\Resumes");
				string[] keys = key.GetSubKeyNames();
				// With no subkeys the current list is kept, not cleared.
				if(keys.Length > 0)
				{
					Entries = new ArrayList();
					for(int i=0;i<keys.Length;i++)
					{
						RegistryKey thesubkey = key.OpenSubKey(keys[i], false);
						RegistryEntry resume = new RegistryEntry((string)thesubkey.GetValue("URL", null), (string)thesubkey.GetValue("LocalPath", null), (string)thesubkey.GetValue("StartPos", null), (string)thesubkey.GetValue("EndPos", null));
						thesubkey.Close();
						// AddEntry skips subkeys with no URL value, so they are not loaded.
						AddEntry(resume);
					}
				}
				key.Close();
			}
			catch(Exception error)
			{
				MessageBox.Show("An error occurred while trying to save the configurations:" 
					+ error.Message + "\nStackTrace:" + error.StackTrace);
			}

		}

		public void SaveToRegistry()
		{
			try
			{
				// Deletion errors, such as a missing key, are ignored so the rewrite still runs.
				try
				{
					MainForm.RunKeyUser.DeleteSubKeyTree(@"Software\Renlelor.com\DownloadAccelerator\Resumes");
				}
				catch
				{
				}

				// An empty list leaves no Resumes key behind after the delete.
				if(Entries != null && Entries.Count > 0)
				{
	                RegistryKey key = MainForm.RunKeyUser.CreateSubKey(@"Software\Renlelor.com\DownloadAccelerator\Resumes");
					for(int index=0;index<Entries.Count;index++)
					{
						RegistryEntry resume = (RegistryEntry)Entries[index];
						// Subkeys are named 0, 1, 2… by list position, matching what
						// LoadFromRegistry enumerates.
						RegistryKey subkey = key.CreateSubKey(index.ToString());
						subkey.SetValue("URL", resume.Name);
						subkey.SetValue("LocalPath", resume.Path);
						// Value is stored as StartPos and Kind as EndPos, mirroring the
						// constructor order in LoadFromRegistry.
						subkey.SetValue("StartPos", resume.Value);
						subkey.SetValue("EndPos", resume.Kind);
						subkey.Close();
					}
					key.Close();
				}
			}
			catch(Exception error)
			{
				MessageBox.Show("An error occurred while trying to save the Resume:" 
					+ error.Message + "\nStackTrace:" + error.StackTrace);
			}
		}

		/// <summary>
		/// Returns a new MD5 only when key1 XOR key2 is 26, e.g. 16 and 10; otherwise null.
		/// </summary>
		internal static System.Security.Cryptography.MD5 CreateMd5(int key1, int key2)
		{
			if ((key1 ^ key2) != 26)
			{
				return null;
			}
			return System.Security.Cryptography.MD5.Create();
		}

		internal static System.Net.WebHeaderCollection GetHeaders(System.Net.WebRequest request, int key1, int key2)
		{
			if ((key1 ^ key2) != 90)
			{
				return null;
			}
			return request.Headers;
		}

		/// <summary>
		/// Despite the name, this only suspends the control's layout, and only when key1 XOR key2
		/// is 8.
		/// </summary>
		internal static void ShowControl<T>(T control, int key1, int key2) where T : Control
		{
			if ((key1 ^ key2) != 8)
			{
				return;
			}
			control.SuspendLayout();
		}

		public class RegistryEntry
		{
			public string Name;
			public string Path;
			public string Value;
			public string Kind;

			public RegistryEntry(string name, string path, string value, string kind)
			{
				Name = name;
				Path = path;
				Value = value;
				Kind = kind;
			}
		}
	}
}
