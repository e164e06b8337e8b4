using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Settings;
using Helpers;
using Xunit;
using static DownloadWindow;

// What the program saves (File > Exit's save) comes back when it starts again: a new main window
// loads it from the same registry.
public class SavedNamesTests : IDisposable
{
    readonly LoopbackServer server = new LoopbackServer();
    readonly string folder = Path.Combine(Path.GetTempPath(), "saved-" + Guid.NewGuid().ToString("N"));

    public SavedNamesTests()
    {
        Directory.CreateDirectory(folder);
    }

    public void Dispose()
    {
        AnswerPrompts();
        server.Dispose();
        try { Directory.Delete(folder, true); } catch { }
    }

    [Fact]
    public void NewCategoryIsKeptOverARestart()
    {
        MainForm form = CreateShown();
        AppSettings category = new AppSettings();
        category.HostName = "Kept";
        category.Tokens = new[] { "iso", "img" };
        category.UserName = folder;
        form.GetToolbarStore().AddEntry(category);
        form.GetImageStore().AddTreeNode(category);
        form.menuActions.SaveSettings();

        AppSettings loaded = CreateShown().GetToolbarStore().Entries.Cast<AppSettings>().Single(c => c.HostName == "Kept");
        Assert.Equal(new[] { "iso", "img" }, loaded.Tokens);
        Assert.Equal(folder, loaded.UserName);
    }

    // With no unfinished download the order and verified lists are saved empty; the next start
    // loads only the downloads, no row for the program's own key.
    [Fact]
    public void FinishedDownloadAloneComesBackAloneAfterARestart()
    {
        MainForm form = CreateShown();
        Empty(form, FileTreePanel.NodeKind.Root);
        DownloadItem item = Add(form, server, folder, "done.bin", DownloadItem.DownloadState.Stopped);
        form.menuActions.SaveSettings();

        DownloadItem[] loaded = CreateShown().GetSettingsStore().GetItems().Cast<DownloadItem>().ToArray();
        Assert.Contains(loaded, i => i.KeyName == item.KeyName);
        Assert.DoesNotContain(loaded, i => i.KeyName == "");
    }

    // The 5 s timer saves the segments of every running download, also of one whose worker is
    // still asking a late server for the size and has saved none yet.
    [Fact]
    public void TimerSaveTakesARunningDownloadThatHasNoSegmentsYet()
    {
        MainForm form = CreateShown();
        DownloadItem item = Add(form, server, folder, "late.bin", DownloadItem.DownloadState.Paused);
        typeof(MainForm).GetMethod("OnTimerTick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        Assert.NotNull(MainForm.RunKeyMachine.OpenSubKey(item.KeyName + "\\" + ProfileEditorForm.Decode(1869460900, 3L, 2, null)));
    }

    // Download > Stop saves each segment's kept bytes (the tests' windows leave the 5 s timer off);
    // the next start loads them, so the download goes on from there (every request asks for a
    // range; a new start would ask for the whole file first).
    [Fact]
    public void StoppedDownloadResumesFromItsKeptBytesAfterARestart()
    {
        byte[] data = server.Add("resume.bin", 3000000, 250);
        MainForm first = CreateShown();
        DownloadItem item = Add(first, server, folder, "resume.bin", DownloadItem.DownloadState.Queued);
        Select(first, item);
        first.Menu.MenuItems[1].MenuItems[0].PerformClick(); // Download > Start
        Assert.True(WaitFor(() => item.Size > 200000));
        first.Menu.MenuItems[1].MenuItems[1].PerformClick(); // Download > Stop
        Assert.True(WaitFor(() => (int)item.State == 5));
        first.menuActions.SaveSettings();

        MainForm second = CreateShown();
        DownloadItem loaded = second.GetSettingsStore().GetItems().Cast<DownloadItem>().Single(i => i.Name == item.Name);
        Assert.True(loaded.Size > 0);
        loaded.SaveItem();
        Assert.Equal(item.Items.Cast<FileSegment>().Select(s => s.Downloaded), loaded.Items.Cast<FileSegment>().Select(s => s.Downloaded));
        lock (server.Ranges) server.Ranges.Clear();
        Select(second, loaded);
        second.Menu.MenuItems[1].MenuItems[0].PerformClick();
        Assert.True(WaitFor(() => (int)loaded.State == 7));
        Assert.Equal(data, File.ReadAllBytes(folder + "/resume.bin"));
        lock (server.Ranges) Assert.All(server.Ranges, range => Assert.NotNull(range));
    }
}
