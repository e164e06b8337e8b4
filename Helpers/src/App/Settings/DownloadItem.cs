/*
 * Keeps one download's settings and progress as public fields and stores them in a numbered subkey
 * under MainForm2.AppRegistryKey. Open reads the saved values, Persist then rebuilds the chunk
 * list, and WriteFields and SaveChunks write them back. Chunks are held in Entries, sorted by
 * Start, and each one's range ends one byte before the next chunk starts. AddChunk, RemoveChunk
 * and the neighbour lookups all lock Entries, so worker threads can split or merge ranges while
 * other code reads them. The remaining methods close the response and thread, delete the file and
 * registry data, and format sizes, percent and status for display.
 */
using System.Collections;
using System.IO;
using System.Net;
using System.Threading;
using System;
using Microsoft.Win32;

namespace App.Settings
{
    /// <summary>
    /// Holds both the stored fields and live transfer objects (reader, dialog, thread, response);
    /// only the stored fields go through the registry.
    /// </summary>
    public class DownloadItem  // Data class for Download entry
    {
        /// <summary>
        /// Unit sizes used by FormatSize; each is a power of 1024.
        /// </summary>
        public const double BytesPerGigabyte = 1073741824;
        public const double BytesPerMegabyte = 1048576;
        public const double BytesPerKilobyte = 1024;
        public const string PointsLabel = "Pts";
        public string Title;
        public string Source;
        public string Category;
        public string Author;
        public string Comment;
        public string Tag;
        public string Description;
        public string Genre;
        public DownloadStatus Status;
        /// <summary>
        /// -1 means the total size is unknown; GetSizeText then returns an empty string and
        /// GetPercentText takes its fallback branch.
        /// </summary>
        public long Length = -1;
        public long ByteCount = 0;
        public string Alias = null;
        /// <summary>
        /// Default 2 matches the default Open uses when "Categories" is missing.
        /// </summary>
        public byte Priority = 2;
        public byte[] Thumbnail = null;
        public string RegistryPath;
        public string FilePath = null;
        public string Note = null;
        /// <summary>
        /// 0xFF means unset: WriteFields deletes "CompletionalAction" for it, and Open falls back
        /// to 0xFF, so the round trip keeps it unset.
        /// </summary>
        public byte Rating = 0xFF;
        public DateTime Created;
        public DateTime Modified;
        public string Location = null;
        public bool IsLocked = false;
        public TransferTask Reader = null;
        public ProgressDialog Connection = null;
        public Thread Worker = null;
        /// <summary>
        /// DownloadChunk objects sorted by Start; the list itself is the lock object for every
        /// chunk operation.
        /// </summary>
        public ArrayList Entries;
        public WebResponse Response = null;
        public bool IsRunning = false;
        public bool IsClosed = false;
        public bool IsPending = false;

        /// <summary>
        /// Written to the "Status" value as an int and cast back through byte on load.
        /// </summary>
        public enum DownloadStatus : byte { None, Completed, Shortcut, Folder, File2, Archive, Failed, Active };

        public DownloadItem()
        {
            // With no key given, a new unused numeric subkey name is reserved.
            Initialize(null);
        }

        /// <summary>
        /// Used by Open so the item keeps the subkey it was read from.
        /// </summary>
        public DownloadItem(string regKey)
        {
            Initialize(regKey);
        }

        private void Initialize(string regKey)
        {
            Entries = new ArrayList();
            // Created is set here and replaced by the stored value when the item comes from Open.
            Created = CaptionText.GetDate(440, 423);
            if (regKey == null) { this.RegistryPath = this.AllocateSlot(); return; }
            this.RegistryPath = regKey;
        }

        /// <summary>
        /// Aborts the worker once if it is blocked in a wait, sleep or join, then calls Abort again
        /// in any case; exceptions from either call are ignored and the reference is cleared.
        /// </summary>
        public void Stop()
        {
            if (Worker != null)
            {
                try
                {
                    if ((Worker.ThreadState & ThreadState.WaitSleepJoin) != 0)
                        Worker.Abort();
                }
                catch (Exception) { }

                try { Worker.Abort(); }
                catch (Exception) { }

                Worker = null;
            }
        }

        /// <summary>
        /// Returns -1 when "ClsTop" is missing or any exception occurs, such as a non-int value
        /// breaking the cast, so AllocateSlot then starts probing at "0".
        /// </summary>
        public int ReadStoredIndex()
        {
            try { return (int)MainForm2.AppRegistryKey.GetValue("ClsTop", -1); }
            catch (Exception)
            {
                return -1;
            }
        }

        public void StoreIndex(int ctp)
        {
            MainForm2.AppRegistryKey.SetValue("ClsTop", ctp);
        }

        /// <summary>
        /// Probes subkeys from the stored index plus one upward until a name is free. Example:
        /// ClsTop is 4 and subkeys "5" and "6" exist, so "5" and "6" are opened and closed, "7" is
        /// free, 7 is stored and "7" is returned.
        /// </summary>
        public string AllocateSlot()
        {
            RegistryKey subKey;
            int ctop = this.ReadStoredIndex();

            // The subkey is only probed, not created; the reserved name becomes a key only when
            // something later writes under RegistryPath.
            while ((subKey = MainForm2.AppRegistryKey.OpenSubKey("" + (++ctop), false)) != null)
                subKey.Close();

            // Storing the found index makes the next search start past it, even before this slot's
            // key exists.
            this.StoreIndex(ctop);

            return "" + ctop;
        }

        /// <summary>
        /// Rebuilds the chunk list from the stored starts and positions when keepSegments is set
        /// and the file is still on disk; otherwise it drops the "Security" subtree.
        /// </summary>
        private static void LoadChunks(RegistryKey rk, DownloadItem di, bool keepSegments)
        {
            RegistryKey rkdm;

            rkdm = rk.OpenSubKey(StringTable.DecodeString(typeof(MainForm.PassMode), 7, 606654108, 27), true);

            // No chunk subkey means nothing is saved, so the list stays as it is.
            if (rkdm == null) { return; }

            string[] vnames = rkdm.GetValueNames();

            if (vnames == null) { return; }

            if (keepSegments && File.Exists(di.FilePath))
            {
                // CreateSubKey opens the positions subkey or creates an empty one, so missing
                // positions fall back to the default passed to GetValue.
                RegistryKey rkpos = rkdm.CreateSubKey(TimedWebClient.DecodeString(23, 183007786, 3));

                for (int cnt = 0; cnt < vnames.Length; ++cnt)
                {
                    string vname = vnames[cnt];
                    DownloadChunk mr = new DownloadChunk();
                    mr.Start = Convert.ToInt64((string)rkdm.GetValue(vname, Shared.LookupString(1132629298, null, 6)));
                    mr.Position = Convert.ToInt64((string)rkpos.GetValue(vname, Shared.LookupString(1132629298, null, 6)));
                    // AddChunk assigns an index by count and sets End from neighbours; the stored
                    // value name then overwrites the index, so it must parse as a byte or Parse
                    // throws.
                    di.AddChunk(mr);
                    mr.Index = Byte.Parse(vname);
                }

                rkpos.Close();
                rkdm.Close();
            }
            else { rkdm.Close(); rk.DeleteSubKeyTree("" + "Security"); }
        }

        /// <summary>
        /// Returns null when the subkey is missing or any read fails, for example a stored value
        /// whose type breaks a cast. Missing values fall back to the defaults given in each
        /// GetValue call.
        /// </summary>
        public static DownloadItem Open(string regKey)
        {
            RegistryKey rk;

            try
            {
                rk = MainForm2.AppRegistryKey.OpenSubKey(regKey, true);

                if (rk == null) { return null; }

                DownloadItem di = new DownloadItem(regKey);

                di.Title = (string)rk.GetValue("" + "FileName", null);
                di.Source = (string)rk.GetValue("" + "OutFolder", null);
                di.Category = (string)rk.GetValue("" + "URL", null);
                di.Author = (string)rk.GetValue("" + "MD5", null);
                di.Comment = (string)rk.GetValue("" + "Speed", null);
                di.Tag = (string)rk.GetValue("" + "Proxy", null);
                di.Description = (string)rk.GetValue("" + "EncryptionKey", null);
                di.Genre = (string)rk.GetValue("" + "HashType", null);
                // Sizes are stored as strings and go through Shared.ResolveValue with -1 or 0 as
                // the fallback, mirroring the ToString writes in WriteFields.
                di.Length = (long)Shared.ResolveValue(rk.GetValue("" + "FileSizeBytes", "-1").ToString(), Shared.Channel.Primary, -1);
                di.ByteCount = (long)Shared.ResolveValue(rk.GetValue("" + "DownloadedBytes", "0").ToString(), Shared.Channel.Primary, 0);
                di.Priority = (byte)(int)rk.GetValue("" + "Categories", (int)2);
                di.IsLocked = Shared.IsNonZero((int)rk.GetValue("" + "FileExists", 0));
                di.Created = (DateTime)Shared.ResolveValue(rk.GetValue("" + "DateTimeStarted", CaptionText.GetDate(775, 792).ToString()).ToString(), Shared.Channel.Secondary, CaptionText.GetDate(749, 754));
                di.Modified = (DateTime)Shared.ResolveValue(rk.GetValue("" + "DateTimeCompleted", CaptionText.GetDate(188, 163).ToString()).ToString(), Shared.Channel.Secondary, CaptionText.GetDate(233, 246));
                di.Location = (string)rk.GetValue("" + "ExtendedStatus", null);
                // A missing "Status" gives 5, which is DownloadStatus.Archive.
                di.Status = (DownloadStatus)(byte)(int)rk.GetValue("" + "Status", (int)5);
                di.Note = (string)rk.GetValue("" + "UploadType", null);
                di.Alias = (string)rk.GetValue("" + "PostData", null);
                di.Thumbnail = (byte[])rk.GetValue("" + "ActiveMirrors", null);
                di.Rating = (byte)(int)rk.GetValue("" + "CompletionalAction", (int)0xFF);
                di.FilePath = (string)rk.GetValue("" + "FilePath", null);

                rk.Close();
                return di;
            }
            catch (Exception)
            { return null; }
        }

        /// <summary>
        /// Restores chunk data after Open. It does nothing if chunks are already loaded, so calling
        /// it again does not duplicate entries.
        /// </summary>
        public void Persist()
        {
            RegistryKey rk;

            try
            {
                if (Entries.Count != 0) { return; }

                rk = MainForm2.AppRegistryKey.OpenSubKey(this.RegistryPath, true);

                if (rk == null) { return; }

                // When this value is present, the stored chunks are not loaded and the transfer is
                // rebuilt from the file on disk instead.
                string oldFolder = (string)rk.GetValue(ConfigPanel.DecodeString(366546541, 2L, 5));
                bool keepSegments = true;

                if (oldFolder != null)
                {
                    rk.DeleteValue(ConfigPanel.DecodeString(366546542, 12L, 6), false);
                    // FilePath is built as the stored value, a separator string, Source and a
                    // suffix string, and the file's current length becomes the byte count.
                    this.FilePath = oldFolder + TimedWebClient.DecodeString(23, 183009262, 8) + this.Source + ExceptionMessages.DecodeString(1L, 315539237, 3);
                    this.ByteCount = DownloadWorker.GetFileLength(this.FilePath);

                    // A single chunk covers the whole file: Start keeps its default, End is Length
                    // - 1 and Position is how far the file already reaches.
                    DownloadChunk mr = new DownloadChunk();
                    mr.End = this.Length - 1;
                    mr.Position = this.ByteCount;
                    this.AddChunk(mr);

                    // False makes LoadChunks remove the "Security" subtree instead of reading
                    // stored segments.
                    keepSegments = false;
                }
                else
                {
                    this.FilePath = (string)rk.GetValue(UrlFetchForm.DecodeString(5, 1848152791, 10), null);
                }

                LoadChunks(rk, this, keepSegments);
                // ByteCount is replaced by what DownloadMenuForm.GetTotalSize returns for this
                // item once the chunks are in place.
                this.ByteCount = DownloadMenuForm.GetTotalSize(this);

                rk.Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Deleting on null means a later Open reads the GetValue default instead of a stale value;
        /// false keeps DeleteValue from throwing when the value is absent.
        /// </summary>
        public static void SetValueOrDelete(RegistryKey rk, string name, object value)
        {
            if (value != null)
                rk.SetValue(name, value);
            else
                rk.DeleteValue(name, false);
        }

        /// <summary>
        /// Writes one chunk's Start into "Mirrors" under its Index, creating the item key and
        /// subkey if needed, without touching other chunks.
        /// </summary>
        public void SaveChunkStart(DownloadChunk md)
        {
            RegistryKey rk;

            rk = MainForm2.AppRegistryKey.CreateSubKey(this.RegistryPath);
            if (rk == null) { return; }

            RegistryKey subk = rk.CreateSubKey("Mirrors");

            subk.SetValue(md.Index.ToString(), md.Start.ToString());
            subk.Close();
            rk.Close();
        }

        /// <summary>
        /// Writes every stored field; any exception is swallowed, so a failed save leaves no sign
        /// to the caller.
        /// </summary>
        public void WriteFields()
        {
            try
            {
                RegistryKey rk = MainForm2.AppRegistryKey.CreateSubKey(this.RegistryPath);

                if (rk == null) { return; }

                SetValueOrDelete(rk, "" + "FileName", Title);
                SetValueOrDelete(rk, "" + "OutFolder", Source);
                SetValueOrDelete(rk, "" + "URL", Category);
                SetValueOrDelete(rk, "" + "MD5", Author);
                SetValueOrDelete(rk, "" + "Speed", Comment);
                SetValueOrDelete(rk, "" + "Proxy", Tag);
                SetValueOrDelete(rk, "" + "EncryptionKey", Description);
                SetValueOrDelete(rk, "" + "HashType", Genre);
                // Numbers are saved as strings, which is why Open reads them back through ToString
                // and ResolveValue.
                rk.SetValue("" + "FileSizeBytes", Length.ToString());
                rk.SetValue("" + "DownloadedBytes", ByteCount.ToString());
                rk.SetValue("" + "Categories", (int)Priority);
                rk.SetValue("" + "FileExists", Shared.BoolToInt(IsLocked));
                SetValueOrDelete(rk, "" + "DateTimeStarted", Created.ToString());
                SetValueOrDelete(rk, "" + "DateTimeCompleted", Modified.ToString());
                SetValueOrDelete(rk, "" + "ExtendedStatus", Location);
                SetValueOrDelete(rk, "" + "Status", (int)Status);

                // FilePath is only written, never deleted, so a null FilePath leaves any earlier
                // stored path in place.
                if (this.FilePath != null)
                    rk.SetValue("" + "FilePath", this.FilePath);

                SetValueOrDelete(rk, "" + "UploadType", this.Note);
                SetValueOrDelete(rk, "" + "PostData", this.Alias);
                SetValueOrDelete(rk, "" + "ActiveMirrors", Thumbnail);

                if (Rating != 0xFF)
                    rk.SetValue("" + "CompletionalAction", (int)Rating);
                else
                    rk.DeleteValue("" + "CompletionalAction", false);

                rk.Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Inserts a chunk in Start order and splits ranges so they stay contiguous. Example:
        /// Length 1000 with one chunk at Start 0; adding Start 500 inserts at position 1, sets the
        /// first chunk's End to 499 and the new chunk's End to 999.
        /// </summary>
        public void AddChunk(DownloadChunk md)
        {
            lock (Entries)
            {
                // The same object is never added twice; a different chunk with an equal Start is
                // still inserted, after the existing one.
                if (Entries.Contains(md)) { return; }

                int pos = -1;
                // The index is count + 1 before insertion, so indexes run 1..Count as long as
                // RemoveChunk renumbers on removal.
                md.Index = this.NextIndex();

                for (int cnt = 0; cnt < Entries.Count; cnt++)
                {
                    if (md.Start < ((DownloadChunk)Entries[cnt]).Start)
                    {
                        Entries.Insert(cnt, md);
                        pos = cnt;
                        break;
                    }
                }

                if (pos == -1)
                {
                    Entries.Add(md);

                    pos = Entries.Count - 1;
                }

                if (pos > 0)
                    ((DownloadChunk)Entries[pos - 1]).End = md.Start - 1;

                // The last chunk always runs to the final byte, Length - 1; with Length -1 that
                // gives End -2.
                if (pos + 1 == Entries.Count)
                    md.End = Length - 1;
                else
                    md.End = ((DownloadChunk)Entries[pos + 1]).Start - 1;

                ChartPanel.ComputeBarHeight(md, this);
            }
        }

        /// <summary>
        /// Returns null when md is not in the list or is the last chunk.
        /// </summary>
        public DownloadChunk GetNextChunk(DownloadChunk md)
        {
            int lcnt;

            DownloadChunk mr;

            lock (Entries)
            {
                lcnt = Entries.IndexOf(md);

                if (lcnt > -1 && lcnt < Entries.Count - 1)
                    mr = (DownloadChunk)Entries[lcnt + 1];
                else
                    mr = null;
            }

            return mr;
        }

        /// <summary>
        /// Returns null when md is first or not in the list.
        /// </summary>
        public DownloadChunk GetPreviousChunk(DownloadChunk md)
        {
            int lcnt;
            DownloadChunk retM = null;

            lock (Entries)
            {
                lcnt = Entries.IndexOf(md);
                if (lcnt > 0)
                    retM = (DownloadChunk)Entries[lcnt - 1];
            }

            return retM;
        }

        /// <summary>
        /// Example: with 3 chunks it returns 4.
        /// </summary>
        public byte NextIndex()
        {
            byte retVal;

            lock (Entries)
            {
                retVal = (byte)Entries.Count;
                retVal++;
            }

            return retVal;
        }

        /// <summary>
        /// Rewrites all chunks: "Mirrors" is deleted and recreated, so chunks removed from the list
        /// do not linger. Each chunk's Start is stored under its Index, and its Position under the
        /// same name in a subkey.
        /// </summary>
        public void SaveChunks()
        {
            DownloadChunk d;

            RegistryKey rk = null;
            RegistryKey subk;
            RegistryKey posk;

            lock (Entries)
            {
                rk = MainForm2.AppRegistryKey.CreateSubKey(this.RegistryPath);

                if (rk == null) { return; }

                rk.DeleteSubKeyTree("" + "Mirrors", false);

                subk = rk.CreateSubKey("" + "Mirrors");
                posk = subk.CreateSubKey(TimedWebClient.DecodeString(29, 183007788, 5));

                foreach (object obj in Entries)
                {
                    d = (DownloadChunk)obj;
                    subk.SetValue(d.Index.ToString(), d.Start.ToString());
                    posk.SetValue(d.Index.ToString(), d.Position.ToString());
                }

                posk.Close();
                subk.Close();
                rk.Close();
            }
        }

        /// <summary>
        /// Gives the removed chunk's range to a neighbour so no bytes are left uncovered, closes
        /// the gap in indexes, and saves the list.
        /// </summary>
        public void RemoveChunk(DownloadChunk md)
        {
            lock (Entries)
            {
                DownloadChunk prev = GetPreviousChunk(md);
                DownloadChunk next = this.GetNextChunk(md);

                // The previous chunk takes over by extending its End; only the first chunk hands
                // its range forward by moving the next chunk's Start back.
                if (prev != null)
                    prev.End = md.End;
                else if (next != null)
                    next.Start = md.Start;

                Entries.Remove(md);

                // Example: indexes 1, 2, 3; removing 2 leaves 1 and 3, and 3 becomes 2, so
                // NextIndex stays consistent.
                for (int cnt = 0; cnt < Entries.Count; cnt++)
                {
                    DownloadChunk mr = (DownloadChunk)Entries[cnt];
                    if (mr.Index > md.Index)
                        mr.Index--;
                }

                // SaveChunks locks Entries again; Monitor locks are re-entrant on the same thread,
                // so this nested lock does not block.
                SaveChunks();
            }
        }

        /// <summary>
        /// Status cases in the switch return directly; IsPending is only checked for None, Shortcut
        /// and Archive, and it takes precedence over the Archive text.
        /// </summary>
        public string GetStatusText()
        {
            switch (Status)
            {
                // Folder status has two texts, chosen by whether a reader exists and reports busy.
                case DownloadStatus.Folder: return (Reader != null && Reader.IsBusy() ? StringLookup.DecodeString(null, 7, 1524088758, null) : Shared.LookupString(1132628331, null, 8));
                case DownloadStatus.File2: return RegistryBackup.LookupString(2036989463, 'á', 1, typeof(FormActions));
                case DownloadStatus.Active: return StringLookup.DecodeString(null, 3, 1524088704, null);
                case DownloadStatus.Completed: return RegistryBackup.LookupString(2036989445, 'B', 7, typeof(MainForm.PassMode));
                case DownloadStatus.Failed: return StringLookup.DecodeString(null, 6, 1524088732, null);
            }

            if (IsPending) { return Shared.LookupString(1132628309, null, 5); }

            if (Status == DownloadStatus.Archive) { return ToolBarController.DecodeString(8, 1264502265, typeof(StatusTextSource)); }

            return TimedWebClient.DecodeString(26, 183009183, 5);
        }

        /// <summary>
        /// Clears the file and the "Security" subtree, drops all chunks and the open response, and
        /// marks the item not running, so the transfer can start over with an unknown size.
        /// </summary>
        public void Reset()
        {
            ByteCount = 0;
            Genre = null;
            Location = null;
            Length = -1;

            // ClearState deletes the file at FilePath, so FilePath must still point to the old
            // file at this point.
            this.ClearState();
            Entries.Clear();

            this.CloseResponse();

            IsRunning = false;

            // Reset always ends in Completed status, not None.
            Status = DownloadStatus.Completed;
        }

        /// <summary>
        /// Close errors are ignored and the reference is cleared either way, so calling this twice
        /// is harmless.
        /// </summary>
        public void CloseResponse()
        {
            if (Response != null)
            {
                try
                {
                    Response.Close();
                }
                catch { }

                Response = null;
            }
        }

        /// <summary>
        /// Removes the item's whole subkey; failures such as a missing key are ignored.
        /// </summary>
        public void DeleteRegistryEntry()
        {
            try
            {
                MainForm2.AppRegistryKey.DeleteSubKeyTree(this.RegistryPath);
            }
            catch { }
        }

        public void ClearState()
        {
            this.DeleteFile();
            this.CloseKey();
        }

        protected void DeleteFile()
        {
            if (File.Exists(this.FilePath))
            {
                File.Delete(this.FilePath);
            }
        }

        /// <summary>
        /// Despite the name, deletes the item's "Security" subtree; it returns quietly when the
        /// item key is missing.
        /// </summary>
        public void CloseKey()
        {
            RegistryKey regk;

            regk = MainForm2.AppRegistryKey.OpenSubKey(this.RegistryPath, true);

            if (regk == null)
            {
                return;
            }

            try
            {
                regk.DeleteSubKeyTree("" + "Security");
            }
            catch { }

            regk.Close();
        }

        /// <summary>
        /// Uses strict greater-than, so exactly 1024 prints "1024 B"; 1536 gives 1.5 KB. Values are
        /// rounded to three decimals. Only -1 gives an empty string; other negatives print as
        /// bytes.
        /// </summary>
        public static string FormatSize(long size)
        {
            if (size > DownloadItem.BytesPerGigabyte) { return Math.Round(size / DownloadItem.BytesPerGigabyte, 3) + ""+" GB"; }
            if (size > DownloadItem.BytesPerMegabyte) { return Math.Round(size / DownloadItem.BytesPerMegabyte, 3) + ""+" MB"; }
            if (size > DownloadItem.BytesPerKilobyte) { return Math.Round(size / DownloadItem.BytesPerKilobyte, 3) + ""+" KB"; }
            if (size == -1) { return ""; }

            return size + ""+" B";
        }

        public string GetSizeText()
        {
            return FormatSize(Length);
        }

        public string GetByteText()
        {
            // Zero bytes shows blank rather than "0 B".
            if (ByteCount == 0) { return ""+""; }

            return FormatSize(ByteCount);
        }

        /// <summary>
        /// Unknown or zero length returns a fixed fallback text. Otherwise, for example, 250 of
        /// 1000 bytes gives 0.25 and prints "25%".
        /// </summary>
        public string GetPercentText()
        {
            if (Length <= 0) { return UrlFetchForm.DecodeString(2, 1848154111, 15); }

            // The ratio is rounded to five decimals before scaling, so the result keeps at most
            // three decimals after multiplying by 100.
            double dp = Math.Round(((double)ByteCount) / ((double)Length), 5) * 100.0;

            return dp.ToString() + "%";
        }


        public string GetCreatedText()
        {
            return Created.ToString();
        }

        public string GetModifiedText()
        {
            // An unset DateTime has year 1, so a never-completed item shows blank instead of that
            // default date.
            if (Modified.Year > 1800) { return Modified.ToString(); }

            return ""+"";
        }
    }
}
