using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using App.Settings;
using Helpers;
using Xunit;

public class HelpAndRegistrationTests
{
    // Runs action on the UI thread's next timer tick (modal dialogs block the test otherwise).
    private static System.Windows.Forms.Timer After(int ms, Action action)
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = ms;
        timer.Tick += delegate { timer.Stop(); action(); };
        timer.Start();
        return timer;
    }

    private static T OpenForm<T>() where T : Form
    {
        foreach (Form form in Application.OpenForms)
            if (form is T)
                return (T)form;
        return null;
    }

    [Fact]
    public void WrongStoredKeyLeavesTheProgramUnregistered()
    {
        // A registration stored as the fallback blobs (ReadRegistryBlobs): code, then name.
        string codeName = ProfileEditorForm.Decode(1869461686, 9L, 5, null);
        string nameName = ProfileEditorForm.Decode(1869461843, 7L, 7, null);
        MainForm.RunKeyUser.SetValue(codeName, Encoding.Unicode.GetBytes("12345678"));
        MainForm.RunKeyUser.SetValue(nameName, Encoding.Unicode.GetBytes("ABCDEFGH-IJKLMNOPQRST"));
        try
        {
            using (MainForm form = new MainForm(true))
            {
                // (The check stops at the hidden Base32 alphabet, before it would clear the values.)
                Assert.Equal(MainForm.ItemKind.Unregistered, form.currentState);
                // The registration menu (the last one) stays.
                Assert.Same(form.AboutMenuItem2, form.Menu.MenuItems[form.Menu.MenuItems.Count - 1]);
            }
        }
        finally
        {
            MainForm.RunKeyUser.DeleteValue(codeName, false);
            MainForm.RunKeyUser.DeleteValue(nameName, false);
        }
    }

    [Fact]
    public void HandlerErrorShowsTheErrorDialogWhoseIgnoreSilencesLaterOnes()
    {
        Exception error = new InvalidOperationException("handler failed");
        string details = null;
        bool ignored = false;
        ErrorDialog.SendReports = false;
        try
        {
            After(100, delegate
            {
                ErrorDialog dialog = OpenForm<ErrorDialog>();
                details = dialog.DetailsText.Text;
                dialog.DetailsOption.Checked = true;
                dialog.CancelButton.PerformClick();
                ignored = dialog.DialogResult == DialogResult.Ignore;
            });
            ErrorDialog.OnThreadException(null, new ThreadExceptionEventArgs(error));
            Assert.Contains("handler failed", details);
            Assert.True(ignored);
            Assert.True(ErrorDialog.SendReports);

            // Ignored: the next error shows no dialog (ShowDialog would block here).
            ErrorDialog.OnThreadException(null, new ThreadExceptionEventArgs(error));
        }
        finally
        {
            ErrorDialog.SendReports = false;
        }
    }

    [Fact]
    public void CheckForUpdatesAsksTheConfiguredServerAndShowsTheAnswer()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string request = null;
        Thread server = new Thread(delegate ()
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                request = new StreamReader(stream).ReadLine();
                byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 10\r\nConnection: close\r\n\r\nup to date");
                stream.Write(answer, 0, answer.Length);
            }
        });
        server.IsBackground = true;
        server.Start();
        // The UpdateServer setting of the .config, put in the configuration Mono has loaded (it reads the file once).
        object configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        KeyValueConfigurationCollection appSettings = ((Configuration)configSystem.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(configSystem)).AppSettings.Settings;
        appSettings.Add("UpdateServer", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/update");
        string caption = null;
        object shown = null;
        try
        {
            using (MainForm form = new MainForm(true))
            {
                After(100, delegate
                {
                    Form answer = Application.OpenForms[Application.OpenForms.Count - 1];
                    caption = answer.Text;
                    // Mono's message box keeps its text here.
                    shown = answer.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(answer);
                    answer.Close();
                });
                form.statusView.Notify(form.OpenWindowMenuItem, EventArgs.Empty);
                Assert.StartsWith("GET /update?kind=AddToExceptionList&version=", request);
                Assert.Equal(MainForm.GetErrorText(form.currentState), caption);
                Assert.Equal("up to date", shown);
            }
        }
        finally
        {
            listener.Stop();
            appSettings.Remove("UpdateServer");
        }
    }

    [Fact]
    public void HelpMenuOpensTheExceptionsListAndTheInformationWindow()
    {
        using (MainForm form = new MainForm(true))
        {
            IntPtr handle = form.Handle;
            foreach (MenuItem item in new[] { form.ExitMenuItem2, form.ReloadMenuItem })
            {
                Form shown = null;
                After(300, delegate { foreach (Form open in Application.OpenForms) if (open.Modal) shown = open; shown.Close(); });
                item.PerformClick();
                Assert.IsType(item == form.ExitMenuItem2 ? typeof(SplashForm2) : typeof(MainForm5), shown);
            }
        }
    }

    // Starts the dial-up notice on an offline host (host settings as given) for the Office entry,
    // runs body with the notice and the host settings file, and clears what the notice leaves.
    static void WithDialUpNotice(string host, short retries, short delay, Action<SplashForm, string> body)
    {
        string settings = Path.GetTempFileName();
        File.WriteAllText(settings, host);
        Environment.SetEnvironmentVariable("WINHOST_SETTINGS", settings);
        try
        {
            using (MainForm form = new MainForm(true))
            {
                IntPtr handle = form.Handle;
                CharTable dial = form.GetSettingsObject().Validator;
                dial.Enabled = true;
                dial.EntryName = "Office";
                dial.RetryCount = retries;
                dial.RetryDelay = delay;

                Assert.True(DownloadMenuForm.StartVirusScan(form));
                body(SplashForm.SharedState.Instance, settings);
            }
        }
        finally
        {
            SplashForm.SharedState.Instance = null;
            SplashForm.IsRunning = false;
            SplashForm.WindowHandle = IntPtr.Zero;
            Environment.SetEnvironmentVariable("WINHOST_SETTINGS", null);
            File.Delete(settings);
        }
    }

    [Fact]
    public void OfflineAutoDialShowsTheDialUpNoticeThatDialsThePhoneBookEntry()
    {
        WithDialUpNotice("online=0\nentry=Office\n", 1, 1, (notice, settings) =>
        {
            Assert.True(notice.Visible);
            TextBox title = (TextBox)typeof(SplashForm).GetField("titleTextBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(notice);
            TextBox message = (TextBox)typeof(SplashForm).GetField("messageTextBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(notice);
            Assert.Equal("Office", title.Text);

            // Dialled: the connected text (ExceptionMessages token) shows, then the notice closes.
            string connected = ExceptionMessages.LookupString(12L, 315535410, 7);
            bool sawConnected = false;
            DateTime end = DateTime.Now.AddSeconds(8);
            while (SplashForm.IsRunning && DateTime.Now < end)
            {
                sawConnected |= message.Text == connected;
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(sawConnected);
            Assert.False(SplashForm.IsRunning);
            // Closed, it is no longer the shared instance that a completion notice would reuse.
            Assert.Null(SplashForm.SharedState.Instance);
        });
    }

    [Fact]
    public void HangingUpDuringTheWaitBetweenDialsStopsTheRedials()
    {
        WithDialUpNotice("online=0\nentry=Office\ndial=0\n", 5, 2, (notice, settings) =>
        {
            // The first dial failed: Retry is enabled only during the wait before the next one.
            Button retry = (Button)typeof(SplashForm).GetField("openButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(notice);
            Assert.True(DownloadWindow.WaitFor(() => retry.Enabled, 5000));
            notice.cancelButton.PerformClick();
            Assert.False(notice.Visible);

            // A dial from now on would connect and keep its connection handle.
            File.WriteAllText(settings, "online=0\nentry=Office\ndial=1\n");
            Assert.False(DownloadWindow.WaitFor(() => SplashForm.WindowHandle != IntPtr.Zero, 3000));
        });
    }
}
