using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Helpers;
using Microsoft.Win32;

// The HTTP server the download tests start on 127.0.0.1. GET or HEAD /NAME (or /range/NAME)
// honours "Range: bytes=N-[M]"; /norange/NAME always sends 200 with the whole file, and
// /nolength/NAME does so with no Content-Length; a name not added is 404. Each file goes out in
// 16 KiB pieces with the pause given to Add after each piece, so a download can last long enough
// to split or to be paused. CutAfter ends the next whole-file body early by closing the
// connection (with no length, by resetting it). Ranges holds the Range header of each request
// (null when none).
sealed class LoopbackServer : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
    readonly Dictionary<string, int> pauses = new Dictionary<string, int>();
    public readonly List<string> Ranges = new List<string>();
    public int CutAfter;
    public readonly string Url;

    public LoopbackServer()
    {
        listener.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public long Size(string name)
    {
        byte[] data;
        return files.TryGetValue(name, out data) ? data.Length : -1L;
    }

    public byte[] Add(string name, int size, int pause = 0)
    {
        byte[] data = new byte[size];
        new Random(size).NextBytes(data);
        files[name] = data;
        pauses[name] = pause;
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
                lock (Ranges) Ranges.Add(range);
                string name = request[1].Substring(request[1].LastIndexOf('/') + 1);
                bool head = request[0] == "HEAD";
                byte[] data;
                if (!files.TryGetValue(name, out data))
                {
                    Write(stream, "404 Not Found", "", new byte[0], 0, true);
                    return;
                }
                Match m = Regex.Match(range ?? "", @"bytes=(\d+)-(\d*)");
                if (!request[1].StartsWith("/norange/") && m.Success)
                {
                    long from = long.Parse(m.Groups[1].Value);
                    long to = m.Groups[2].Value.Length > 0 ? long.Parse(m.Groups[2].Value) : data.Length - 1;
                    byte[] body = new byte[to - from + 1];
                    Array.Copy(data, from, body, 0, body.Length);
                    Write(stream, "206 Partial Content", "Content-Range: bytes " + from + "-" + to + "/" + data.Length + "\r\n", body, pauses[name], head);
                }
                else
                {
                    int cut = Interlocked.Exchange(ref CutAfter, 0);
                    bool sized = !request[1].StartsWith("/nolength/");
                    Write(stream, "200 OK", "", data, pauses[name], head, cut, sized);
                    if (!sized && cut > 0)
                    {
                        client.LingerState = new LingerOption(true, 0);
                        client.Client.Close();
                    }
                }
            }
        }
        catch (Exception) { }
    }

    static void Write(Stream stream, string status, string headers, byte[] body, int pause, bool head, int cut = 0, bool sized = true)
    {
        byte[] top = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nServer: loopback\r\n" + (sized ? "Content-Length: " + body.Length + "\r\n" : "")
            + headers + "Connection: close\r\n\r\n");
        stream.Write(top, 0, top.Length);
        if (head)
            return;
        int end = cut > 0 ? cut : body.Length;
        for (int at = 0; at < end; at += 16384)
        {
            stream.Write(body, at, Math.Min(16384, end - at));
            Thread.Sleep(pause);
        }
    }

    public void Dispose()
    {
        listener.Stop();
    }
}

static class DownloadWindow
{
    // The main window the download tests drive, with no completion, failure or add dialogs of
    // the list options; the 5 s save timer is not part of these jobs.
    internal static MainForm Create()
    {
        RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\" + MainForm.AppFolderName);
        key.SetValue("ShowCompleteDialog", 0);
        key.SetValue("ShowFailureMessage", 0);
        key.SetValue("ShowAddDialog", 0);
        MainForm form = new MainForm(true);
        form.refreshTimer.Stop();
        return form;
    }

    // Shown once and hidden, as the window is at start: the category tree fills on its first load.
    internal static MainForm CreateShown()
    {
        MainForm form = Create();
        form.Show();
        form.Hide();
        return form;
    }

    // An empty list and store, showing the given node of the category tree.
    internal static void Empty(MainForm form, FileTreePanel.NodeKind node)
    {
        ChangeTracker store = form.GetSettingsStore();
        store.Added.Clear();
        store.Removed.Clear();
        store.Pending.Clear();
        form.GetImageStore().SelectNode(node, -1);
        form.ReloadDownloads();
    }

    // As the "download selected links" dialog adds a link whose size it has probed.
    internal static DownloadItem Add(MainForm form, LoopbackServer server, string folder, string name, DownloadItem.DownloadState state)
    {
        DownloadItem item = new DownloadItem();
        item.Offset = server.Size(name);
        item.Name = server.Url + "/" + name;
        item.Owner = name;
        item.Group = folder + "\\" + name;
        form.GetSettingsStore().AddToState(state, item);
        form.GetStatusStore().AddItem(item);
        return item;
    }

    internal static void Select(MainForm form, params DownloadItem[] items)
    {
        foreach (ListViewItem row in form.GetStatusStore().GetListView().Items)
            row.Selected = items.Contains(row.Tag);
        // As the list's selection change does: the menus follow the selected download.
        form.GetPanelStore().RefreshView();
    }

    internal static bool WaitFor(Func<bool> done, int ms = 60000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return done();
    }

    // The countdown prompt a finished download opens on its own thread (unregistered, the
    // after-download option is forced) is answered No, so no two threads draw at once later.
    internal static void AnswerPrompts()
    {
        foreach (App.Settings.SplashForm prompt in Application.OpenForms.OfType<App.Settings.SplashForm>().ToArray())
            prompt.Invoke(new Action(() => prompt.DialogResult = DialogResult.Cancel));
    }
}
