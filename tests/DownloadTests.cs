using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Helpers;
using Microsoft.Win32;
using Xunit;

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
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\" + MainForm.AppFolderName);
            key.SetValue("ShowCompleteDialog", 0);
            key.SetValue("ShowFailureMessage", 0);
            key.SetValue("ShowAddDialog", 0);
            form = new MainForm(true);
            // The 5 s save timer is not part of these jobs.
            form.refreshTimer.Stop();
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

    static bool WaitFor(Func<bool> done, int ms = 60000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return done();
    }

    static bool Finished(DownloadItem item) { return (int)item.State == 7; }

    [Fact]
    public void RangedDownloadSplitsIntoConnectionsAndEndsWithTheServersBytes()
    {
        byte[] data = server.Add("big.bin", 1500000);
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
        byte[] data = server.Add("whole.bin", 1500000);
        DownloadItem item = Add("/norange/whole.bin", "whole.bin");
        int most = 0;
        Start(item);
        Assert.True(WaitFor(() => { most = Math.Max(most, item.Connection.Connections.Count); return Finished(item); }));
        Assert.Equal(1, most);
        Assert.Equal(data, File.ReadAllBytes(folder + "/whole.bin"));
    }

    // Too small to split: the one connection reads the size probe's response, which the server
    // cuts; the connection asks again from its last byte instead of reading the spent response.
    [Fact]
    public void DroppedConnectionGoesOnFromItsLastByte()
    {
        byte[] data = server.Add("cut.bin", 50000);
        server.CutAfter = 20000;
        DownloadItem item = Add("/range/cut.bin", "cut.bin");
        Start(item);
        Assert.True(WaitFor(() => Finished(item)));
        Assert.Contains("bytes=20000-", server.Ranges);
        Assert.Equal(data, File.ReadAllBytes(folder + "/cut.bin"));
    }

    [Fact]
    public void FinishedDownloadShowsTheCompletionNotice()
    {
        server.Add("notice.bin", 20000);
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
        byte[] data = server.Add("shown.bin", 6000000);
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

    [Fact]
    public void MissingFileFailsAndTheNextQueuedItemStarts()
    {
        byte[] data = server.Add("next.bin", 200000);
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
        byte[] data = server.Add("there.bin", 200000);
        File.WriteAllText(folder + "/there.bin", "old");
        DownloadItem item = Add("/range/there.bin", "there.bin");
        Start(item);
        Form prompt = null;
        Assert.True(WaitFor(() => (prompt = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null));
        prompt.Invoke(new Action(() => prompt.DialogResult = DialogResult.Yes));
        Assert.True(WaitFor(() => Finished(item)));
        Assert.Equal(data, File.ReadAllBytes(folder + "/there.bin"));
    }

    // /range/NAME honours "Range: bytes=N-[M]"; /norange/NAME always sends 200 with the whole file;
    // anything else is 404. Bodies go out in small timed pieces so a download lasts long enough
    // to split; CutAfter ends the next whole-file body early by closing the connection.
    sealed class LoopbackServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        public readonly List<string> Ranges = new List<string>();
        public int CutAfter;
        public readonly string Url;

        public LoopbackServer()
        {
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public byte[] Add(string name, int size)
        {
            byte[] data = new byte[size];
            new Random(size).NextBytes(data);
            files[name] = data;
            return data;
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { }
        }

        void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = reader.ReadLine().Split(' ');
                    string range = null, line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                        if (line.StartsWith("Range:", StringComparison.OrdinalIgnoreCase))
                            range = line.Substring(6).Trim();
                    string[] parts = request[1].Split('/');
                    byte[] data;
                    if (parts.Length != 3 || !files.TryGetValue(parts[2], out data))
                    {
                        Write(stream, "404 Not Found", "", new byte[0], true);
                        return;
                    }
                    lock (Ranges) Ranges.Add(range);
                    Match m = Regex.Match(range ?? "", @"bytes=(\d+)-(\d*)");
                    if (parts[1] == "range" && m.Success)
                    {
                        long from = long.Parse(m.Groups[1].Value);
                        long to = m.Groups[2].Value.Length > 0 ? long.Parse(m.Groups[2].Value) : data.Length - 1;
                        byte[] body = new byte[to - from + 1];
                        Array.Copy(data, from, body, 0, body.Length);
                        Write(stream, "206 Partial Content", "Content-Range: bytes " + from + "-" + to + "/" + data.Length + "\r\n", body, head: request[0] == "HEAD");
                    }
                    else
                        Write(stream, "200 OK", "", data, head: request[0] == "HEAD", cut: Interlocked.Exchange(ref CutAfter, 0));
                }
            }
            catch (Exception) { }
        }

        static void Write(Stream stream, string status, string headers, byte[] body, bool head, int cut = 0)
        {
            byte[] top = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nServer: loopback\r\nContent-Length: " + body.Length
                + "\r\n" + headers + "Connection: close\r\n\r\n");
            stream.Write(top, 0, top.Length);
            if (head)
                return;
            int end = cut > 0 ? cut : body.Length;
            for (int at = 0; at < end; at += 16384)
            {
                stream.Write(body, at, Math.Min(16384, end - at));
                Thread.Sleep(5);
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
