/*
 * Picks up text files from a folder under the local application data directory, parses each into
 * records, deletes it, and passes the result to the main form. ProcessAll lists the folder and
 * sends each path through TryProcessFile, which skips null or missing paths before calling
 * ProcessFile. ProcessFile opens the file exclusively and reads it with ReadRecords, which relies
 * on ParseMode and GetValue. It then closes and deletes the file through CloseAndDelete before
 * using the records. One record becomes a single DownloadItem; any other count goes to
 * MainForm6.Open, and a form is created and run when no owner is given.
 */
#pragma warning disable 1591

namespace App.Settings
{
	internal static partial class FileStorage
	{
		public static readonly string AppDataPath;
		
		/// <summary>
		/// OptionsPanel.EnsureResolverHooked is called before the path is built. The decoded suffix
		/// is joined by plain concatenation, so any path separator has to come from the suffix
		/// itself.
		/// </summary>
		static FileStorage()
		{
			OptionsPanel.EnsureResolverHooked();
			AppDataPath = RegistryAccess.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData, 419, 'ǝ') + RegistrySubkeyNames.Decode(null, 5, 1524085733, null);
		}
		
		public static void TryProcessFile(MainForm owner, string path)
		{
			
			// Every exception is swallowed, so one bad file cannot stop the loop in ProcessAll.
			try
			{
				
				if (path == null)
					return;
				if (!FileListModel.FileListItem.FileExists<string>(path, 414, 'ǹ'))
					return;
				ProcessFile(owner, path);
			}
			catch
			{	}
			
			return;
			
		}
		
		public static void ProcessAll(MainForm owner)
		{
			
			try
			{
				
				// A missing folder is not an error; the method just returns.
				if (!Md5Helper.DirectoryExists<string>(AppDataPath, 'Δ', 963))
					return;
				object found = CategoryForm.GetFiles<string, string>(AppDataPath, RegistryBackup.LookupString(2036986290, '\u0087', 6, typeof(DateFactory.DateKind)), 804, 848);
				string[] files = found as string[];
				
				for (int i = 0; i < ((string[])found).Length; i++)
				{
					object file = files[i];
					TryProcessFile(owner, file as string);
				}
			}
			catch
			{	}
		}
		
		/// <summary>
		/// FileShare.None makes the open fail while any other handle is open on the file. Any
		/// exception gives null, and ProcessFile then skips the file.
		/// </summary>
		public static System.IO.FileStream OpenExclusive(string path)
		{
			
			try
			{
				return new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
			}
			catch (System.Exception)
			{
				return null;
			}
		}
		
		/// <summary>
		/// The value is everything after the first '=', left untrimmed, so "a=b=c" gives "b=c".
		/// With no '=', IndexOf returns -1 and adding 1 gives 0, so the whole line is returned. If
		/// the trimmed value equals the decoded marker string, the result is null.
		/// </summary>
		private static string GetValue(string line)
		{
			object value = ExceptionMessages.Substring<string>(line, AppSettings.IndexOfChar<string>(line, '=', 807, '\u0347') + 1, 678, 745);
			
			if (RangeSlicer.Trim<string>((string)value, 682, 753).Equals(UrlFetchForm.DecodeString(0, 1848154109, 1)))
				return null;
			return value as string;
		}
		
		/// <summary>
		/// The trimmed line is parsed as a byte and cast to ParseMode2 without a range check. Text
		/// that is not a number or is above 255 throws, and the catch returns Default.
		/// </summary>
		public static ParseMode2 ParseMode(string line)
		{
			
			try
			{
				string trimmed = RangeSlicer.Trim<string>(line, 908, 983);
				byte value = BrowserCookieImporter.ParseByteValue<string>(trimmed, 'ʲ', '˄');
				
				return (ParseMode2)value;
			}
			catch
			{	}
			
			return ParseMode2.Default;
			
		}
		
		/// <summary>
		/// The first line is the mode header. Every later line is trimmed and matched against the
		/// known prefixes. In Shared mode, comment, note and url lines write the ref values instead
		/// of the current record, and a later line overwrites an earlier one.
		/// </summary>
		public static System.Collections.ArrayList ReadRecords(System.IO.FileStream stream, ref ParseMode2 mode, ref string sharedComment, ref string sharedNote, ref string sharedUrl)
		{
			System.IO.StreamReader reader = new System.IO.StreamReader(stream);
			System.Collections.ArrayList records = new System.Collections.ArrayList();
			string title = null, author = null, comment = null, note = null, size = null, url = null;
			string line = ControlHelper.ReadLine<System.IO.TextReader>(reader, 186, 168);
			
			if (line != null)
				mode = ParseMode(line);
			
			while ((line = reader.ReadLine()) != null)
			{
				line = RangeSlicer.Trim<string>(line, 396, 471);
				
				// A separator line closes the current record only when a title has been set.
				// Fields read after the last separator are never added, so each record must end
				// with a separator line.
				if (RuleCollection.CompareStrings<string, string>(line, UrlFetchForm.DecodeString(4, 1848154105, 9), 623, 527))
				{
					if (title != null)
					{
						// size is stored in Note and url in Tag; ProcessFile reads them back under
						// those names.
						MainForm6.FileEntry record = new MainForm6.FileEntry(title, author) { Detail = comment, Extra = note, Note = size, Tag = url };
						BaseForm.AddToList<object, System.Collections.ArrayList>(records, record, 858, '\u0301');
						title = null;
						author = null;
						comment = null;
						note = null;
						size = null;
						url = null;
					}
				}
				else if (ContainsHelper.StartsWith<string, string>(line, StringTable.DecodeString(typeof(ShellFileInfo.ShellFileInfoFlags), 0, 606651293, 30), 254, 191))
					title = GetValue(line);
				else if (ContainsHelper.StartsWith<string, string>(line, RegistrySubkeyNames.Decode(null, 6, 1524085743, null), 608, 545))
					author = GetValue(line);
				else if (ContainsHelper.StartsWith<string, string>(line, TimedWebClient.DecodeString(15, 183006918, 8), 936, 1001))
				{
					string value = GetValue(line);
					
					if (mode == ParseMode2.Shared)
						sharedComment = value;
					else
						comment = value;
				}
				else if (ContainsHelper.StartsWith<string, string>(line, RegistrySubkeyNames.Decode(null, 1, 1524088615, null), 487, 422))
				{
					string value = GetValue(line);
					
					if (mode == ParseMode2.Shared)
						sharedNote = value;
					else
						note = value;
				}
				else if (ContainsHelper.StartsWith<string, string>(line, ExceptionMessages.Decode(10L, 315539136, 5), 420, 485))
					size = GetValue(line);
				else if (line.StartsWith(ExceptionMessages.Decode(5L, 315538867, 3)))
				{
					string value = GetValue(line);
					
					if (mode == ParseMode2.Shared)
						sharedUrl = value;
					else
						url = value;
				}
			}
			
			return records;
		}
		
		/// <summary>
		/// The stream is closed before the delete, because the exclusive handle would otherwise
		/// block File.Delete. Each step has its own catch, so a failed close still lets the delete
		/// run.
		/// </summary>
		private static void CloseAndDelete(System.IO.FileStream stream, string path)
		{
			
			try
			{
				if (stream != null)
					DateFactory.CloseStream<System.IO.Stream>(stream, 'ʛ', '˟');
			}
			catch
			{	}
			
			try
			{
				if (FileListModel.FileListItem.FileExists<string>(path, 363, 'Č'))
					System.IO.File.Delete(path);
			}
			catch
			{	}
		}
		
		private static void ProcessFile(MainForm owner, string path)
		{
			object opened = OpenExclusive(path);
			
			if (opened as System.IO.FileStream == null)
				return;
			
			ParseMode2 mode = ParseMode2.Default;
			string sharedComment = null, sharedNote = null;
			string sharedUrl = null;
			object records = ReadRecords(opened as System.IO.FileStream, ref mode, ref sharedComment, ref sharedNote, ref sharedUrl);
			// The file is deleted right after reading and before any record is used, so a later
			// ProcessAll does not pick it up again.
			CloseAndDelete(opened as System.IO.FileStream, path);
			
			if (LayoutPositioner.ArrayListHelper.GetCount<System.Collections.ArrayList>(records as System.Collections.ArrayList, 'Ţ', 262) == 1)
			{
				object record = EncodingConverter.GetItem<System.Collections.ArrayList>(records as System.Collections.ArrayList, 0, '¶', '\u0086');
				object item = new DownloadItem();
				(item as DownloadItem).Name = ((MainForm6.FileEntry)record).Key;
				(item as DownloadItem).Creator = ((MainForm6.FileEntry)record).Value;
				((DownloadItem)item).Summary = ((MainForm6.FileEntry)record).Detail;
				((DownloadItem)item).Hash = ((MainForm6.FileEntry)record).Extra;
				(item as DownloadItem).Offset = MainForm6.FileEntry.ParseLongOrDefault(((MainForm6.FileEntry)record).Note);
				
				// Tag is appended to Owner, and ParseEntry then fills Caption and Icon from the
				// combined Owner and the Tag.
				if (((MainForm6.FileEntry)record).Tag != null)
				{
					string source = (item as DownloadItem).Owner;
					(item as DownloadItem).Owner = BrowserScanner.ConcatStrings<string, string>(source, ((MainForm6.FileEntry)record).Tag, 121, 15);
					MainForm6.ParseEntry((item as DownloadItem).Owner, ((MainForm6.FileEntry)record).Tag, ref (item as DownloadItem).Caption, ref (item as DownloadItem).Icon);
				}
				
				bool handled = false, cancelled = false;
				// The item is dropped if TryAdvance returns false or sets cancelled.
				if (!MainForm.TryAdvance((DownloadItem)item, (ItemTypeHelper.ItemKind)mode, out handled, owner, ref cancelled))
					return;
				if (cancelled)
					return;
				
				bool createdForItem = false;
				// With no owner, a form is created for this item and only run after
				// ProcessDownloads has queued the item on it.
				if (owner == null)
				{
					owner = MainForm.CreateForm(false);
					createdForItem = true;
				}
				owner.ProcessDownloads((DownloadItem)item, (ItemTypeHelper.ItemKind)mode, false);
				
				if (createdForItem)
					MainForm.RunForm(owner, false, null);
				return;
			}
			
			// Zero records stop here only in Queue mode. In other modes MainForm6.Open is still
			// called, so the shared values are passed on even without records.
			if (LayoutPositioner.ArrayListHelper.GetCount<System.Collections.ArrayList>(records as System.Collections.ArrayList, '\u0084', 224) <= 0 && mode == ParseMode2.Queue)
				return;
			
			bool created = false;
			
			if (owner == null)
			{
				owner = MainForm.CreateForm(false);
				created = true;
			}
			// Queue mode selects ConnectionMode.Second; every other mode selects First.
			if (mode == ParseMode2.Queue)
				MainForm6.Open(MainForm6.ConnectionMode.Second, sharedComment, sharedNote, sharedUrl, records as System.Collections.ArrayList, owner);
			else
				MainForm6.Open(MainForm6.ConnectionMode.First, sharedComment, sharedNote, sharedUrl, records as System.Collections.ArrayList, owner);
			
			if (created)
				MainForm.RunForm(owner, false, null);
		}
	}
}
#pragma warning restore 1591
