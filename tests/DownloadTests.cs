using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Helpers;
using Xunit;
using static DownloadWindow;

// Downloads through the program's engine (DownloadWorker2 and its connections, FileDownloader)
// against a loopback HTTP server. Paths hold a backslash as the program builds them (MONO_IOMAP=all).
public class DownloadTests : IDisposable
{
    static MainForm form;
    readonly LoopbackServer server = new LoopbackServer();
    readonly string folder = Path.Combine(Path.GetTempPath(), "dltest-" + Guid.NewGuid().ToString("N"));

    public DownloadTests()
    {
        Directory.CreateDirectory(folder);
        if (form == null)
        {
            form = DownloadWindow.Create();
            IntPtr handle = form.Handle;
        }
    }

    public void Dispose()
    {
        server.Dispose();
        try { Directory.Delete(folder, true); } catch { }
    }

    DownloadItem Add(string path, string name)
    {
        DownloadItem item = new DownloadItem();
        item.Name = server.Url + path;
        item.Owner = name;
        item.Group = folder + "\\" + name;
        return item;
    }

    // As the list menu's Start, on the window's thread: the items join the queue and the first
    // starts (DownloadMenuForm.CanCancelItem → DownloadWorker2.StartDownload) in one step, so an
    // earlier download's hand-off to the next queued item cannot start it a second time.
    static void Start(params DownloadItem[] items)
    {
        Thread thread = new Thread(() => form.Invoke(new Action(() =>
        {
            foreach (DownloadItem item in items)
                form.GetSettingsStore().AddToState(DownloadItem.DownloadState.Queued, item);
            App.Settings.DownloadMenuForm.CanCancelItem(items[0], form);
        })));
        thread.Start();
        WaitFor(() => !thread.IsAlive);
    }

    static bool Finished(DownloadItem item) { return (int)item.State == 7; }

    [Fact]
    public void RangedDownloadSplitsIntoConnectionsAndEndsWithTheServersBytes()
    {
        byte[] data = server.Add("big.bin", 1500000, 5);
        DownloadItem item = Add("/range/big.bin", "big.bin");
        int most = 0;
        Start(item);
        Assert.True(WaitFor(() => { most = Math.Max(most, item.Connection.Connections.Count); return Finished(item); }));
        Assert.True(most > 1);
        Assert.Contains(server.Ranges, r => r != null && !r.StartsWith("bytes=0-"));
        Assert.Equal(data, File.ReadAllBytes(folder + "/big.bin"));
        Assert.Equal(data.Length, item.Size);
    }

    [Fact]
    public void DownloadWithoutRangesKeepsToOneConnection()
    {
        byte[] data = server.Add("whole.bin", 1500000, 5);
        DownloadItem item = Add("/norange/whole.bin", "whole.bin");
        int most = 0;
        Start(item);
        Assert.True(WaitFor(() => { most = Math.Max(most, item.Connection.Connections.Count); return Finished(item); }));
        Assert.Equal(1, most);
        Assert.Equal(data, File.ReadAllBytes(folder + "/whole.bin"));

        // One byte past a whole piece: the last byte comes in a read of its own, and is written.
        byte[] odd = server.Add("odd.bin", 16385, 300);
        DownloadItem last = Add("/norange/odd.bin", "odd.bin");
        Start(last);
        Assert.True(WaitFor(() => Finished(last)));
        Assert.Equal(odd, File.ReadAllBytes(folder + "/odd.bin"));
    }

    // Too small to split: the one connection reads the size probe's response, which the server
    // cuts; the connection asks again from its last byte instead of reading the spent response.
    // With no size to reach, a connection that breaks fails the download instead of ending it,
    // and Start goes on from the last byte. A server that ignores the range fails it too.
    [Fact]
    public void DroppedConnectionGoesOnFromItsLastByteOrFailsWhereItCannot()
    {
        byte[] data = server.Add("cut.bin", 50000, 5);
        server.CutAfter = 20000;
        DownloadItem item = Add("/range/cut.bin", "cut.bin");
        Start(item);
        Assert.True(WaitFor(() => Finished(item)));
        Assert.Contains("bytes=20000-", server.Ranges);
        Assert.Equal(data, File.ReadAllBytes(folder + "/cut.bin"));

        byte[] unsized = server.Add("open.bin", 100000, 5);
        server.CutAfter = 49152;
        DownloadItem open = Add("/nolength/open.bin", "open.bin");
        Start(open);
        Assert.True(WaitFor(() => (int)open.State == 6 || Finished(open)));
        Assert.Equal(6, (int)open.State);
        Start(open);
        Assert.True(WaitFor(() => (int)open.State == 6 || Finished(open)));
        Assert.Contains("bytes=49152-", server.Ranges);
        Assert.Equal(unsized, File.ReadAllBytes(folder + "/open.bin"));

        server.Add("whole.bin", 50000, 5);
        server.CutAfter = 20000;
        DownloadItem whole = Add("/norange/whole.bin", "whole.bin");
        Start(whole);
        Assert.True(WaitFor(() => (int)whole.State == 6 || Finished(whole)));
        Assert.Equal(6, (int)whole.State);
    }

    // A pause in the body longer than the read timeout: the retry waits for the same read, so
    // no bytes are lost.
    [Fact]
    public void ReadThatOutlastsTheTimeoutIsWaitedForAgain()
    {
        byte[] data = server.Add("late.bin", 50000, 1500);
        // The options' Timeout and RetryInterval (seconds).
        SettingsStore2 options = form.GetNotifyStore().Scheduler;
        ushort timeout = options.ColumnCount, interval = options.ViewMode;
        options.ColumnCount = 1;
        options.ViewMode = 0;
        try
        {
            DownloadItem item = Add("/norange/late.bin", "late.bin");
            Start(item);
            Assert.True(WaitFor(() => Finished(item) || (int)item.State == 6));
            Assert.Equal(data, File.ReadAllBytes(folder + "/late.bin"));
        }
        finally
        {
            options.ColumnCount = timeout;
            options.ViewMode = interval;
        }
    }

    [Fact]
    public void FinishedDownloadShowsTheCompletionNotice()
    {
        server.Add("notice.bin", 20000, 5);
        DownloadItem item = Add("/range/notice.bin", "notice.bin");
        form.GetNotifyStore().Cache.MiddleOptionEnabled = true;
        try
        {
            Start(item);
            // The notice (mode None) of this download: a popup, or a dialog by the list options.
            FieldInfo itemField = typeof(App.Settings.SplashForm).GetField("item", BindingFlags.NonPublic | BindingFlags.Instance);
            Form notice = null;
            Assert.True(WaitFor(() => (notice = Application.OpenForms.OfType<App.Settings.SplashForm>().FirstOrDefault(f => f.Visible && itemField.GetValue(f) == item)) != null));
            Assert.True(Finished(item));
            notice.Invoke(new Action(notice.Close));
        }
        finally { form.GetNotifyStore().Cache.MiddleOptionEnabled = false; }
    }

    // The window the list options open on start: connection rows and progress while it runs; its
    // finish button stops a running download and starts it again.
    [Fact]
    public void ProgressWindowShowsTheConnectionsAndItsButtonStopsAndRestarts()
    {
        byte[] data = server.Add("shown.bin", 6000000, 40);
        DownloadItem item = Add("/range/shown.bin", "shown.bin");
        form.GetNotifyStore().Cache.SecondaryOptionA = true;
        try { Start(item); }
        finally { form.GetNotifyStore().Cache.SecondaryOptionA = false; }
        App.Settings.ProgressDialog window = item.WorkQueue;
        Assert.True(WaitFor(() => window.Visible && window.itemsListView.Items.Count > 0 && window.progressBar.Value > 0 && (int)item.State == 3));
        window.finishButton.PerformClick();
        Assert.True(WaitFor(() => (int)item.State == 5));
        window.finishButton.PerformClick();
        Assert.True(WaitFor(() => Finished(item)));
        Assert.Equal(data, File.ReadAllBytes(folder + "/shown.bin"));
    }

    // As the Download menu's Stop on a queued download whose worker was made but never started.
    [Fact]
    public void StopOfADownloadWhoseWorkerNeverStartedReturns()
    {
        DownloadItem item = Add("/range/never.bin", "never.bin");
        item.Offset = 1000;
        item.Priority = 1;
        form.GetSettingsStore().AddToState(DownloadItem.DownloadState.Queued, item);
        item.Connection = new DownloadWorker2(item, form);
        Thread thread = new Thread(() => App.Settings.DownloadMenuForm.RemoveItem(item, form)) { IsBackground = true };
        thread.Start();
        Assert.True(WaitFor(() => !thread.IsAlive, 5000));
    }

    [Fact]
    public void MissingFileFailsAndTheNextQueuedItemStarts()
    {
        byte[] data = server.Add("next.bin", 200000, 5);
        DownloadItem missing = Add("/range/none.bin", "none.bin");
        DownloadItem next = Add("/range/next.bin", "next.bin");
        Start(missing, next);
        Assert.True(WaitFor(() => (int)missing.State == 6));
        Assert.False(File.Exists(folder + "/none.bin"));
        Assert.True(WaitFor(() => Finished(next)));
        Assert.Equal(data, File.ReadAllBytes(folder + "/next.bin"));
    }

    [Fact]
    public void ExistingFileIsReplacedWhenTheUserSaysYes()
    {
        byte[] data = server.Add("there.bin", 200000, 5);
        File.WriteAllText(folder + "/there.bin", "old");
        DownloadItem item = Add("/range/there.bin", "there.bin");
        Start(item);
        Form prompt = null;
        Assert.True(WaitFor(() => (prompt = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null));
        prompt.Invoke(new Action(() => prompt.DialogResult = DialogResult.Yes));
        Assert.True(WaitFor(() => Finished(item)));
        Assert.Equal(data, File.ReadAllBytes(folder + "/there.bin"));
    }
}
