/*
 * Keeps one download's settings and its list of byte-range segments, and saves both under a
 * numbered subkey of MainForm.RunKeyMachine. The key name comes from FindFreeKeyName, which
 * advances a stored counter. Load reads the fields but not the segments. SaveItem then fills Items
 * from the segment subtree, and SaveFields, WriteSegment and WriteSegments write them back.
 * Segment edits and registry writes all lock Items. The status, size, progress and time methods
 * turn the fields into display text.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading;
using Microsoft.Win32;

namespace Helpers {
public class DownloadItem {
        // Fields the connection worker (FileDownloader) uses; not saved with the record.
        public byte[] PostData;
        public string UserAgent;
        public bool HasAddress;
        public string ConnectionInfo;
        public bool ForceRange;
        public Notifier CompletionNotifier;

        /// <summary>
        /// Holds a semaphore that starts at zero, so a Wait blocks until something calls Release.
        /// </summary>
        public class Notifier {
            public Semaphore Waiter = new Semaphore(0, int.MaxValue);
        }

        // Clears a finished item's saved record (DownloadsForm2 "clear completed").
        public void ClearSavedRecord() {
            DeleteRegistryKeys();
        }

        /// <summary>
        /// Returns Checked only when key1 XOR key2 is 49; any other pair returns false without
        /// reading the item.
        /// </summary>
        internal static bool IsMenuChecked<T0>(T0 menuItem, int key1, char key2) where T0 : System.Windows.Forms.MenuItem
        {
            if ((key1 ^ key2) != 49)
            {
                return false;
            }
            return menuItem.Checked;
        }

        /// <summary>
        /// Sets Enabled only when key1 XOR key2 is 111; any other pair leaves the item unchanged.
        /// </summary>
        internal static void SetMenuEnabled<T0>(T0 menuItem, bool enabled, int key1, int key2) where T0 : System.Windows.Forms.MenuItem
        {
            if ((key1 ^ key2) != 111)
            {
                return;
            }
            menuItem.Enabled = enabled;
        }

/// <summary>
/// These are 2^30, 2^20 and 2^10, the divisors FormatSize uses.
/// </summary>
public
const double GigabyteDivisor=1073741824.0; public
const double MegabyteDivisor=1048576.0; public
const double KilobyteDivisor=1024.0; public
const string PtsLabel="Pts";
public string Name;
public string Owner;
public string Group;
public string Creator;
public string Summary;
public string Publisher;
public string Source;
public string Tags;
/// <summary>
/// FileSegment objects kept sorted by Start; this list is also the lock for every segment change
/// and registry write of this item.
/// </summary>
public ArrayList Items;
/// <summary>
/// Bytes downloaded so far, saved as a string; SaveItem recomputes it from the segments through
/// DownloadMenuForm.GetTotalSize.
/// </summary>
public long Size;
public bool IsResumable;
public bool IsVerified;
public DateTime StartTime;
public DateTime EndTime;
public string Comment;
public DownloadWorker2 Connection;
public ProgressDialog WorkQueue;
public Thread Worker;
public DownloadState State;
public string Caption;
public byte[] Icon;
public string KeyName;
public string LocalPath;
public string Hash;
public WebResponse Response;
public bool IsStopping;
public bool IsBusy;
/// <summary>
/// Total length, where -1 means unknown; the last segment's End is set to Offset-1.
/// </summary>
public long Offset=-1;
public byte Priority=2;
/// <summary>
/// 255 means unset: SaveFields deletes the saved value instead of writing it.
/// </summary>
public byte Rank=255;

static DownloadItem() {
Record.Initialize();
}

public DownloadItem() {
Initialize(null);}

public DownloadItem(string keyName) {
Initialize(keyName);}

/// <summary>
/// Aborts only a thread blocked in wait, sleep or join; any other thread is joined until it ends.
/// Errors from both calls are ignored, and Worker is cleared either way.
/// </summary>
public void StopWorker() {
if (Worker!=null) {
try {
if ((Worker.ThreadState & ThreadState.WaitSleepJoin)!=0) Worker.Abort();
} catch ( Exception) {}
try {
Worker.Join();
} catch ( Exception) {}
Worker=null;
}
}

/// <summary>
/// Without a key name, the item claims the next free number, which also advances the stored
/// counter.
/// </summary>
void Initialize(string keyName) {
Items=new ArrayList();
StartTime=DateTime.Now;
if (keyName!=null)
  KeyName=keyName;
else
  KeyName=FindFreeKeyName();
}

/// <summary>
/// Falls back to -1 when "Unique" is missing or not an int, so the first key found free is "0".
/// </summary>
public int GetExitCode() {
try {
return (int)MainForm.RunKeyMachine.GetValue("Unique",-1);
}
catch ( Exception) {
return -1;
}
}

public void SetExitCode(int value) {
MainForm.RunKeyMachine.SetValue("Unique",value);
}

/// <summary>
/// Example: the counter is 4 and subkeys 5 and 6 exist. The loop probes 5, 6 and 7, stores 7 and
/// returns "7". The counter only rises here, so a deleted item's number is not handed out again.
/// </summary>
public string FindFreeKeyName() {
int index=GetExitCode();
RegistryKey key;
while ((key=MainForm.RunKeyMachine.OpenSubKey((++index).ToString(),false))!=null) key.Close();
SetExitCode(index);
return index.ToString();
}

/// <summary>
/// The first subkey holds each segment's Start, named by its Mode number. Its child holds
/// Downloaded under the same names. If the local file is gone or keepExisting is false, the whole
/// segment tree is deleted instead.
/// </summary>
static void LoadSegments(RegistryKey key, DownloadItem item, bool keepExisting) {
RegistryKey starts=key.OpenSubKey(ProfileEditorForm.Decode(1869460900,3L,2,null),true);
string[] names=starts!=null ? starts.GetValueNames() : null;
if (names==null) return;
if (keepExisting && File.Exists(item.LocalPath)) {
RegistryKey ends=starts.CreateSubKey(SettingsStore.DecodeString(2119982221,null,8,0));
for (int i=0;i<names.Length;i++) {
FileSegment segment=new FileSegment();
segment.Start=long.Parse((string)starts.GetValue(names[i],ChangeTracker.DecodeString(2104074323,4,null,'è')));
segment.Downloaded=long.Parse((string)ends.GetValue(names[i],ChangeTracker.DecodeString(2104074335,8,null,'û')));
item.AddSegment(segment);
// Set after AddSegment because AddSegment overwrites Mode with GetNextIndex; this puts back the
// saved number.
segment.Mode=byte.Parse(names[i]);
}
ends.Close();
starts.Close();
return;
}
starts.Close();
key.DeleteSubKeyTree(ProfileEditorForm.Decode(1869460900,3L,2,null));
}

/// <summary>
/// Returns null if the key is missing or any read throws, for example a value of an unexpected
/// type. Offset and Size are stored as strings and fall back to -1 and 0. Segments are loaded later
/// by SaveItem.
/// </summary>
public static DownloadItem Load(string keyName) {
try {
RegistryKey key=MainForm.RunKeyMachine.OpenSubKey(keyName,true);
if (key==null) return null;
DownloadItem self=new DownloadItem(keyName);
self.Name=(string)key.GetValue("SaveLocation",null);
self.Owner=(string)key.GetValue("TempDir",null);
self.Group=(string)key.GetValue("HashFileName",null);
self.Creator=(string)key.GetValue("HashLocation",null);
self.Summary=(string)key.GetValue("HashUrl",null);
self.Publisher=(string)key.GetValue("Size",null);
self.Source=(string)key.GetValue("DamFileName",null);
self.Tags=(string)key.GetValue("DamUniqueName",null);
long offset;
if (!long.TryParse(key.GetValue("DamProperSVInt",ChangeTracker.DecodeString(2104075777,4,null,'\u0016')).ToString(),out offset)) offset=-1;
self.Offset=offset;
long size;
if (!long.TryParse(key.GetValue("DownloadedBytes",ChangeTracker.DecodeString(2104074321,6,null,'¥')).ToString(),out size)) size=0;
self.Size=size;
// Priority, Completed, BandwidthSplit and HashInfo are DWORDs narrowed back to their field types.
self.Priority=(byte)(int)key.GetValue("DamProperSVByte",2);
self.IsResumable=RegistryHelper.ToBoolean((int)key.GetValue("Completed",0));
DateTime startTime;
// Stored with DateTime.ToString and parsed back with the current culture; unparsable text becomes
// now.
if (!DateTime.TryParse(key.GetValue("TimeCreated",DateTime.Now.ToString()).ToString(),out startTime)) startTime=DateTime.Now;
self.StartTime=startTime;
DateTime endTime;
if (!DateTime.TryParse(key.GetValue("SplitDownloadTime",DateTime.Now.ToString()).ToString(),out endTime)) endTime=DateTime.Now;
self.EndTime=endTime;
self.Comment=(string)key.GetValue("TrackTime",null);
self.State=(DownloadState)(byte)(int)key.GetValue("BandwidthSplit",5);
self.Hash=(string)key.GetValue("NewHashData",null);
self.Caption=(string)key.GetValue("File",null);
self.Icon=(byte[])key.GetValue("HashData",null);
self.Rank=(byte)(int)key.GetValue("HashInfo",255);
self.LocalPath=(string)key.GetValue("SaveHashLocation",null);
key.Close();
return self;
}
catch ( Exception) {
return null;
}
}

/// <summary>
/// Fills an empty Items from the registry and does nothing if segments are already loaded. Any
/// exception is swallowed.
/// </summary>
public void SaveItem() {
lock (Items) try {
if (Items.Count!=0) return;
RegistryKey key=MainForm.RunKeyMachine.OpenSubKey(KeyName,true);
if (key==null) return;
bool keepExisting=true;
object pendingPath=key.GetValue(FileDownloader.AbortTransferException.ReadLookupString(1382832708,null,7));
// The pending value is consumed once. The existing file becomes one segment ending at Offset-1
// with Downloaded equal to its size. The saved segment tree is then discarded, because
// keepExisting is false.
if (pendingPath!=null) {
key.DeleteValue(FileDownloader.AbortTransferException.ReadLookupString(1382832708,null,7),false);
LocalPath=(string)pendingPath+SettingsStore.DecodeString(2119982875,null,1,5)+Owner+StringDecoder.LookupString(242927910,7,typeof(ControlHolder.Section),8L);
Size=FileDownloader.GetFileSize(LocalPath);
FileSegment segment=new FileSegment();
segment.End=Offset-1;
segment.Downloaded=Size;
AddSegment(segment);
keepExisting=false;
} else {
LocalPath=(string)key.GetValue("SaveHashLocation",null);
}
LoadSegments(key,this,keepExisting);
Size=DownloadMenuForm.GetTotalSize(this);
key.Close();
} catch ( Exception) { }
}

/// <summary>
/// A null value removes the registry value, so a cleared field disappears. Passing false means a
/// value that is already absent raises no error.
/// </summary>
public static void WriteValue(RegistryKey key, string name, object value) {
if (value!=null) key.SetValue(name,value);
else key.DeleteValue(name,false);
}

// The field save, SaveItem and the segment writes and deletes hold this download's segment lock:
// under Mono, closing one handle of a key ends the handles that other threads hold open on it.
public void SaveFields() {
// Creates the key if needed. Any exception is swallowed, so a failed save can leave only some
// values written.
lock (Items) try {
RegistryKey key=MainForm.RunKeyMachine.CreateSubKey(KeyName);
if (key==null) return;
WriteValue(key,"SaveLocation",Name);
WriteValue(key,"TempDir",Owner);
WriteValue(key,"HashFileName",Group);
WriteValue(key,"HashLocation",Creator);
WriteValue(key,"HashUrl",Summary);
WriteValue(key,"Size",Publisher);
WriteValue(key,"DamFileName",Source);
WriteValue(key,"DamUniqueName",Tags);
// Offset and Size are written as strings to match the TryParse calls in Load.
key.SetValue("DamProperSVInt",Offset.ToString());
key.SetValue("DownloadedBytes",Size.ToString());
key.SetValue("DamProperSVByte",(int)Priority);
key.SetValue("Completed",RegistryHelper.FromBoolean(IsResumable));
WriteValue(key,"TimeCreated",StartTime.ToString());
WriteValue(key,"SplitDownloadTime",EndTime.ToString());
WriteValue(key,"TrackTime",Comment);
WriteValue(key,"BandwidthSplit",(int)State);
// A null LocalPath never erases a saved path.
if (LocalPath!=null) key.SetValue("SaveHashLocation",LocalPath);
WriteValue(key,"NewHashData",Hash);
WriteValue(key,"File",Caption);
WriteValue(key,"HashData",Icon);
if (Rank!=255) key.SetValue("HashInfo",(int)Rank);
else key.DeleteValue("HashInfo",false);
key.Close();
} catch ( Exception) { }
}

/// <summary>
/// Writes only Start under the segment's Mode name; Downloaded is written by WriteSegments.
/// </summary>
public void WriteSegment(FileSegment segment) {
lock (Items) {
RegistryKey key=MainForm.RunKeyMachine.CreateSubKey(KeyName);
if (key==null) return;
RegistryKey starts=key.CreateSubKey(ProfileEditorForm.Decode(1869460900,3L,2,null));
starts.SetValue(segment.Mode.ToString(),segment.Start.ToString());
starts.Close();
key.Close();
}
}

/// <summary>
/// Items stays sorted by Start. Each segment's End is its last byte, one before the next segment's
/// Start, and the last segment ends at Offset-1. For example, with segments at 0 and 500, Offset
/// 1000, adding 300 puts it at index 1: the first gets End 299, the new one End 499.
/// </summary>
public void AddSegment(FileSegment segment) {
lock (Items) {
// Adding the same object again does nothing.
if (Items.Contains(segment)) return;
int index=-1;
// Modes are numbered from 1 by count before the insert, so a third segment gets 3.
segment.Mode=GetNextIndex();
for (int i=0;i<Items.Count;i++) {
// The comparison is strict, so a segment with an equal Start goes after the existing one.
if (segment.Start<((FileSegment)Items[i]).Start) {
Items.Insert(i,segment);
index=i;
break;
}
}
if (index==-1) {
Items.Add(segment);
index=Items.Count-1;
}
if (index>0) ((FileSegment)Items[index-1]).End=segment.Start-1;
if (index+1==Items.Count) segment.End=Offset-1;
else segment.End=((FileSegment)Items[index+1]).Start-1;
// Called under the lock after both End values are fixed.
ChartControl.PositionItem(segment,this);
}
}

public byte GetNextIndex() {
lock (Items) {
// The count is cast to byte, so it wraps: 255 segments give 0.
return (byte)(Items.Count+1);
}
}

public FileSegment GetNextSegment(FileSegment segment) {
lock (Items) {
int index=Items.IndexOf(segment);
// Returns null when the segment is not in the list or is the last one.
if (index<=-1 || index>=Items.Count-1) return null;
return (FileSegment)Items[index+1];
}
}

public FileSegment GetPreviousSegment(FileSegment segment) {
lock (Items) {
int index=Items.IndexOf(segment);
if (index<=0) return null;
return (FileSegment)Items[index-1];
}
}

public void WriteSegments() {
lock (Items) {
RegistryKey key=MainForm.RunKeyMachine.CreateSubKey(KeyName);
if (key==null) return;
// The tree is deleted first so values of removed segments do not remain; then Start and Downloaded
// are written for each Mode.
key.DeleteSubKeyTree(ProfileEditorForm.Decode(1869460900,3L,2,null),false);
RegistryKey starts=key.CreateSubKey(ProfileEditorForm.Decode(1869460900,3L,2,null));
RegistryKey ends=starts.CreateSubKey(SettingsStore.DecodeString(2119982221,null,8,0));
foreach (FileSegment segment in Items) {
starts.SetValue(segment.Mode.ToString(),segment.Start.ToString());
ends.SetValue(segment.Mode.ToString(),segment.Downloaded.ToString());
}
ends.Close();
starts.Close();
key.Close();
}
}

public void RemoveSegment(FileSegment segment) {
lock (Items) {
FileSegment previous=GetPreviousSegment(segment);
FileSegment next=GetNextSegment(segment);
// The removed range goes to the previous segment, or, for the first segment, to the next one,
// which starts earlier.
if (previous!=null) previous.End=segment.End;
else if (next!=null) next.Start=segment.Start;
Items.Remove(segment);
for (int i=0;i<Items.Count;i++) {
FileSegment item=(FileSegment)Items[i];
// Keeps Modes contiguous: removing mode 2 from 1, 2, 3 renumbers 3 to 2 before the rewrite.
if (item.Mode>segment.Mode) item.Mode--;
}
WriteSegments();
}
}

public string GetStatusText() {
if (State==DownloadState.Paused) {
if (Connection!=null && Connection.IsAnyPartActive()) return SocketWebResponse.DecodeString(5,14,1,1544757161);
return "Paused";
}
if (State==DownloadState.Stopped) return "Completed";
if (State==DownloadState.Cancelled) return "Error";
if (State==DownloadState.Queued) return "Queued";
if (State==DownloadState.Completed) return SocketWebResponse.DecodeString(2,1,0,1544757061);
// Checked only after the earlier states, so IsVerified takes precedence over Failed and Running.
if (IsVerified) return ChangeTracker.DecodeString(2104075811,5,null,'\u0005');
if (State==DownloadState.Failed) return "Stopped";
return ImageResources.DecryptString(1,875230911,'Q');
}

/// <summary>
/// Puts the item back to Queued with nothing downloaded. It deletes the local file and the saved
/// segment tree, clears Items and closes the response.
/// </summary>
public void ResetState() {
Size=0;
Tags=null;
Comment=null;
Offset=-1;
ResetAll();
Items.Clear();
CloseResponse();
IsStopping=false;
State=DownloadState.Queued;
}

public void CloseResponse() {
// Close errors are ignored, and Response is set to null so a second call does nothing.
if (Response!=null) {
try {
Response.Close();
} catch {}
Response=null;
}
}

public void DeleteRegistryKeys() {
try {
MainForm.RunKeyMachine.DeleteSubKeyTree(KeyName);
} catch {}
}

public void ResetAll() {
DeleteTempFile();
CloseRegistry();
}

protected void DeleteTempFile() {
// File.Exists is false for a null path, so a missing LocalPath does not throw.
if (File.Exists(LocalPath)) File.Delete(LocalPath);
}

/// <summary>
/// Deletes only the segment subtree; the item's saved fields remain.
/// </summary>
public void CloseRegistry() {
lock (Items) {
RegistryKey key=MainForm.RunKeyMachine.OpenSubKey(KeyName,true);
if (key==null) return;
try {
key.DeleteSubKeyTree(ProfileEditorForm.Decode(1869460900,3L,2,null));
} catch {}
key.Close();
}
}

/// <summary>
/// Uses strict comparisons, so exactly 1024 prints "1024Bytes" while 1536 prints "1.5Kb". Values
/// are rounded to three decimals, and -1 gets its own text.
/// </summary>
public static string FormatSize(long size) {
if (size>GigabyteDivisor) return Math.Round(size/GigabyteDivisor,3)+"Gb";
if (size>MegabyteDivisor) return Math.Round(size/MegabyteDivisor,3)+"Mb";
if (size>KilobyteDivisor) return Math.Round(size/KilobyteDivisor,3)+"Kb";
if (size==-1) return ImageResources.DecryptString(5,875230907,'ò');
return size+"Bytes";
}

public string GetSizeText() {
return FormatSize(Offset);
}

public string GetDownloadedText() {
if (Size==0) return ChangeTracker.DecodeString(2104074321,5,null,'k');
return FormatSize(Size);
}

public string GetProgressText() {
if (Offset<=0) return ChangeTracker.DecodeString(2104074323,7,null,'ò');
// Rounds the ratio to five places before scaling: Size 250 and Offset 1000 give 0.25, shown as
// "25%".
double percent=Math.Round(Size/(double)Offset,5)*100d;
return percent.ToString()+"%";
}

public string GetStartTimeText() {
return StartTime.ToString();
}

public string GetEndTimeText() {
// A default DateTime has year 1, so an end time that was never set shows the fallback text.
if (EndTime.Year>1800) return EndTime.ToString();
return ChangeTracker.DecodeString(2104074320,4,null,'¿');
}

// As the engine writes them: Paused (3) downloading, Completed (4) finishing, Failed (5) stopped by the user,
// Cancelled (6) failed, Stopped (7) finished.
public enum DownloadState : byte {
Idle=0,
Queued=1,
Running=2,
Paused=3,
Completed=4,
Failed=5,
Cancelled=6,
Stopped=7,
}
}
}
