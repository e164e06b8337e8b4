using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Helpers;
using Xunit;
using static DownloadWindow;

// What the list, the menus, the queue and the progress window do with a download's state, as the
// engine writes it: 1 queued, 3 downloading, 5 stopped by the user, 6 failed, 7 finished.
public class DownloadStateTests : IDisposable
{
    static MainForm form;
    readonly LoopbackServer server = new LoopbackServer();
    readonly string folder = Path.Combine(Path.GetTempPath(), "dlstate-" + Guid.NewGuid().ToString("N"));

    public DownloadStateTests()
    {
        Directory.CreateDirectory(folder);
        if (form == null)
            form = CreateShown();
        // The node of all downloads, finished ones included.
        Empty(form, FileTreePanel.NodeKind.Root);
    }

    public void Dispose()
    {
        AnswerPrompts();
        foreach (DownloadItem item in form.GetSettingsStore().GetItems())
            if ((int)item.State == 3)
                item.Connection.RunAndCollect(true);
        server.Dispose();
        try { Directory.Delete(folder, true); } catch { }
    }

    // Main menu item: 0 File, 1 Download, 2 Queue.
    static void Click(int menu, int item)
    {
        form.Menu.MenuItems[menu].MenuItems[item].PerformClick();
    }

    DownloadItem Add(string name, DownloadItem.DownloadState state = DownloadItem.DownloadState.Queued)
    {
        return DownloadWindow.Add(form, server, folder, name, state);
    }

    // Download > Start on the given rows.
    static void Start(params DownloadItem[] items)
    {
        Select(form, items);
        Click(1, 0);
    }

    // The list's status column of the item's row comes to show text.
    static void Shows(string text, DownloadItem item)
    {
        Func<string> column = () => form.GetStatusStore().GetListView().Items.Cast<ListViewItem>().First(r => r.Tag == item).SubItems[2].Text;
        WaitFor(() => column() == text);
        Assert.Equal(text, column());
    }

    static object Field(object owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }

    [Fact]
    public void LinksDialogWithOneDownloadAtOnceRunsThemOneAfterAnother()
    {
        byte[][] data = { server.Add("la.bin", 200000, 20), server.Add("lb.bin", 200000, 20), server.Add("lc.bin", 200000, 20) };
        form.GetNotifyStore().Scheduler.PanelWidth = 1;
        try
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                MainForm3 dialog = Application.OpenForms.OfType<MainForm3>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                timer.Dispose();
                ((Control)Field(dialog, "urlBox")).Text = server.Url + "/l*.bin";
                object controls = Field(dialog, "dialogControls");
                ((RadioButton)Field(controls, "SecondRadio")).Checked = true;
                ((Control)Field(controls, "NameBox")).Text = "a";
                ((Control)Field(dialog, "endLetterBox")).Text = "c";
                ((Button)Field(controls, "OkButton")).PerformClick();
            };
            timer.Start();
            Click(0, 1);
            MainForm6 links = null;
            Assert.True(WaitFor(() => (links = Application.OpenForms.OfType<MainForm6>().FirstOrDefault()) != null));
            // As a user waits for the dialog's probe to name and size each link.
            Assert.True(WaitFor(() => !((Thread)Field(Field(links, "state"), "WorkerThread")).IsAlive));
            foreach (ListViewItem row in ((ListView)Field(Field(links, "state"), "filterListView")).Items)
                row.SubItems[4].Text = folder + "\\" + row.Text;
            ((Button)Field(links, "applyButton")).PerformClick();
            DownloadItem[] added = form.GetSettingsStore().GetItems().Cast<DownloadItem>().OrderBy(i => i.Owner).ToArray();
            Assert.Equal(new[] { 3, 1, 1 }, added.Select(i => (int)i.State));
            int most = 0;
            Assert.True(WaitFor(() => { most = Math.Max(most, added.Count(i => (int)i.State == 3)); return added.All(i => (int)i.State == 7); }, 60000));
            Assert.Equal(1, most);
            for (int i = 0; i < 3; i++)
                Assert.Equal(data[i], File.ReadAllBytes(folder + "/" + added[i].Owner));
        }
        finally { form.GetNotifyStore().Scheduler.PanelWidth = 3; }
    }

    [Fact]
    public void StatusColumnShowsTheTextOfEachState()
    {
        server.Add("run.bin", 3000000, 300);
        server.Add("done.bin", 20000);
        DownloadItem running = Add("run.bin"), done = Add("done.bin"), missing = Add("missing.bin");
        // Shown, as the list refreshes the rows of running downloads only while it is visible.
        form.Show();
        try
        {
            Start(running, done, missing);
            Shows(SocketWebResponse.DecodeString(5, 14, 1, 1544757161), running);
            Shows("Completed", done);
            Shows("Error", missing);
            Select(form, running);
            Click(1, 1); // stop
            Shows("Stopped", running);
        }
        finally { form.Hide(); }
    }

    // Queue > stop stops what runs; Queue > stop every item leaves finished rows (this session's
    // and one loaded at start, which has no engine) finished.
    [Fact]
    public void QueueStopStopsRunningDownloadsAndStopAllLeavesFinishedOnes()
    {
        server.Add("fin.bin", 20000);
        server.Add("slow.bin", 3000000, 60);
        DownloadItem finished = Add("fin.bin"), loaded = Add("old.bin", DownloadItem.DownloadState.Stopped);
        Start(finished);
        Assert.True(WaitFor(() => (int)finished.State == 7));
        DownloadItem slow = Add("slow.bin");
        Start(slow);
        Assert.True(WaitFor(() => slow.Size > 0 && (int)slow.State == 3));
        Click(2, 0);
        Assert.Equal(5, (int)slow.State);
        Click(2, 6);
        Assert.Equal(new[] { 7, 7, 5 }, new[] { finished, loaded, slow }.Select(i => (int)i.State));
    }

    // The queue's start and stop times, set for every day: on their tick each fires once, and the
    // next is a day later at the same time.
    [Fact]
    public void ScheduledStartAndStopFireOnceAndMoveOnADay()
    {
        Scheduler scheduler = form.TrayState;
        ChangeEventArgs.TimerHost host = (ChangeEventArgs.TimerHost)Field(scheduler, "timerHost");
        FieldInfo startField = typeof(Scheduler).GetField("onTimeReached", BindingFlags.Instance | BindingFlags.NonPublic);
        EventHandler start = (EventHandler)startField.GetValue(scheduler), stop = host.TickHandler;
        int starts = 0, stops = 0;
        startField.SetValue(scheduler, start + delegate { starts++; });
        host.TickHandler = stop + delegate { stops++; };
        UserPreferences times = form.GetNotifyStore().Session;
        App.Settings.Settings2 saved = (App.Settings.Settings2)times.Clone();
        DateTime now = DateTime.Now;
        DateTime at = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second).AddSeconds(1);
        times.StartWithWindows = times.ConfirmOnExit = true;
        times.MinimizeToTray = false;
        times.FlagBits = 0x7F;
        times.CreatedAt = times.LastRun = at;
        try
        {
            scheduler.RefreshSchedule();
            while (DateTime.Now <= at)
                Thread.Sleep(20);
            MethodInfo tick = typeof(Scheduler).GetMethod("OnTick", BindingFlags.Instance | BindingFlags.NonPublic);
            tick.Invoke(scheduler, new object[] { null, EventArgs.Empty });
            tick.Invoke(scheduler, new object[] { null, EventArgs.Empty });
            Assert.Equal(new[] { 1, 1 }, new[] { starts, stops });
            Assert.Equal(at.AddDays(1), scheduler.lastRun);
            Assert.Equal(at.AddDays(1), host.StartTime);
        }
        finally
        {
            startField.SetValue(scheduler, start);
            host.TickHandler = stop;
            times.CopyFrom(saved);
            scheduler.RefreshSchedule();
        }
    }

    [Fact]
    public void DoubleClickOnARunningRowOpensItsProgressWindow()
    {
        server.Add("dbl.bin", 3000000, 60);
        DownloadItem item = Add("dbl.bin");
        Start(item);
        Assert.True(WaitFor(() => (int)item.State == 3));
        typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form.GetStatusStore().GetListView(), new object[] { EventArgs.Empty });
        Assert.True(item.WorkQueue != null && item.WorkQueue.Visible);
        item.WorkQueue.Close();
    }

    [Fact]
    public void ProgressWindowWithItsCloseBoxTickedClosesWhenTheDownloadEnds()
    {
        server.Add("shut.bin", 300000, 20);
        DownloadItem item = Add("shut.bin");
        form.GetNotifyStore().Cache.SecondaryOptionA = true;
        try { Start(item); }
        finally { form.GetNotifyStore().Cache.SecondaryOptionA = false; }
        App.Settings.ProgressDialog window = item.WorkQueue;
        window.showDetailsCheckBox.Checked = true;
        Assert.True(WaitFor(() => (int)item.State == 7));
        Assert.True(WaitFor(() => window.IsDisposed));
        Assert.Null(item.WorkQueue);
    }
}
