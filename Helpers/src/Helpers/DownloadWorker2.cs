/*
 * Drives one download item from start to finish by splitting its byte range into segments, each
 * run by a FileDownloader connection, and by handing finished connections a split of the segment
 * with the most bytes left. StartDownload sets the shared retry settings and starts
 * RunDownloadThread on a background thread, while CanRetry, IsStopping and HandlePart are exposed
 * for the connections. StopAll and Completed form a handshake: PauseDownload raises StopAll and
 * polls until the download thread sets Completed. Once every segment is complete, HandlePart
 * settles name clashes, moves the temporary file once under StateLock, marks the item finished,
 * runs the after-download actions and starts the next queued item on the UI thread.
 */
using System;
using System.IO;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

namespace Helpers
{
   /// <summary>
   /// Represents a download.
   /// </summary>
   public class DownloadWorker2
   {
      /// <summary>
      /// One counter shared by every connection of this download. CanRetry bumps it atomically and
      /// only StartDownload sets it back to zero, so the MaxRetries budget covers the whole
      /// download, not each connection.
      /// </summary>
      private int retriesUsed;

      /// <summary>
      /// The connections read this to leave their loops when the download is being stopped.
      /// </summary>
      public bool IsStopping()
      {
         return StopAll;
      }

      /// <summary>
      /// A connection asks this after an error: each call uses one of MaxRetries tries and waits
      /// the retry interval; false once they are used up.
      /// </summary>
      public bool CanRetry()
      {
         // Interlocked.Increment returns the new count. With MaxRetries 3, the first three calls
         // wait and return true and the fourth returns false; the counter keeps rising, so every
         // later call also returns false.
         if (Interlocked.Increment(ref retriesUsed) > MaxRetries)
            return false;
         try
         {
            // Blocks the calling thread for RetryIntervalMs, which StartDownload derives from the
            // scheduler's seconds times 1000. A try counts as used even when this wait is
            // interrupted.
            Thread.Sleep(RetryIntervalMs);
         }
         catch (ThreadInterruptedException)
         {
            // Cancel interrupts the wait: the connection is being stopped, no retry.
            return false;
         }
         return true;
      }

      /// <summary>
      /// Returns the value FormatSpeed last stored; nothing is recomputed here, so it only changes
      /// when FormatSpeed runs again.
      /// </summary>
      public double Speed
      {
         get { return SpeedMegabytes; }
      }

      #region Constants

      // messages for popup prompts
      public const string OverwritePrompt =
         "A file of the same name already exists in download folder."
         + " Do you want to replace the existing file?\n\nSelect 'Yes' to overwrite the existing file."
         + "\nSelect 'No' to save the downloaded file with another name.\nSelect 'Cancel' to ignore the" +
         " downloaded file.";
      public const string StopPrompt =
         "The download does not support resumption. Are you sure you want to stop it?" +
         "\n\nYou will need to download the file from the beginning if you start the download later.";
      public const string MoveFailedPrompt =
         "Download is complete; however, there was a problem in moving the " +
         "completed temporary file to download folder. Do you want to move it manually?";

      #endregion


      #region Fields

      /// <summary>
      /// Connections that download the segments of the file.
      /// </summary>
      public readonly System.Collections.ArrayList Connections;
      /// <summary>
      /// Main form that supplies the settings store, the scheduler settings and the thread used for
      /// Invoke calls.
      /// </summary>
      private MainForm owner;
      /// <summary>
      /// One slot per ItemPoller.FrameCount; FormatSpeed adds every slot to BytesReceived to get
      /// the byte total the speed comes from.
      /// </summary>
      public volatile int[] ByteBuckets;
      public volatile int BytesReceived;
      /// <summary>
      /// Holds the byte total divided by 1024, as computed by FormatSpeed; GetRequestTimeout and
      /// UpdateRemainingTime both read it.
      /// </summary>
      public double SpeedMegabytes;
      /// <summary>
      /// Signals all connections to stop.
      /// </summary>
      private volatile bool StopAll;
      /// <summary>
      /// Set when the download thread has finished.
      /// </summary>
      private volatile bool Completed;
      /// <summary>
      /// Guards against running the after-download actions twice at the same time.
      /// </summary>
      private static volatile bool completionActionsRunning;
      /// <summary>
      /// Written by UpdateRemainingTime; the constructor gives it a decoded starting string.
      /// </summary>
      public volatile string RemainingTimeText;
      /// <summary>
      /// These three are static, so all DownloadWorker2 instances share them and each StartDownload
      /// call overwrites them for every running download.
      /// </summary>
      public static int RetryIntervalMs;
      public static int TimeoutMs;
      public static ushort MaxRetries;
      /// <summary>
      /// Set in PrepareNewDownload to the negation of FileDownloader.IsPathSafe for the item's
      /// name, and read again in RunInBackground.
      /// </summary>
      public bool IsResumable;
      internal volatile object StateLock;
      /// <summary>
      /// RememberChoice and LastPart are written by TryRetryPart through ref parameters, so later
      /// callers return at once; StartDownload clears both before each run.
      /// </summary>
      internal volatile bool RememberChoice;
      internal volatile FileDownloader LastPart;
      /// <summary>
      /// The item this worker drives; the constructor links it back to this worker through its
      /// Connection property.
      /// </summary>
      private DownloadItem resourceDownloading;

      #endregion


      #region Constructors
      /// <summary>
      /// Creates a new instance of the DownloadWorker2 class that represents a download
      /// resource.
      /// </summary>
      /// <param name="dl">Item being downloaded</param>
      /// <param name="o">Owner main form</param>
      public DownloadWorker2(DownloadItem dl, MainForm o)
      {
         owner = o;
         resourceDownloading = dl;
         Connections = new ArrayList();

         // Sized from ItemPoller.FrameCount; FormatSpeed sums however many slots this gives.
         ByteBuckets = new int[ItemPoller.FrameCount];
         RemainingTimeText = ChangeTracker.DecodeString(2104074320, 4, null, '\u0003');

         // StateLock serializes moving the finished file into place
         StateLock = new object();
         // No download thread runs yet, so a pause before the first start does not wait.
         Completed = true;

         // ClearSegments and HandlePart reach Connections through this link, so it is set before
         // any download can start.
         dl.Connection = this;
      }

      /// <summary>
      /// Runs Record.Initialize once before any worker is used, and clears the static guard
      /// RunMainLoop uses for after-download actions.
      /// </summary>
      static DownloadWorker2()
      {
         Record.Initialize();
         completionActionsRunning = false;
      }

      #endregion


      #region Segments

      public MainForm GetManager()
      {
         return owner;
      }

      public void ClearPending()
      {
      }

      /// <summary>
      /// Merges a finished segment with the finished segments around it.
      /// </summary>
      public void ProcessSegments(FileSegment segment)
      {
         // Only a complete segment is merged; an incomplete one is left for its connection to
         // finish.
         if (!segment.IsComplete())
            return;

         // Walks backwards: each complete predecessor absorbs the current segment, which is
         // removed, and the predecessor becomes the current one. A run of finished segments thus
         // collapses into the earliest of them.
         FileSegment neighbour = resourceDownloading.GetPreviousSegment(segment);
         while (neighbour != null && neighbour.IsComplete())
         {
            MergeSegments(neighbour, segment);
            segment = neighbour;
            neighbour = resourceDownloading.GetPreviousSegment(segment);
         }

         // Then walks forwards from the surviving segment. The next segment is fetched again after
         // each merge because the absorbed one is no longer in the list.
         neighbour = resourceDownloading.GetNextSegment(segment);
         while (neighbour != null && neighbour.IsComplete())
         {
            MergeSegments(segment, neighbour);
            neighbour = resourceDownloading.GetNextSegment(segment);
         }
      }

      /// <summary>
      /// Folds source into target and removes source from the item; target keeps its Start.
      /// </summary>
      private void MergeSegments(FileSegment target, FileSegment source)
      {
         if (target == null || source == null)
            return;

         // Downloaded is recomputed relative to target.Start. Example: target Start 0 and source
         // Start 500, End 999 with 200 bytes done gives 700 when source is incomplete and 999 when
         // it is complete.
         if (!source.IsComplete())
            target.Downloaded = source.Start - target.Start + source.Downloaded;
         else
            target.Downloaded = source.End - target.Start;

         // Byte counts of the two connections are added only when both segments have an owner;
         // source is then detached from its owner before removal.
         if (target.Owner != null && source.Owner != null)
            target.Owner.BytesDownloaded += source.Owner.BytesDownloaded;

         source.Owner = null;
         resourceDownloading.RemoveSegment(source);
      }

      /// <summary>
      /// Merges every complete segment with the one after it, under the lock on the item's segment
      /// list. Returns true when the segment count changed, which makes StartParts rebuild all
      /// connections.
      /// </summary>
      private bool CompactSegments()
      {
         lock (resourceDownloading.Items)
         {
            // Nothing can merge with fewer than two segments.
            if (resourceDownloading.Items.Count < 2)
               return false;

            int count = resourceDownloading.Items.Count;
            ClearPending();
            FileSegment segment = (FileSegment)resourceDownloading.Items[0];
            while (segment != null)
            {
               if (segment.IsComplete())
               {
                  FileSegment next = resourceDownloading.GetNextSegment(segment);
                  if (next != null)
                  {
                     // The loop stays on the same segment after a merge, so a complete segment
                     // keeps absorbing followers until it is no longer complete or has no next
                     // segment.
                     MergeSegments(segment, next);
                     continue;
                  }
               }
               segment = resourceDownloading.GetNextSegment(segment);
            }

            ChartControl.LayoutItems(resourceDownloading);
            ClearPending();
            return count != resourceDownloading.Items.Count;
         }
      }

      /// <summary>
      /// Used by SplitSegment as the smallest piece worth splitting off: 28000 plus SpeedMegabytes
      /// times 3072. Example: SpeedMegabytes 100 gives 28000 + 307200 = 335200, so faster downloads
      /// split off only larger pieces.
      /// </summary>
      public long GetRequestTimeout()
      {
         return (long)(28000d + SpeedMegabytes * 1024d * 3d);
      }

      /// <summary>
      /// Gives a finished connection a new segment split off another one.
      /// </summary>
      public bool TryRemovePart(FileDownloader part)
      {
         // Takes the same segment list lock as the download thread's splitting loop, so the two
         // never split at the same time.
         lock (resourceDownloading.Items)
         {
            // With checkSegments false, any connection without an open stream makes TryConfirm
            // false, so no work is handed out until every connection has its stream open.
            if (!TryConfirm(false))
               return false;

            FileSegment segment = SplitSegment(FindSegmentFor(part));
            if (segment == null)
               return false;

            // The new segment goes to the finished connection and is added to the item; HandlePart
            // sets retried to true when this returns true.
            part.AttachSegment(segment);
            resourceDownloading.AddSegment(segment);
            return true;
         }
      }

      /// <summary>
      /// Finds the segment with the most bytes left, other than the one of the given connection.
      /// </summary>
      public FileSegment FindSegmentFor(FileDownloader part)
      {
         // An Offset of -1 returns null, so such a download is never split into a second segment.
         if (resourceDownloading.Offset == -1)
            return null;

         long largest = 0;
         FileSegment found = null;
         FileSegment own = part != null ? part.GetSegment() : null;

         foreach (FileSegment segment in resourceDownloading.Items)
         {
            // Remaining bytes are the inclusive length of the range minus the bytes already done,
            // which are held in Downloaded.
            long remaining = segment.End - segment.Start + 1 - segment.Downloaded;
            // The connection's own segment is skipped; with part null nothing is skipped.
            if (segment == own)
               continue;
            // Only a strictly larger remainder replaces the pick, so on a tie the earliest segment
            // wins, and segments with nothing left are never chosen. Example: remainders 400, 900
            // and 900 pick the second.
            if (remaining > 0 && remaining > largest)
            {
               largest = remaining;
               found = segment;
            }
         }

         return found;
      }

      public FileSegment FindNextSegment()
      {
         return FindSegmentFor(null);
      }

      /// <summary>
      /// Shortens a path that is too long for the file system.
      /// </summary>
      public static void MakeUniqueFileName(ref string path)
      {
         // Only paths longer than 259 characters change; excess counts the characters beyond that.
         // Example: a 270-character path gives 11.
         int excess = path.Length - 259;
         if (excess < 1)
            return;

         // The last backslash, dot and underscore split the path. A dot or underscore counts only
         // when it lies after the last backslash; otherwise the decoded defaults stay.
         int slash = path.LastIndexOf('\\');
         int dot = path.LastIndexOf('.');
         int underscore = path.LastIndexOf('_');
         string folder = ChangeTracker.DecodeString(2104074324, 0, null, '\r');
         string extension = ChangeTracker.DecodeString(2104074326, 2, null, '/');
         string name = ChangeTracker.DecodeString(2104074323, 7, null, '\u001E');

         if (slash != -1)
            folder = path.Substring(0, slash + 1);
         if (slash < dot)
            extension = path.Substring(dot);
         // With an underscore in the file name, the name is cut before the last underscore,
         // dropping the text from there up to the extension; otherwise it is cut before the
         // extension.
         if (slash < underscore)
            name = path.Substring(slash + 1, underscore - slash - 1);
         else if (slash < dot)
            name = path.Substring(slash + 1, dot - slash - 1);

         // The kept length is excess plus the extension length, and the path is left alone if the
         // name is shorter. Example: excess 11 and a four-character extension keep the first 15
         // characters of a 40-character name, then add the extension back.
         excess += extension.Length;
         if (name.Length < excess)
            return;

         path = folder + name.Substring(0, excess) + extension;
      }

      /// <summary>
      /// Builds the temporary path from the item's temp folder and its name without extension,
      /// joined with decoded strings. Only this first candidate goes through MakeUniqueFileName.
      /// While a file exists at the path, a counter starting at 1 goes between name and suffix and
      /// rises by one per clash.
      /// </summary>
      public static string ResolveSavePath(DownloadItem item, ResourceHost host)
      {
         string name = PathHelper.StripExtension(item.Owner);
         string folder = host.Loader.GetTempFolder(item);
         string path = string.Concat(folder, SettingsStore.DecodeString(2119982873, null, 15, 7), name,
            MenuPresenter.ResolveString(7, typeof(SoundPlayer.SoundFlags), 571027481, null));
         int counter = 1;
         MakeUniqueFileName(ref path);

         while (File.Exists(path))
         {
            path = string.Concat(new object[]
            {
               folder,
               SettingsStore.DecodeString(2119982879, null, 2, 1),
               name,
               StringDecoder.LookupString(242928725, 1, typeof(MenuPresenter), 15L),
               counter++,
               MenuPresenter.ResolveString(2, typeof(ControlStyler), 571027484, null)
            });
         }

         return path;
      }

      public static FileSegment CreateSegment(DownloadItem item, ResourceHost host)
      {
         FileSegment segment = new FileSegment();
         segment.Start = 0L;
         // End is inclusive, so a known Offset of 1000 gives End 999; with Offset -1, End stays
         // -1.
         segment.End = item.Offset != -1L ? item.Offset - 1L : item.Offset;
         // Mode 1 is fixed for this first segment; segments made by SplitSegment take their Mode
         // from the item's GetNextIndex.
         segment.Mode = 1;

         // A save path is resolved and saved only when LocalPath is null or its trimmed text
         // equals the decoded comparison string; otherwise the existing path is reused.
         if (item.LocalPath == null || item.LocalPath.Trim() == ChangeTracker.DecodeString(2104074321, 5, null, 'ç'))
         {
            item.LocalPath = ResolveSavePath(item, host);
            item.SaveFields();
         }

         item.WriteSegment(segment);
         return segment;
      }

      /// <summary>
      /// Splits the remaining part of a segment in two and returns the new second half.
      /// </summary>
      protected FileSegment SplitSegment(FileSegment segment)
      {
         // Null and complete segments cannot be split.
         if (segment == null || segment.IsComplete())
            return null;

         long minimum = GetRequestTimeout();
         FileSegment part = new FileSegment();
         // The new part starts halfway through the bytes this segment has left, shifted forward by
         // the minimum size. Example: Start 0, End 999999, Downloaded 200000 and minimum 28000 put
         // the split at 28000 + 1199999 / 2 = 627999.
         part.Start = segment.Start + minimum + (segment.End - segment.Start + segment.Downloaded) / 2L;
         part.End = segment.End;

         // If the new part would be no longer than the minimum, nothing is split and the segment
         // keeps its End. In the example above, the part 627999 to 999999 holds 372001 bytes, so
         // the split goes ahead.
         if (part.End - part.Start + 1L <= minimum)
            return null;

         // The original is shortened to end right before the new part, here at 627998, so the two
         // ranges meet with no overlap and no gap.
         segment.End = part.Start - 1L;
         part.Mode = resourceDownloading.GetNextIndex();
         resourceDownloading.WriteSegment(segment);
         resourceDownloading.WriteSegment(part);
         return part;
      }

      protected FileDownloader CreatePart(FileSegment segment)
      {
         FileDownloader part = new FileDownloader(owner, resourceDownloading, segment);
         AddPart(part);
         return part;
      }

      /// <summary>
      /// Adds the segment to the item, wraps it in a new connection registered in Connections, and
      /// starts that connection's thread.
      /// </summary>
      protected void RunSegment(FileSegment segment)
      {
         if (segment == null)
            return;

         resourceDownloading.AddSegment(segment);
         FileDownloader part = CreatePart(segment);
         part.StartThread();
      }

      private void StartParts(bool rebuild)
      {
         // Without a rebuild, existing connections are restarted as they are. With a rebuild, or
         // none existing, all are dropped and each incomplete segment gets a new connection that
         // is set as its Owner.
         if (!rebuild && Connections.Count != 0)
         {
            foreach (FileDownloader part in Connections)
               part.StartThread();
            return;
         }

         Connections.Clear();
         lock (resourceDownloading.Items)
         {
            for (int i = 0; i < resourceDownloading.Items.Count; i++)
            {
               FileSegment segment = (FileSegment)resourceDownloading.Items[i];
               if (segment.IsComplete())
                  continue;

               segment.Owner = CreatePart(segment);
               segment.Owner.StartThread();
            }
         }
         GC.Collect();
      }

      #endregion


      #region Download thread

      private void PrepareNewDownload()
      {
         DownloadItem item = resourceDownloading;
         // Runs only for items with Priority 0 and a positive Size.
         if (item.Priority != 0 || item.Size <= 0L)
            return;

         IsResumable = !FileDownloader.IsPathSafe(item.Owner);
         // The old target path is read before the files are deleted because its folder is reused
         // for the new target.
         string folder = item.Group;

         bool retry = false;
         // If TryRunWithRetry fails, the item's segments and files are left as they were.
         if (!FileDownloader.TryRunWithRetry(resourceDownloading, owner, false, ref retry, true))
            return;

         // Segments, the old target and the temporary file are cleared so the download starts over
         // from zero.
         ClearSegments();
         if (File.Exists(item.Group))
            File.Delete(item.Group);
         if (File.Exists(item.LocalPath))
            File.Delete(item.LocalPath);

         // The new target is the old target's folder plus the item's name. With no backslash in
         // the old path, LastIndexOf gives -1 and the folder part is empty.
         item.Group = folder.Substring(0, folder.LastIndexOf('\\') + 1) + item.Owner;
         resourceDownloading.Comment = null;
         resourceDownloading.Size = 0L;
         item.SaveFields();
         RefreshView();
      }

      private void RefreshView()
      {
         if (resourceDownloading.WorkQueue != null)
            resourceDownloading.WorkQueue.detailsView.Refresh();
         owner.GetStatusStore().RefreshItem(resourceDownloading);
      }

      private void ClearSegments()
      {
         // Goes through the item's Connection link, which the constructor set to this worker.
         resourceDownloading.Connection.Connections.Clear();
         resourceDownloading.ResetAll();
         resourceDownloading.Items.Clear();
      }

      /// <summary>
      /// Gives TryRunWithRetry one go, and resets segments and Size only if Offset is known
      /// afterwards.
      /// </summary>
      private void ProbeDownload()
      {
         bool retry = false;
         FileDownloader.TryRunWithRetry(resourceDownloading, owner, false, ref retry, false);
         if (resourceDownloading.Offset == -1L)
            return;

         ClearSegments();
         resourceDownloading.Size = 0L;
         resourceDownloading.SaveFields();
         RefreshView();
      }

      protected void RunDownloadThread()
      {
         try
         {
            // An unknown Offset is probed first; an item with Priority 0 is prepared for a fresh
            // start.
            if (resourceDownloading.Offset == -1L)
               ProbeDownload();
            else if (resourceDownloading.Priority == 0)
               PrepareNewDownload();

            // Reset only after preparation. PauseDownload's polling raises StopAll again, so an
            // earlier stop request is not lost.
            StopAll = false;
            Completed = false;

            // Existing segments are compacted and resumed; with none, a single segment covering
            // the whole range is created and started.
            if (resourceDownloading.Items.Count != 0)
            {
               bool changed = CompactSegments();
               StartParts(changed);
            }
            else
            {
               FileSegment first = CreateSegment(resourceDownloading, owner.GetNotifyStore());
               RunSegment(first);
            }

            bool started = true;
            // Connections are added one per round until a stop, Priority 0, a round with no
            // possible split, or the scheduler's MaxConnections.
            while (!StopAll && resourceDownloading.Priority != 0 && started
               && Connections.Count < owner.GetNotifyStore().Scheduler.MaxConnections)
            {
               // With checkSegments true, a connection without an open stream passes only if its
               // segment is complete; until all pass, the loop waits 250 ms and checks again.
               if (!TryConfirm(true))
               {
                  Thread.Sleep(250);
                  continue;
               }

               // Priority 2 becomes 1 once the item has more than one segment.
               if (resourceDownloading.Priority == 2 && resourceDownloading.Items.Count > 1)
                  resourceDownloading.Priority = 1;

               if (resourceDownloading.WorkQueue != null
                  && TreePickerForm.TryFocusControl(resourceDownloading.WorkQueue.itemsListView, 'Ϭ', 960))
               {
                  resourceDownloading.WorkQueue.progressTracker.RefreshFileList();
               }

               lock (resourceDownloading.Items)
               {
                  started = false;
                  FileSegment segment = SplitSegment(FindNextSegment());
                  if (segment != null)
                  {
                     RunSegment(segment);
                     started = true;
                  }
               }
            }
         }
         catch (Exception)
         {
         }

         // Set after the catch, so Completed is raised even when preparation or splitting throws;
         // otherwise PauseDownload would keep polling.
         Completed = true;
      }

      public static bool IsReadyToDownload(DownloadItem item, MainForm owner)
      {
         // Returns true and puts the item in the queue when running downloads have reached
         // MaxDownloads.
         // Paused (3) is the state the list and the store read as downloading.
         if (owner.GetSettingsStore().CountInState(DownloadItem.DownloadState.Paused)
            < owner.GetNotifyStore().Scheduler.MaxDownloads)
            return false;

         // An item already Queued is not transitioned again.
         if (item.State != DownloadItem.DownloadState.Queued)
            owner.GetSettingsStore().Transition(item, DownloadItem.DownloadState.Queued);
         return true;
      }

      protected static void StartWorker(MainForm owner)
      {
         // Runs on the UI thread through InvokeOnUI. Takes the first Queued item, gives it a
         // worker if it has none, starts it and removes it from the owner's list.
         DownloadItem item = owner.GetSettingsStore().FindFirstInState(DownloadItem.DownloadState.Queued);
         if (item == null)
            return;

         if (item.Connection == null)
            item.Connection = new DownloadWorker2(item, owner);

         // Begin may put the item back into Queued when MaxDownloads downloads are already
         // running.
         item.Connection.Begin();
         owner.RemoveItem(item);
      }

      public static void InvokeOnUI(MainForm owner)
      {
         // Control.Invoke blocks until StartWorker has run on the form's thread.
         owner.Invoke(new InvokeCallback(StartWorker), new object[] { owner });
      }

      public static bool CanDownload(MainForm owner, DownloadItem item)
      {
         // An item with a known Offset or any Size is accepted at once. Otherwise TryRunWithRetry
         // decides, and it is told whether the item has no target path.
         if (item.Offset != -1L || item.Size >= 1L)
            return true;

         bool retry = false;
         bool noTarget = item.Group == null
            || item.Group == ChangeTracker.DecodeString(2104074327, 3, null, 'Ð');
         return FileDownloader.TryRunWithRetry(item, owner, noTarget, ref retry, false);
      }

      public void Begin()
      {
         StartDownload(false);
      }

      public void StartDownload(bool force)
      {
         try
         {
            // Scheduler values are in seconds and are stored in milliseconds.
            RetryIntervalMs = owner.GetNotifyStore().Scheduler.RetryInterval * 1000;
            TimeoutMs = owner.GetNotifyStore().Scheduler.Timeout * 1000;
            MaxRetries = owner.GetNotifyStore().Scheduler.MaxRetries;
            // The CanRetry budget starts over on each start.
            retriesUsed = 0;
            resourceDownloading.EndTime = DateTime.Now;

            bool canDownload = CanDownload(owner, resourceDownloading);
            resourceDownloading.SaveItem();

            // Completed stays true until the new thread clears it, so a PauseDownload before the
            // thread runs returns at once. RememberChoice and LastPart are cleared so the file
            // move in HandlePart can happen again.
            Completed = true;
            StopAll = false;
            RememberChoice = false;
            LastPart = null;

            // An item with Offset 0, or with Offset above 0 and every segment complete as
            // HasUnfinishedParts reports it, is finished directly and no thread is started.
            if ((resourceDownloading.Offset > 0L && HasUnfinishedParts()) || resourceDownloading.Offset == 0L)
            {
               bool retried = false;
               HandlePart(null, ref retried);
               return;
            }

            // A failed check marks the item failed and starts the next queued item.
            if (!canDownload)
            {
               FailDownload();
               return;
            }

            // Unless forced, the item is queued instead when MaxDownloads downloads are already
            // running.
            if (!force && IsReadyToDownload(resourceDownloading, owner))
               return;

            if (resourceDownloading.State != DownloadItem.DownloadState.Idle
               && owner.GetNotifyStore().Cache.ShowDetailsOnStart)
               ProgressDialog.ShowProgressDialog(resourceDownloading, owner);

            ChartControl.LayoutItems(resourceDownloading);
            if (resourceDownloading.State != DownloadItem.DownloadState.Idle)
               owner.GetSettingsStore().Transition(resourceDownloading, DownloadItem.DownloadState.Paused);

            // The loop runs on a background STA thread, so it does not keep the process alive.
            resourceDownloading.Worker = new Thread(new ThreadStart(RunDownloadThread));
            resourceDownloading.Worker.IsBackground = true;
            resourceDownloading.Worker.SetApartmentState(ApartmentState.STA);

            if (resourceDownloading.WorkQueue != null)
               ArrayAndUiHelpers.SetEnabledAndVisible(resourceDownloading.WorkQueue.finishButton, true, 'Ϙ', 929);

            resourceDownloading.Worker.Start();
         }
         catch (Exception)
         {
            // Any exception while starting cancels the download, which marks it failed.
            Cancel();
         }
      }

      public void PauseDownload()
      {
         // Blocks the caller until RunDownloadThread sets Completed, checking every 150 ms.
         // StopAll is set again on each poll because RunDownloadThread clears it once after
         // preparation.
         StopAll = true;
         while (!Completed)
         {
            StopAll = true;
            Thread.Sleep(150);
         }
      }

      public bool ShouldStart()
      {
         return ConfirmAction(false);
      }

      /// <summary>
      /// Stops the download and returns whether every connection stopped. A prompt is shown only
      /// when not forced and Priority is not 1, and answering No returns false with nothing
      /// stopped.
      /// </summary>
      public bool ConfirmAction(bool force)
      {
         if (resourceDownloading.Priority != 1 || resourceDownloading.Offset == -1L)
         {
            // For a running item with Priority 2 and live connections, a 0 to 0 range request
            // context is built and passed to FileDownloader.SyncRequestRange before stopping.
            if (resourceDownloading.State == DownloadItem.DownloadState.Paused
               && resourceDownloading.Priority == 2 && Connections.Count > 0)
            {
               HttpHelper.RequestContext context = new HttpHelper.RequestContext();
               context.Url = resourceDownloading.Name;
               context.RangeStart = 0L;
               context.RangeEnd = 0L;
               context.Retries = 0;
               context.Redirects = 0;
               FileDownloader.InitRequestContext(ref context, resourceDownloading, owner);
               FileDownloader.SyncRequestRange(resourceDownloading, context);
            }

            if (!force && resourceDownloading.Priority != 1)
            {
               IWin32Window window;
               // The prompt belongs to the progress window when it is visible, else to the main
               // form, and No is the default button.
               if (resourceDownloading.WorkQueue != null && resourceDownloading.WorkQueue.Visible)
                  window = resourceDownloading.WorkQueue;
               else
                  window = owner;

               if (MessageBox.Show(window, ChangeTracker.DecodeString(2104074369, 4, null, '\u0088'),
                  resourceDownloading.Owner, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                  MessageBoxDefaultButton.Button2) == DialogResult.No)
                  return false;
            }
         }

         // The download thread is stopped before the connections, so it cannot start new ones
         // meanwhile.
         PauseDownload();

         bool stopped = false;
         // A Completed item is left alone and the result stays false. Otherwise every connection
         // is told to Stop before any Cancel runs, and one failed Cancel makes the result false.
         if (resourceDownloading.State != DownloadItem.DownloadState.Completed)
         {
            stopped = true;
            if (Connections.Count != 0)
            {
               foreach (FileDownloader part in Connections)
                  part.Stop();

               foreach (FileDownloader part in Connections)
                  if (!part.Cancel())
                     stopped = false;
            }
         }

         // Only a fully stopped download that is not Idle moves to Failed.
         if (stopped)
         {
            if (resourceDownloading.State != DownloadItem.DownloadState.Idle)
               owner.GetSettingsStore().Transition(resourceDownloading, DownloadItem.DownloadState.Failed);
            if (resourceDownloading.WorkQueue != null)
               resourceDownloading.WorkQueue.detailsView.Refresh();
         }

         // Settings and fields are saved and the response closed whatever the outcome.
         MainForm.SaveSettings(resourceDownloading);
         resourceDownloading.SaveFields();
         resourceDownloading.CloseResponse();
         return stopped;
      }

      /// <summary>
      /// Returns one more than the highest ThreadIndex, or 1 with no connections. Example: indices
      /// 0, 2 and 1 give 3; a highest index of 255 wraps to 0 in the byte cast.
      /// </summary>
      public byte GetLowestPriority()
      {
         lock (Connections)
         {
            if (Connections.Count == 0)
               return 1;

            byte highest = 0;
            foreach (FileDownloader part in Connections)
               if (part.ThreadIndex > highest)
                  highest = part.ThreadIndex;

            return (byte)(highest + 1);
         }
      }

      protected void AddPart(FileDownloader part)
      {
         Connections.Add(part);
      }

      public bool RunAndCollect(bool force)
      {
         // Connections is cleared whatever ConfirmAction returned.
         bool stopped = ConfirmAction(force);
         Connections.Clear();
         GC.Collect();
         return stopped;
      }

      /// <summary>
      /// Returns true when every segment of the file has been downloaded.
      /// </summary>
      public bool HasUnfinishedParts()
      {
         // When Offset is nonzero and Size is 0, the answer is false before any segment is
         // checked. With no segments, the loop is skipped and the answer is true.
         if (resourceDownloading.Offset != 0L && resourceDownloading.Size == 0L)
            return false;

         for (int i = 0; i < resourceDownloading.Items.Count; i++)
         {
            FileSegment segment = (FileSegment)resourceDownloading.Items[i];
            if (!segment.IsComplete())
               return false;
         }

         return true;
      }

      /// <summary>
      /// Moves the finished temporary file to its destination, once for all connections.
      /// </summary>
      public static bool TryRetryPart(DownloadItem item, FileDownloader part, ref object stateLock,
         ref bool remember, ref FileDownloader lastPart)
      {
         // Returns true at once when an earlier call already moved the file or claimed the move
         // through lastPart.
         if (remember || lastPart != null)
            return true;

         while (true)
         {
            bool moved = false;
            bool retry = false;

            try
            {
               // The check is repeated on each retry round and again inside the lock, because
               // another connection may finish the move in the meantime.
               if (remember || lastPart != null)
                  return true;

               // The move is tried only when nothing exists at the target. If something is there,
               // the move counts as done and remember is set.
               if (!File.Exists(item.Group))
               {
                  lock (stateLock)
                  {
                     if (remember || lastPart != null)
                        return true;

                     if (!File.Exists(item.Group))
                     {
                        // lastPart is claimed before MoveTo, so other callers treat the move as
                        // taken while it runs; the retry path clears it again.
                        lastPart = part;
                        new FileInfo(item.LocalPath).MoveTo(item.Group);
                     }

                     remember = true;
                     return true;
                  }
               }

               remember = true;
               moved = true;
            }
            catch (Exception)
            {
               // After a failed move the user gets a Retry/Cancel message built from decoded
               // strings and the item's name. Retry clears lastPart and loops to try again; Cancel
               // returns false.
               bool matches = SettingsStore.IsPathMatch(item.Owner);
               string[] parts = new string[7];
               parts[0] = ResourceHost.DecodeString(null, 1600163847, 'ó', 1);
               parts[1] = PathHelper.StripExtension(item.Owner);
               parts[2] = SettingsStore.DecodeString(2119982947, null, 1, 6);
               parts[3] = matches
                  ? FileDownloader.AbortTransferException.ReadLookupString(1382833475, null, 3)
                  : ChangeTracker.DecodeString(2104074323, 7, null, 'ô');
               parts[4] = SymmetricEncryptor.GetCachedString(2, 5L, 231392967, 4);
               parts[5] = matches
                  ? SocketWebResponse.DecodeString(8, 0, 8, 1544756396)
                  : SocketWebResponse.DecodeString(7, 9, 4, 1544756377);
               parts[6] = ImageResources.DecryptString(1, 875230984, '+');

               string message = string.Concat(parts);
               if (MessageBox.Show(message, ProfileEditorForm.Decode(1869459947, 5L, 2, null),
                  MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand) != DialogResult.Cancel)
               {
                  retry = true;
                  lastPart = null;
               }

               moved = false;
            }

            // Leaves the loop with true after a move and with false after Cancel.
            if (moved || !retry)
               return moved;
         }
      }

      private void FailDownload()
      {
         // Cancelled (6) is the failed state: Cancel checks it and the progress window shows Retry.
         owner.GetSettingsStore().Transition(resourceDownloading, DownloadItem.DownloadState.Cancelled);
         // The item is saved and put back into the owner's list; UpdateItemState then plays the
         // failure sound and shows the message as configured.
         resourceDownloading.SaveFields();
         owner.AddItem(resourceDownloading);
         UpdateItemState(resourceDownloading, owner);

         if (resourceDownloading.WorkQueue != null)
            resourceDownloading.WorkQueue.detailsView.Refresh();

         // When DownloadMenuForm.CanOpenItem is false, the next queued item is started on the UI
         // thread.
         if (!DownloadMenuForm.CanOpenItem(resourceDownloading, owner))
            InvokeOnUI(owner);
      }

      public void Cancel()
      {
         // The download thread is stopped first. The lock on the item plus the Cancelled check
         // keep FailDownload from running again for an item already in that state.
         PauseDownload();
         lock (resourceDownloading)
         {
            if (resourceDownloading.State == DownloadItem.DownloadState.Cancelled)
               return;

            FailDownload();
         }
      }

      /// <summary>
      /// Called when a connection has finished its segment. Either gives it new work or
      /// completes the download.
      /// </summary>
      public void HandlePart(FileDownloader part, ref bool retried)
      {
         // retried is reset first; it turns true only when the connection was given a new segment.
         retried = false;

         // A null part comes from StartDownload finding the item complete, and skips straight to
         // finishing.
         if (part != null)
         {
            // A stop request or an item already finished ends processing here for a single connection.
            if (StopAll || resourceDownloading.State == DownloadItem.DownloadState.Stopped)
               return;

            // When Offset is unknown or every segment is complete, the download thread is stopped
            // and every other connection except LastPart is cancelled.
            if (resourceDownloading.Offset == -1L || HasUnfinishedParts())
            {
               PauseDownload();
               for (int i = 0; i < Connections.Count; i++)
               {
                  FileDownloader other = (FileDownloader)Connections[i];
                  if (other != part && other != LastPart)
                     other.Cancel();
               }
            }
            else if (!HasUnfinishedParts())
            {
               // Otherwise some segment remains, and the finished connection first tries to take a
               // split of the largest one.
               if (TryRemovePart(part))
               {
                  retried = true;
                  return;
               }

               // No split was possible: the connection is marked running, and while other segments
               // are incomplete this call ends so a later finisher completes the download.
               part.IsRunning = true;
               if (!HasUnfinishedParts())
                  return;
            }

            // Raising StopAll here makes later HandlePart calls from other connections return at
            // their first check.
            if (!StopAll)
               PauseDownload();

            // An Idle item is not finished.
            if (resourceDownloading.State == DownloadItem.DownloadState.Idle)
               return;
         }

         // Turns false only when the user chooses to discard the download.
         bool keepFile = true;
         if (!RememberChoice && File.Exists(resourceDownloading.LocalPath))
         {
            // A file already sits at the target, so the item is marked Completed and the next
            // queued item started. The user then chooses Yes to overwrite, No to pick another name
            // or Cancel to delete the download.
            if (File.Exists(resourceDownloading.Group))
            {
               owner.GetSettingsStore().Transition(resourceDownloading, DownloadItem.DownloadState.Completed);
               InvokeOnUI(owner);

               bool asking = true;
               while (asking)
               {
                  asking = false;

                  IWin32Window window = null;
                  if (resourceDownloading.WorkQueue != null && resourceDownloading.WorkQueue.Visible)
                     window = resourceDownloading.WorkQueue;

                  DialogResult answer = MessageBox.Show(window,
                     MenuPresenter.ResolveString(4, typeof(ControlHelpers2), 571027498, null) + resourceDownloading.Group,
                     resourceDownloading.Owner, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation,
                     MessageBoxDefaultButton.Button2);

                  if (answer == DialogResult.Cancel)
                  {
                     keepFile = false;
                     File.Delete(resourceDownloading.LocalPath);
                  }
                  else if (answer == DialogResult.No)
                  {
                     SaveFileDialog dialog = ProfileEditorForm.CreateSaveDialog(resourceDownloading);
                     // Cancelling the save dialog asks the overwrite question again.
                     if (dialog.ShowDialog(owner) == DialogResult.OK)
                     {
                        resourceDownloading.Group = dialog.FileName;
                        resourceDownloading.Owner = PathHelper.ToSafeKeyStrict(dialog.FileName, '\\');
                     }
                     else
                     {
                        asking = true;
                     }
                  }
                  else
                  {
                     File.Delete(resourceDownloading.Group);
                  }
               }
            }

            // With the file kept, the target folder is ensured, any file at the target removed,
            // and the move made once through TryRetryPart under StateLock; its result is not
            // checked.
            if (!RememberChoice && keepFile)
            {
               FontHelper.FontApplier.EnsureFolder(resourceDownloading.Group);
               if (File.Exists(resourceDownloading.LocalPath))
               {
                  if (File.Exists(resourceDownloading.Group))
                     File.Delete(resourceDownloading.Group);

                  TryRetryPart(resourceDownloading, part, ref StateLock, ref RememberChoice, ref LastPart);
               }
            }
         }

         // Stopped (7) is the state the list and the progress window read as finished.
         owner.GetSettingsStore().Transition(resourceDownloading, DownloadItem.DownloadState.Stopped);
         // Offset and Size are made equal: an unknown Offset takes Size, otherwise Size takes
         // Offset.
         if (resourceDownloading.Offset == -1L)
            resourceDownloading.Offset = resourceDownloading.Size;
         else
            resourceDownloading.Size = resourceDownloading.Offset;

         if (resourceDownloading.WorkQueue != null)
         {
            resourceDownloading.WorkQueue.detailsView.Refresh();
            try
            {
               resourceDownloading.WorkQueue.detailsView.Invalidate();
            }
            catch
            {
            }
            // The list's poller draws the window only while the item downloads: the finished
            // state (its texts, and the close box's close) is drawn once here, on the window's thread.
            owner.Invoke(new MethodInvoker(new DownloadForm(resourceDownloading.WorkQueue).Render));
         }

         // Segments, registry data and connections are released, and the item is saved and
         // returned to the owner's list before the after-download actions run.
         resourceDownloading.Items.Clear();
         resourceDownloading.CloseRegistry();
         resourceDownloading.Connection.Connections.Clear();
         resourceDownloading.SaveFields();

         owner.AddItem(resourceDownloading);
         // RunMainLoop may show modal dialogs, so the next queued item starts only after they
         // close.
         RunMainLoop();
         InvokeOnUI(owner);
         GC.Collect();
      }

      #endregion


      #region After-download actions

      /// <summary>
      /// Acts only when Reader.ShowGrid is set and the user confirms a Repair-mode SplashForm with
      /// OK. StartupState picks one action and ShowRuler is passed as force. Three cases save the
      /// session first and call StartApplication with fixed arguments; any other state does
      /// nothing.
      /// </summary>
      private static void RunCompletionAction(MainForm owner)
      {
         ResourceHost host = owner.GetNotifyStore();
         if (!host.Reader.ShowGrid)
            return;

         if (new SplashForm(SplashForm.StartupMode.Repair, null, owner).ShowDialog() != DialogResult.OK)
            return;

         bool force = host.Reader.ShowRuler;
         switch (host.Reader.StartupState)
         {
            case App.Settings.RegistrySettings2.StateKey.Window:
               owner.sessionManager.Save();
               FontHelper.ColumnCollections.Shutdown(force);
               PathHelper.StartApplication(927, 1021);
               break;

            case App.Settings.RegistrySettings2.StateKey.Files:
               owner.sessionManager.Save();
               FontHelper.ColumnCollections.Restart(force);
               PathHelper.StartApplication(659, 753);
               break;

            case App.Settings.RegistrySettings2.StateKey.Panels:
               owner.sessionManager.Save();
               FontHelper.ColumnCollections.LogOff(force);
               PathHelper.StartApplication(644, 742);
               break;

            case App.Settings.RegistrySettings2.StateKey.Location:
               FontHelper.ColumnCollections.LockWorkstation();
               break;

            case App.Settings.RegistrySettings2.StateKey.Font:
               FontHelper.ColumnCollections.Suspend(false, force);
               break;

            case App.Settings.RegistrySettings2.StateKey.Colors:
               FontHelper.ColumnCollections.Suspend(true, force);
               break;
         }
      }

      /// <summary>
      /// Optional CloseNativeHandle, then the single action, then the session's Exit when
      /// IsFullScreen is set.
      /// </summary>
      private static void RunCompletionActions(MainForm owner)
      {
         ResourceHost host = owner.GetNotifyStore();
         if (host.Reader.SidebarVisible)
            SplashForm.CloseNativeHandle();

         RunCompletionAction(owner);

         if (host.Reader.IsFullScreen)
            owner.sessionManager.Exit();
      }

      /// <summary>
      /// Runs in order: completion sound, completion dialog or RunInBackground, optional move
      /// through the download manager, optional queue refresh, then the system actions.
      /// </summary>
      protected void RunMainLoop()
      {
         ResourceHost host = owner.GetNotifyStore();

         if (host.Formatter.CompleteSound != null && host.Formatter.CompleteSound.Enabled)
            SoundPlayer.PlayFile(host.Formatter.CompleteSound.FilePath);

         if (host.Cache.ShowCompleteDialog)
         {
            if (host.Reader.ShowGrid)
            {
               SplashForm dialog = new SplashForm(SplashForm.StartupMode.None, resourceDownloading, owner);
               dialog.ShowDialog();
            }
            else
            {
               RunInBackground();
            }
         }

         if (host.Reader.ShowScrollbars)
            owner.downloadManager.TryMoveFile(host.Reader.RecentFile, host.Reader.SavedLayout, resourceDownloading.Group);

         if (host.Reader.ShowStatusBar)
            owner.queueManager.Refresh(true);

         // The static flag is checked and set so a second finished download skips the actions
         // while one run is in progress. They are also skipped while the settings store has
         // modifications.
         if (!completionActionsRunning && !owner.GetSettingsStore().HasModifications())
         {
            completionActionsRunning = true;
            RunCompletionActions(owner);
            completionActionsRunning = false;
         }

         GC.Collect();
      }

      /// <summary>
      /// Failure counterpart of RunMainLoop: failure sound, optional status message, then the
      /// single system action when there are no modifications; the completionActionsRunning flag is
      /// not used here.
      /// </summary>
      public static void UpdateItemState(DownloadItem item, MainForm owner)
      {
         ResourceHost host = owner.GetNotifyStore();

         if (host.Formatter.FailureSound != null && host.Formatter.FailureSound.Enabled)
            SoundPlayer.PlayFile(host.Formatter.FailureSound.FilePath);

         if (host.Cache.ShowFailureMessage)
            ExecuteItemSafely(item, owner);

         if (!owner.GetSettingsStore().HasModifications())
            RunCompletionAction(owner);
      }

      /// <summary>
      /// The message box runs on a new thread so the caller is not blocked, with
      /// MessageBoxOptions.ServiceNotification so it shows without an owner window.
      /// </summary>
      public static void ShowMessageAsync(MainForm owner, string text, string caption)
      {
         MessageBoxRunner runner = new MessageBoxRunner();
         runner.Message = text;
         runner.Caption = caption;
         Thread thread = new Thread(new ThreadStart(runner.ShowMessage));
         thread.Start();
      }

      public static void ExecuteItem(DownloadItem item)
      {
         // The caption comes from the item's Name with '/' as separator, and the text from
         // GetStatusText.
         string caption = PathHelper.ToSafeKeyStrict(item.Name, '/');
         string text = GetStatusText(item);
         ShowMessageAsync(null, text, caption);
      }

      public void BuildUrlPath()
      {
         string caption = PathHelper.ToSafeKeyStrict(resourceDownloading.Name, '/');
         string text = ChangeTracker.DecodeString(2104074535, 4, null, '\u001F');
         ShowMessageAsync(owner, text, caption);
      }

      protected void RunInBackground()
      {
         try
         {
            // Shows a fixed message when IsResumable is set and the item's name now passes
            // FileDownloader.IsPathSafe. Otherwise SplashForm.GetInstance is invoked on the UI
            // thread, and any exception is swallowed.
            if (IsResumable && FileDownloader.IsPathSafe(resourceDownloading.Owner))
            {
               BuildUrlPath();
               return;
            }

            owner.Invoke(new MainForm.ShowSplashHandler(SplashForm.GetInstance),
               new object[] { SplashForm.StartupMode.None, resourceDownloading, owner });
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Builds the failure text. When WinInet reports no connection, a fixed text plus details is
      /// returned. Otherwise the result depends on which looked-up markers item.Tags contains, and
      /// only one marker adds the host root of the item's Name.
      /// </summary>
      public static string GetStatusText(DownloadItem item)
      {
         string details = StringDecoder.LookupString(242928740, 4, typeof(DataLoadException), 2L);
         int flags = 0;
         int reserved = 0;

         if (!WinInet.IsInternetConnected(ref flags, ref reserved))
            return SettingsStore.DecodeString(2119983032, null, 12, 5) + details;

         if (item.Tags == null)
            return SymmetricEncryptor.GetCachedString(7, 1L, 231392993, 3);

         if (item.Tags.IndexOf(ImageResources.DecryptString(5, 875230400, '\u0085')) != -1)
            return ImageResources.DecryptString(0, 875230397, '<') + item.Tags;

         if (item.Tags.IndexOf(ChangeTracker.DecodeString(2104074771, 0, null, '\u0005')) != -1)
            return ChangeTracker.DecodeString(2104074779, 0, null, '\u0002') + item.Tags;

         string message = ChangeTracker.DecodeString(2104074798, 3, null, 'è') + item.Tags;
         string host = null;

         if (item.Tags.IndexOf(SymmetricEncryptor.GetCachedString(6, 13L, 231392782, 10)) != -1)
         {
            host = PathHelper.GetHostRoot(item.Name);
            int index = host.IndexOf(SocketWebResponse.DecodeString(21, 10, 0, 1544756473));
            // The host is cut to the text starting three characters after the match begins.
            if (host != null && index != -1)
               host = host.Substring(index + 3);
         }

         // string.Concat treats a null host as empty.
         string[] parts = new string[6];
         parts[0] = message;
         parts[1] = ProfileEditorForm.Decode(1869459966, 9L, 8, null);
         parts[2] = host;
         parts[3] = StringDecoder.LookupString(242928804, 6, typeof(EnvironmentChecks.ShellInterop), 7L);
         parts[4] = details;
         parts[5] = FileDownloader.AbortTransferException.ReadLookupString(1382833585, null, 0);
         return string.Concat(parts);
      }

      /// <summary>
      /// Swallows any exception so showing the failure message cannot break FailDownload.
      /// </summary>
      public static void ExecuteItemSafely(DownloadItem item, MainForm owner)
      {
         try
         {
            ExecuteItem(item);
         }
         catch (Exception)
         {
         }
      }

      #endregion


      #region Connection state and speed

      /// <summary>
      /// False with no connections. A connection with an open stream always passes; one without
      /// passes only when checkSegments is true and its segment is complete.
      /// </summary>
      public bool TryConfirm(bool checkSegments)
      {
         if (Connections.Count == 0)
            return false;

         foreach (FileDownloader part in Connections)
         {
            if (part.HasOpenStream())
               continue;

            if (!checkSegments || !part.GetSegment().IsComplete())
               return false;
         }

         return true;
      }

      public bool IsAnyPartActive()
      {
         foreach (FileDownloader part in Connections)
            if (part.HasOpenStream())
               return true;

         return false;
      }

      /// <summary>
      /// Zero days, hours or minutes use a decoded string in place of number and unit; in the short
      /// form, seconds are also replaced when hours are nonzero.
      /// </summary>
      public static string FormatTimeSpan(ref TimeSpan span, bool shortForm)
      {
         string days = span.Days == 0
            ? ChangeTracker.DecodeString(2104074320, 4, null, '¢')
            : span.Days + ChangeTracker.DecodeString(2104074948, 0, null, '8');
         string hours = span.Hours == 0
            ? ChangeTracker.DecodeString(2104074322, 6, null, 's')
            : span.Hours + StringDecoder.LookupString(242929107, 5, typeof(FileDownloader), 13L);
         string minutes = span.Minutes == 0
            ? ChangeTracker.DecodeString(2104074321, 5, null, 'Å')
            : span.Minutes + SocketWebResponse.DecodeString(5, 9, 4, 1544756295);
         string seconds = shortForm && span.Hours != 0
            ? ChangeTracker.DecodeString(2104074332, 8, null, '1')
            : span.Seconds + SettingsStore.DecodeString(2119983062, null, 0, 7);

         return days + hours + minutes + seconds;
      }

      public void UpdateRemainingTime()
      {
         // Nothing changes while Offset is unknown or speed is zero, which also rules out dividing
         // by zero.
         if (resourceDownloading.Offset == -1L || SpeedMegabytes == 0d)
            return;

         // Offset minus Size over SpeedMegabytes times 1024, truncated to whole seconds. Example:
         // 8000000 bytes at SpeedMegabytes 500 gives 8000000 / 512000 = 15.6, so 15 seconds.
         int seconds = (int)((resourceDownloading.Offset - resourceDownloading.Size) / (SpeedMegabytes * 1024d));
         // A negative result leaves the previous text in place.
         if (seconds < 0)
            return;

         TimeSpan remaining = TimeSpan.FromSeconds(seconds);
         RemainingTimeText = FormatTimeSpan(ref remaining, true);
      }

      public string FormatSpeed()
      {
         // Sums BytesReceived and every bucket; 0.0009765625 is 1/1024. Below 1048576 the total
         // over 1024 is shown, and from there it is divided by 1024 again. Example: 524288 shows
         // 512 and 3145728 shows 3, each with its own unit string.
         int total = BytesReceived;
         for (int i = 0; i < ByteBuckets.Length; i++)
            total += ByteBuckets[i];

         bool kilobytes = total < 1048576;
         SpeedMegabytes = 0.0009765625 * total;

         double value = Math.Round(kilobytes ? SpeedMegabytes : SpeedMegabytes / 1024d, 3);
         return value.ToString() + (kilobytes
            ? FileDownloader.AbortTransferException.ReadLookupString(1382833614, null, 2)
            : FileDownloader.AbortTransferException.ReadLookupString(1382833627, null, 1));
      }

      #endregion


      /// <summary>
      /// Carries text and caption to the thread ShowMessageAsync starts; any exception from
      /// MessageBox.Show is swallowed there.
      /// </summary>
      private sealed class MessageBoxRunner
      {
         public string Message;
         public string Caption;

         public void ShowMessage()
         {
            try
            {
               MessageBox.Show(Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                  MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            }
            catch (Exception)
            {
            }
         }
      }
   }
}
