using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using App.Settings;
using Helpers;
using Microsoft.Win32;
using Xunit;

// The command line (MainForm.Main's dispatch), the page hand-off (DownloadFlags, WM_COPYDATA) and
// LinkHandler. Verbs are hidden strings: each test passes the token of the lookup Main compares with.
public class CommandLineTests
{
    static readonly string PageVerb = StringDecoder.LookupString(242927101, 3, typeof(PageLoader), 7L);
    static readonly string HiddenVerb = SymmetricEncryptor.GetCachedString(7, 0L, 231395190, 5);
    static readonly string CheckVerb = MenuPresenter.ResolveString(0, typeof(ChangeTracker), 571030280, null);
    static readonly string ClearVerb = App.Dialogs.FileDownloader.AbortTransferException.ReadLookupString(1382832119, null, 5);
    static readonly string InstallerPrefix = ImageResources.DecryptString(8, 875231513, 'î');

    static string Page(params string[] urls)
    {
        // Six lines per link: address, file name, referring page, cookies, title, description.
        return string.Join("\n", urls.Select(url => string.Join("\n", url, url.Substring(url.LastIndexOf('/') + 1), "http://127.0.0.1/", "", "title", "about " + url)).ToArray());
    }

    static void After(int ms, Action action)
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = ms;
        timer.Tick += delegate { timer.Stop(); timer.Dispose(); action(); };
        timer.Start();
    }

    static T Open<T>() where T : Form
    {
        return Application.OpenForms.OfType<T>().FirstOrDefault();
    }

    static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    // A window closed by the test saves and closes the program's keys; reopen them for later tests.
    static void ReopenRegistry()
    {
        MainForm.RunKeyUser = Registry.CurrentUser.CreateSubKey(@"Software\" + MainForm.AppFolderName);
        MainForm.RunKeyMachine = Registry.LocalMachine.CreateSubKey(@"Software\" + MainForm.AppFolderName);
    }

    // Runs Main as the first copy: the window's loop ends when poll returns true (then every
    // window is closed) or after 15 s.
    static void RunMain(string[] args, Func<MainForm, bool> poll)
    {
        ReleaseInstance();
        // Cancel on the registration dialog, as an unregistered user does.
        After(300, delegate
        {
            SplashForm2 splash = Open<SplashForm2>();
            if (splash != null)
                splash.CancelButton.PerformClick();
        });
        DateTime deadline = DateTime.Now.AddSeconds(15);
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 100;
        timer.Tick += delegate
        {
            MainForm form = Open<MainForm>();
            if (form == null || (!poll(form) && DateTime.Now < deadline))
                return;
            timer.Stop();
            foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                if (open != form)
                {
                    if (open.InvokeRequired) open.BeginInvoke(new MethodInvoker(open.Close));
                    else open.Close();
                }
            form.Close();
        };
        timer.Start();
        try
        {
            MainForm.Main(args);
        }
        finally
        {
            timer.Dispose();
            ReopenRegistry();
            ReleaseInstance();
        }
    }

    // A window's end closes the single-instance lock (or leaves it held) and leaves its exit
    // handler registered; each Main here must be a first copy again.
    static void ReleaseInstance()
    {
        FieldInfo field = typeof(SingleInstanceLauncher).GetField("instanceMutex", BindingFlags.Static | BindingFlags.NonPublic);
        Mutex mutex = (Mutex)field.GetValue(null);
        try { while (true) mutex.ReleaseMutex(); }
        catch (Exception) { }
        try { mutex.Close(); }
        catch (Exception) { }
        field.SetValue(null, null);
        Application.ApplicationExit -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler),
            typeof(SingleInstanceLauncher).GetMethod("OnApplicationExit", BindingFlags.Static | BindingFlags.NonPublic));
    }

    [Fact]
    public void PageVerbWithOneLinkOpensTheNewDownloadDialogOnIt()
    {
        using (TinyServer server = new TinyServer())
        {
            string url = server.Url + "/one.bin";
            string shown = null;
            MainForm.RunKeyUser.SetValue("ShowAddDialog", 1);
            RunMain(new string[] { PageVerb, Page(url) }, delegate (MainForm form)
            {
                ProfileEditorForm dialog = Open<ProfileEditorForm>();
                if (dialog != null)
                    shown = ((TextBox)Field(dialog, "txtUrl")).Text;
                return shown == url;
            });
            Assert.Equal(url, shown);
        }
    }

    [Fact]
    public void APageHandedOverByWmCopyDataListsItsLinksInTheLinksDialog()
    {
        string page = Page("http://127.0.0.1:9/a.zip", "http://127.0.0.1:9/b.bin");
        using (MainForm form = new MainForm(true))
        {
            form.refreshTimer.Stop();
            IntPtr handle = form.Handle;
            // What a second copy's SendWindowMessage sends: COPYDATASTRUCT with the page's text.
            DateLookup.CopyDataStruct data = new DateLookup.CopyDataStruct();
            data.DataPointer = Marshal.StringToHGlobalAuto(page);
            data.DataLength = page.Length;
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            Marshal.StructureToPtr(data, lParam, false);
            MainForm6 links = null;
            try
            {
                object[] message = { Message.Create(handle, (int)MainForm.TargetKind.Default, IntPtr.Zero, lParam) };
                typeof(MainForm).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, message);
                links = Open<MainForm6>();
                Assert.NotNull(links);
                ListView list = (ListView)Field(Field(links, "state"), "filterListView");
                Assert.Equal(new[] { "http://127.0.0.1:9/a.zip", "http://127.0.0.1:9/b.bin" },
                    list.Items.Cast<ListViewItem>().Select(item => item.SubItems[3].Text).ToArray());
            }
            finally
            {
                if (links != null) links.Close();
                Marshal.FreeHGlobal(data.DataPointer);
                Marshal.FreeHGlobal(lParam);
            }
        }
    }

    [Fact]
    public void SecondCopyWithAPageSendsItOnAndOpensNoWindow()
    {
        // The first copy holds the single-instance lock; the user32 stand-in finds no window, so
        // the page is sent nowhere and this copy ends.
        ManualResetEvent held = new ManualResetEvent(false), done = new ManualResetEvent(false);
        Thread first = new Thread(delegate ()
        {
            bool acquired = SingleInstanceLauncher.TryAcquire();
            held.Set();
            done.WaitOne();
            if (acquired)
                ((Mutex)typeof(SingleInstanceLauncher).GetField("instanceMutex", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).ReleaseMutex();
        });
        first.Start();
        held.WaitOne();
        try
        {
            int before = Application.OpenForms.Count;
            MainForm.Main(new string[] { PageVerb, Page("http://127.0.0.1:9/c.zip") });
            Assert.Equal(before, Application.OpenForms.Count);
        }
        finally
        {
            done.Set();
            first.Join();
        }
    }

    [Fact]
    public void StartHiddenVerbStartsInTheTrayWithoutTheRegistrationDialog()
    {
        bool splash = false, minimised = false, tray = false;
        After(200, delegate { splash |= Open<SplashForm2>() != null; });
        RunMain(new string[] { HiddenVerb }, delegate (MainForm form)
        {
            minimised = !form.ShowInTaskbar;
            tray = form.trayIcon.Visible;
            return true;
        });
        Assert.False(splash);
        Assert.True(minimised);
        Assert.True(tray);
    }

    [Fact]
    public void CheckVerbSetsTheExitCodeFromTheUserKey()
    {
        MainForm.RunKeyUser.SetValue("CommandLineTest", "/opt/dam");
        try
        {
            MainForm.Main(new string[] { CheckVerb, "CommandLineTest", "/opt/dam" });
            Assert.Equal(0, Environment.ExitCode);
            MainForm.Main(new string[] { CheckVerb, "CommandLineTest", "/elsewhere" });
            Assert.Equal(1, Environment.ExitCode);
        }
        finally
        {
            Environment.ExitCode = 0;
            MainForm.RunKeyUser.DeleteValue("CommandLineTest", false);
        }
    }

    [Fact]
    public void ClearVerbRemovesTheNamedListAndOpensNoWindow()
    {
        MainForm.RunKeyMachine.SetValue("UncemProject", "1 2");
        int before = Application.OpenForms.Count;
        MainForm.Main(new string[] { ClearVerb, "UncemProject" });
        Assert.Null(MainForm.RunKeyMachine.GetValue("UncemProject"));
        Assert.Equal(before, Application.OpenForms.Count);
    }

    [Fact]
    public void InstallerVerbsEndWithoutAWindow()
    {
        // The four installer verbs must start with this prefix; their tokens cannot (hidden
        // strings), so only the prefix branch is reachable: it joins the value and ends.
        int before = Application.OpenForms.Count;
        MainForm.Main(new string[] { InstallerPrefix, "/opt", "dam" });
        Assert.Equal(before, Application.OpenForms.Count);
    }

    [Fact]
    public void LinkHandlerStartsTheProgramWithThePageVerbAndTheSixFields()
    {
        string url = "http://127.0.0.1:9/" + Guid.NewGuid().ToString("N") + ".zip";
        DamLinkHandler.LinkHandler.handleLinkForMediaGrabber(url, "x.zip", "http://127.0.0.1/", "a=b", "Title", "A file");
        // The started copy's command line, read from /proc; that copy is then ended.
        string[] args = null;
        for (int i = 0; i < 100 && args == null; i++)
        {
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                string[] parts;
                try { parts = File.ReadAllText(dir + "/cmdline").Split('\0'); }
                catch (Exception) { continue; }
                int exe = Array.FindIndex(parts, part => part.EndsWith("Helpers.exe"));
                if (exe != -1 && parts.Any(part => part.Contains(url)))
                {
                    args = parts.Skip(exe + 1).Take(parts.Length - exe - 2).ToArray();
                    Process.GetProcessById(int.Parse(Path.GetFileName(dir))).Kill();
                    break;
                }
            }
            Thread.Sleep(50);
        }
        Assert.Equal(new[] { PageVerb, string.Join("\n", url, "x.zip", "http://127.0.0.1/", "a=b", "Title", "A file") }, args);
    }

    // Answers every request with a small file.
    sealed class TinyServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly string Url;

        public TinyServer()
        {
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(delegate ()
                    {
                        try
                        {
                            using (client)
                            using (NetworkStream stream = client.GetStream())
                            {
                                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 1000\r\nContent-Type: application/octet-stream\r\n\r\n");
                                stream.Write(head, 0, head.Length);
                                stream.Write(new byte[1000], 0, 1000);
                            }
                        }
                        catch (Exception) { }
                    }) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
