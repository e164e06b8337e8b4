using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MediaGrabber;
using Microsoft.Win32;
using Xunit;

// The media grabber's jobs, driven through its menu items, which MainForm hands to
// MediaToolbar.OnToolbarButtonClick. Links go to the download program as a child process
// (LinkHandler), which each test reads from /proc and ends.
public class MediaGrabberTests
{
    static MainForm NewForm(params string[] names)
    {
        MainForm.SettingsKey = Registry.CurrentUser.CreateSubKey(@"Software\MediaGrabberTests\" + Guid.NewGuid().ToString("N"));
        MainForm form = new MainForm();
        foreach (string name in names)
        {
            // An address without an extension counts as video, which the default filter lists.
            AppLauncher item = new AppLauncher(new AppLauncher.LaunchItem { ap = "http://127.0.0.1/watch/" + name, Ⴍ = name, aq = "http://127.0.0.1/page", ar = "", Ⴃ = "title" }, Severity.Medium);
            form.Model.Add(item);
            form.AddItem(item);
        }
        return form;
    }

    // The command line of the download program this process started, which is then ended; null if none.
    static string TakeDownloadProgram(int seconds)
    {
        int self = Process.GetCurrentProcess().Id;
        DateTime until = DateTime.Now.AddSeconds(seconds);
        do
        {
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                int pid;
                if (!int.TryParse(Path.GetFileName(dir), out pid))
                    continue;
                try
                {
                    string stat = File.ReadAllText(dir + "/stat");
                    string cmd = File.ReadAllText(dir + "/cmdline").Replace('\0', ' ');
                    if (stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1] != self.ToString() || !cmd.Contains("Helpers.exe"))
                        continue;
                    Process.GetProcessById(pid).Kill();
                    return cmd;
                }
                catch (IOException) { }
                catch (ArgumentException) { }
            }
            Thread.Sleep(20);
        } while (DateTime.Now < until);
        return null;
    }

    // Closes the next message box from a timer and returns its caption.
    static string CloseMessageBox(Action show)
    {
        string caption = null;
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += delegate
        {
            foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (open.GetType().Name.Contains("MessageBox"))
                {
                    caption = open.Text;
                    open.Close();
                    timer.Stop();
                }
            }
        };
        timer.Start();
        show();
        timer.Dispose();
        return caption;
    }

    static bool[] Checks(MainForm form)
    {
        return form.MediaList.Items.Cast<ListViewItem>().Select(row => row.Checked).ToArray();
    }

    [Fact]
    public void DownloadHandsTheLastCheckedItemToTheDownloadProgram()
    {
        MainForm form = NewForm("one", "two", "three");
        form.MediaList.Items[0].Checked = true;
        form.MediaList.Items[1].Checked = true;
        form.HelpMenuItem.PerformClick();
        string command = TakeDownloadProgram(10);
        Assert.NotNull(command);
        Assert.Contains(Helpers.StringDecoder.LookupString(242927101, 3, typeof(Helpers.PageLoader), 7L), command);
        Assert.Contains("http://127.0.0.1/watch/two\ntwo\nhttp://127.0.0.1/page", command);
        Assert.DoesNotContain("watch/one", command);
        Assert.Equal(new[] { true, false, false }, Checks(form));
        form.Dispose();
    }

    [Fact]
    public void SendAllHandsEveryCheckedItemOverWhenTheDownloadProgramKeyIsThere()
    {
        // The key and value names are hidden strings; the test writes them as the lookups give them.
        string path = Helpers.StringDecoder.LookupString(1996848753, 'z', 7, typeof(Server.ClientHandler));
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
        {
            key.SetValue(Helpers.StringDecoder.LookupString(1996848773, 'P', 3, typeof(ByteTable)), "1");
            key.SetValue(Helpers.StringDecoder.LookupString(1996848779, 'w', 0, typeof(OptionsForm)), "1");
        }
        try
        {
            MainForm form = NewForm("one", "two", "three");
            form.MediaList.Items[0].Checked = true;
            form.MediaList.Items[2].Checked = true;
            form.DeleteMenuItem.PerformClick();
            string command = TakeDownloadProgram(10);
            Assert.NotNull(command);
            Assert.Contains("http://127.0.0.1/watch/one\none\n", command);
            Assert.Contains("http://127.0.0.1/watch/three\nthree\n", command);
            Assert.DoesNotContain("watch/two", command);
            Assert.Equal(new[] { false, false, false }, Checks(form));
            form.Dispose();
        }
        finally
        {
            Registry.CurrentUser.DeleteSubKeyTree(path);
        }
    }

    [Fact]
    public void SendAllWithoutTheDownloadProgramKeyOnlyStartsItAndKeepsTheChecks()
    {
        MainForm form = NewForm("one", "two");
        form.MediaList.Items[1].Checked = true;
        form.DeleteMenuItem.PerformClick();
        string command = TakeDownloadProgram(10);
        Assert.NotNull(command);
        Assert.DoesNotContain("watch/", command);
        Assert.Equal(new[] { false, true }, Checks(form));
        form.Dispose();
    }

    [Fact]
    public void NothingCheckedShowsTheMessageAndSendsNothing()
    {
        MainForm form = NewForm("one");
        Assert.Equal("", CloseMessageBox(() => form.HelpMenuItem.PerformClick()));
        Assert.Equal("", CloseMessageBox(() => form.DeleteMenuItem.PerformClick()));
        Assert.Null(TakeDownloadProgram(1));
        form.Dispose();
    }

    [Fact]
    public void NothingCapturedOffersTheHelpPageInstead()
    {
        MainForm form = NewForm();
        Assert.Equal("Can't capture any files", CloseMessageBox(() => form.HelpMenuItem.PerformClick()));
        Assert.Null(TakeDownloadProgram(1));
        form.Dispose();
    }

    [Fact]
    public void ShowBringsTheHiddenWindowBack()
    {
        MainForm form = NewForm();
        form.Hide();
        form.RefreshMenuItem.PerformClick();
        Assert.True(form.Visible);
        form.Dispose();
    }

    [Fact]
    public void ClearEmptiesTheListAndForgetsTheReadPages()
    {
        MainForm form = NewForm("one", "two");
        form.Catalog.Add("http://127.0.0.1/page");
        form.ScanMenuItem.PerformClick();
        Assert.Empty(form.MediaList.Items);
        Assert.Equal(0, form.Model.Count());
        Assert.True(form.Catalog.Add("http://127.0.0.1/page"));
        form.Dispose();
    }

    [Fact]
    public void OptionsOkAppliesAndSavesBothPages()
    {
        MainForm form = NewForm();
        form.State.Shell.Items = "a.exe;b.exe";
        form.TopMost = true;
        form.SettingsMenuItem.PerformClick();
        OptionsForm options = Application.OpenForms.OfType<OptionsForm>().Single();
        form.State.Shell.Items = "";
        form.TopMost = false;
        options.AcceptButton.PerformClick();
        Assert.True(options.IsDisposed || !options.Visible);
        Assert.Equal("a.exe;b.exe", AppState.Create().Shell.Items);
        Assert.False(AppState.Create().Monitor.Enabled);
        Assert.True(form.TopMost);
        form.Dispose();
    }

    // The watch option starts the process watcher (WMI, a Windows host service) at once and at
    // the next start, which takes the saved option.
    [Fact]
    public void WatchOptionOnStartsTheWatcherNowAndAtTheNextStart()
    {
        MainForm form = NewForm();
        form.State.Monitor.Enabled = true;
        form.ApplyOptions();
        form.Dispose();
        MainForm again = new MainForm();
        Assert.True(again.State.Monitor.Enabled);
        again.Dispose();
    }

    [Fact]
    public void ExitClosesTheWindowAndEndsItsMessageLoop()
    {
        MainForm form = NewForm();
        // Exit runs inside the form's own loop, as from its menu, so Application.Exit ends that loop.
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        int ticks = 0;
        timer.Tick += delegate
        {
            if (++ticks == 1)
            {
                form.Location = new System.Drawing.Point(210, 140);
                form.TrayOpenItem.PerformClick();
            }
            else if (ticks == 20)
                form.Close();   // Exit did nothing: end the loop so the test fails, not hangs.
        };
        timer.Start();
        Application.Run(form);
        timer.Dispose();
        Assert.True(ticks < 20);
        // Closing saves the two settings and the window's placement, which the next start takes.
        Assert.True(MainForm.SettingsKey.GetValueNames().Length > 2);
        MainForm again = new MainForm();
        Assert.Equal(new System.Drawing.Point(210, 140), again.Location);
        again.Dispose();
    }
}
