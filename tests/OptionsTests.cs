using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using App.Dialogs;
using App.Settings;
using Helpers;
using Microsoft.Win32;
using Xunit;

// Tools > Options (HelpActions.ShowIndex → TreePickerForm): each page's values go through the
// dialog's OK, take effect, and come back from the registry as the next start loads them.
public class OptionsTests : IDisposable
{
    // The options set here steer other tests' downloads (proxy, retries, after-download actions):
    // each test puts the program's registry values back.
    private readonly Dictionary<string, KeyValuePair<object, RegistryValueKind>> values = new Dictionary<string, KeyValuePair<object, RegistryValueKind>>();

    public OptionsTests()
    {
        foreach (string name in MainForm.RunKeyUser.GetValueNames())
            values[name] = new KeyValuePair<object, RegistryValueKind>(MainForm.RunKeyUser.GetValue(name), MainForm.RunKeyUser.GetValueKind(name));
    }

    public void Dispose()
    {
        foreach (string name in MainForm.RunKeyUser.GetValueNames())
            if (!values.ContainsKey(name))
                MainForm.RunKeyUser.DeleteValue(name, false);
        foreach (KeyValuePair<string, KeyValuePair<object, RegistryValueKind>> value in values)
            MainForm.RunKeyUser.SetValue(value.Key, value.Value.Key, value.Value.Value);
    }

    // Runs action on the UI thread's next timer tick (modal dialogs block the test otherwise).
    private static void After(int ms, Action action)
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = ms;
        timer.Tick += delegate { timer.Stop(); timer.Dispose(); action(); };
        timer.Start();
    }

    // Closes the modal dialog (message box, nag) that the next step opens; returns its type name.
    private static Func<string> CloseNextDialog()
    {
        string seen = null;
        After(200, delegate
        {
            foreach (Form open in Application.OpenForms)
                if (open.Modal && !(open is TreePickerForm))
                {
                    seen = open.GetType().Name;
                    open.Close();
                    break;
                }
        });
        return () => seen;
    }

    // A private field, or a path of fields ("controls.HostTextBox"), of a page.
    private static T Get<T>(object owner, string path)
    {
        foreach (string name in path.Split('.'))
            owner = owner.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        return (T)owner;
    }

    // Tools > Options as the menu opens it (the hidden main window gets the modeless dialog).
    private static TreePickerForm Open(MainForm form)
    {
        form.Log.ShowIndex();
        return form.Log.helpForm;
    }

    private static T Page<T>(TreePickerForm dialog) where T : Control
    {
        foreach (Control page in Get<EventBinder.PageState>(dialog, "pageState").Pages)
            if (page is T)
                return (T)page;
        return null;
    }

    private static void Ok(TreePickerForm dialog)
    {
        ((Button)dialog.AcceptButton).PerformClick();
    }

    // The stores as the next start reads them.
    private static ResourceHost Restart(MainForm form)
    {
        form.GetNotifyStore().Save();
        return ResourceHost.Create();
    }

    [Fact]
    public void GeneralPageTrayOptionHidesAndShowsTheTrayIcon()
    {
        using (MainForm form = new MainForm(true))
        {
            TreePickerForm dialog = Open(form);
            OptionsPanel page = Page<OptionsPanel>(dialog);
            Get<CheckBox>(page, "trayIconCheck").Checked = false;
            Get<CheckBox>(page, "secondaryCheckA").Checked = true;
            Ok(dialog);
            Assert.False(dialog.Visible);
            Assert.False(form.trayIcon.Visible);
            ResourceHost saved = Restart(form);
            Assert.False(saved.Cache.ShowTrayIcon);
            Assert.True(saved.Cache.ShowDetailsOnStart);

            dialog = Open(form);
            Assert.False(Get<CheckBox>(page, "trayIconCheck").Checked);
            Get<CheckBox>(page, "trayIconCheck").Checked = true;
            Ok(dialog);
            Assert.True(form.trayIcon.Visible);
            Assert.True(Restart(form).Cache.ShowTrayIcon);
        }
    }

    [Fact]
    public void StoragePageKeepsTheChosenDownloadFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "options-folder");
        using (MainForm form = new MainForm(true))
        {
            TreePickerForm dialog = Open(form);
            FolderBrowserControl page = Page<FolderBrowserControl>(dialog);
            Get<RadioButton>(page, "controls.ThumbnailRadio").Checked = true; // never ask again
            Get<TextBox>(page, "folderPathTextBox").Text = folder;
            Ok(dialog);
            Assert.False(dialog.Visible);
            ResourceHost saved = Restart(form);
            Assert.False(saved.Loader.IsConfigured());
            Assert.Equal(folder, saved.Loader.GetPath(null));
        }
    }

    [Fact]
    public void ConnectionPageValuesReachTheDownloadEngine()
    {
        using (MainForm form = new MainForm(true))
        {
            TreePickerForm dialog = Open(form);
            ModemSettingsControl page = Page<ModemSettingsControl>(dialog);
            Get<ComboBox>(page, "controls.ItemComboBox").SelectedIndex = 5; // 6 connections
            Get<TextBox>(page, "controls.ValueTextBox").Text = "2";
            Get<TextBox>(page, "secondValueTextBox").Text = "7";
            Get<TextBox>(page, "thirdValueTextBox").Text = "40";
            Get<NumericUpDown>(page, "controls.CountUpDown").Value = 9;
            Ok(dialog);
            Assert.False(dialog.Visible);

            HttpHelper.RequestContext request = null;
            FileDownloader.InitRequestContext(ref request, new DownloadItem(), form);
            Assert.Equal(7000, request.RetryDelay);
            Assert.Equal(9, request.RetryCount);
            Assert.Equal(40000, request.Timeout);
            ResourceHost saved = Restart(form);
            Assert.Equal(6, saved.Scheduler.MaxConnections);
            Assert.Equal(2, saved.Scheduler.MaxDownloads);
        }
    }

    [Fact]
    public void UnregisteredGatesShowTheNagAndKeepTheirLimits()
    {
        using (MainForm form = new MainForm(true))
        {
            TreePickerForm dialog = Open(form);
            OptionsPanel general = Page<OptionsPanel>(dialog);
            CheckBox restricted = Get<CheckBox>(general, "restrictedCheckA");
            restricted.Checked = true;
            Func<string> nag = CloseNextDialog();
            general.GetType().GetMethod("restrictedCheckA_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(general, new object[] { null, null });
            Assert.Equal("PhotoDialog", nag());
            Assert.False(restricted.Checked);

            ComboBox connections = Get<ComboBox>(Page<ModemSettingsControl>(dialog), "controls.ItemComboBox");
            nag = CloseNextDialog();
            connections.SelectedIndex = 14; // 15 connections
            Assert.Equal("PhotoDialog", nag());
            Assert.Equal(9, connections.SelectedIndex);

            restricted.Checked = true; // stored as disabled all the same
            Ok(dialog);
            ResourceHost saved = Restart(form);
            Assert.True(saved.Cache.RestrictedOptionADisabled);
            Assert.Equal(10, saved.Scheduler.MaxConnections);
        }
    }

    [Fact]
    public void FilterPageKeepsItsOptionsAndAddedEntry()
    {
        using (MainForm form = new MainForm(true))
        {
            TreePickerForm dialog = Open(form);
            dialog.SelectPage(TreePickerForm.PageKind.Archive);
            FilterPanel page = Page<FilterPanel>(dialog);
            Get<CheckBox>(page, "chkOnlyNew").Checked = true;
            Get<CheckBox>(page, "chkAutoSearch").Checked = true;
            Get<ListView>(page, "lstSkipList").Items.Clear();
            After(200, delegate
            {
                foreach (Form open in Application.OpenForms)
                    if (open is CookieEditDialog)
                    {
                        Get<TextBox>(open, "nameTextBox").Text = "skip-me";
                        ((Button)open.AcceptButton).PerformClick();
                        break;
                    }
            });
            Get<Button>(page, "btnAdd").PerformClick();
            Ok(dialog);
            ResourceHost saved = Restart(form);
            Assert.True(saved.Ribbon.Locked);
            Assert.Single(saved.Ribbon.entries);
            Assert.Equal("skip-me", saved.Ribbon.entries[0].Name);
            MainForm.RunKeyUser.DeleteSubKeyTree("DragDrop", false);
        }
    }

    [Fact]
    public void ProxyPageSendsTheEnginesRequestsThroughTheProxy()
    {
        TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        string requestLine = null;
        Thread server = new Thread(delegate ()
        {
            using (TcpClient client = proxy.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                requestLine = reader.ReadLine();
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                stream.Write(reply, 0, reply.Length);
            }
        });
        server.IsBackground = true;
        server.Start();
        IWebProxy system = WebRequest.DefaultWebProxy;
        try
        {
            using (MainForm form = new MainForm(true))
            {
                TreePickerForm dialog = Open(form);
                ProxySettingsPanel page = Page<ProxySettingsPanel>(dialog);
                Get<CheckBox>(page, "enableCheckBox").Checked = true;
                // Detect takes the host name of the system's proxy, which the engine then no longer has.
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port + "/");
                EventBinder.PageState pages = Get<EventBinder.PageState>(dialog, "pageState");
                pages.Tree.SelectedNode = pages.Tree.Nodes[Array.IndexOf(pages.Pages, page)];
                Get<Button>(page, "detectButton").PerformClick();
                WebRequest.DefaultWebProxy = system;
                Assert.Equal("127.0.0.1", Get<TextBox>(page, "bindings.HostTextBox").Text);
                Get<TextBox>(page, "bindings.HostTextBox").Text = "127.0.0.1";
                Get<TextBox>(page, "portTextBox").Text = ((IPEndPoint)proxy.LocalEndpoint).Port.ToString();
                Get<TextBox>(page, "bindings.UserTextBox").Text = "bob";
                Get<TextBox>(page, "bindings.PasswordTextBox").Text = "pw";
                Ok(dialog);
                Assert.False(dialog.Visible);

                HttpHelper.RequestContext request = null;
                FileDownloader.InitRequestContext(ref request, new DownloadItem(), form);
                Assert.Equal("bob", ((NetworkCredential)request.Proxy.Credentials).UserName);
                request.Url = "http://downloads.invalid/file.bin";
                // The engine asks from its worker threads, not the window's.
                WebResponse response = null;
                Thread worker = new Thread(delegate () { response = HttpHelper.GetResponse(request); });
                worker.Start();
                Assert.True(worker.Join(10000));
                Assert.NotNull(response);
                response.Close();
                Assert.Equal("GET http://downloads.invalid/file.bin HTTP/1.1", requestLine);
                ResourceHost saved = Restart(form);
                Assert.True(saved.Writer.IsEnabled);
                Assert.Equal(((IPEndPoint)proxy.LocalEndpoint).Port, saved.Writer.Port);
                Assert.Equal("pw", saved.Writer.CachePath);
            }
        }
        finally
        {
            WebRequest.DefaultWebProxy = system;
            proxy.Stop();
        }
    }

    [Fact]
    public void DialUpPageKeepsTheEntryAndItsLoginAcrossAStart()
    {
        string hostSettings = Path.GetTempFileName();
        File.WriteAllText(hostSettings, "entry=Office\nentry=Work\n");
        Environment.SetEnvironmentVariable("WINHOST_SETTINGS", hostSettings);
        try
        {
            using (MainForm form = new MainForm(true))
            {
                TreePickerForm dialog = Open(form);
                OptionsPanel2 page = Page<OptionsPanel2>(dialog);
                Get<CheckBox>(page, "controls.EnableCheck").Checked = true;
                Get<ComboBox>(page, "controls.ModeCombo").SelectedItem = "Work";
                Get<TextBox>(page, "controls.HostBox").Text = "alice";
                Get<TextBox>(page, "controls.PortBox").Text = "secret";
                Get<TextBox>(page, "controls.UserNameBox").Text = "4";
                Get<TextBox>(page, "controls.PasswordValueBox").Text = "20";
                Ok(dialog);
                Assert.False(dialog.Visible);
                form.GetNotifyStore().Save();
            }
            using (MainForm form = new MainForm(true))
            {
                CharTable saved = form.GetNotifyStore().Validator;
                Assert.True(saved.Enabled);
                Assert.Equal("Work", saved.EntryName);
                Assert.Equal(4, saved.RetryCount);
                Assert.Equal(20, saved.RetryDelay);
                OptionsPanel2 page = Page<OptionsPanel2>(Open(form));
                Assert.Equal("alice", Get<TextBox>(page, "controls.HostBox").Text);
                Assert.Equal("secret", Get<TextBox>(page, "controls.PortBox").Text);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("WINHOST_SETTINGS", null);
            File.Delete(hostSettings);
        }
    }

    [Fact]
    public void AfterDownloadPageKeepsItsActionsButNotTheForcedOneWhileUnregistered()
    {
        using (MainForm form = new MainForm(true))
        {
            TreePickerForm dialog = Open(form);
            SettingsControl page = Page<SettingsControl>(dialog);
            Get<CheckBox>(page, "defaultProxyCheckBox").Checked = true;
            Get<ComboBox>(page, "proxyVersionComboBox").SelectedIndex = 2;
            Get<CheckBox>(page, "sharedControls.autoSaveCheckBox").Checked = true;
            Get<CheckBox>(page, "noneProxyCheckBox").Checked = true;
            Ok(dialog);
            Assert.False(dialog.Visible);
            App.Settings.RegistrySettings2 saved = Restart(form).Reader;
            Assert.True(saved.ShowGrid);
            Assert.Equal((App.Settings.RegistrySettings2.StateKey)2, saved.StartupState);
            Assert.True(saved.IsFullScreen);
            Assert.False(saved.ShowRuler);
        }
    }

    [Fact]
    public void DialogOpenedAgainAfterItsFirstModalUseClosesOnOk()
    {
        using (MainForm form = new MainForm(true))
        {
            form.Show();
            After(200, delegate { Ok(form.Log.helpForm); });
            form.Log.ShowIndex(); // the first open is modal over the shown window
            TreePickerForm dialog = Open(form); // later ones are modeless
            Assert.True(dialog.Visible);
            Ok(dialog);
            Assert.False(dialog.Visible);
        }
    }

    [Fact]
    public void RefusedInputKeepsTheDialogOnItsPageAndCancelKeepsTheOldValues()
    {
        using (MainForm form = new MainForm(true))
        {
            TreePickerForm dialog = Open(form);
            ProxySettingsPanel proxy = Page<ProxySettingsPanel>(dialog);
            Get<TextBox>(proxy, "portTextBox").Text = "8080";
            Ok(dialog);
            TreeView tree = Get<EventBinder.PageState>(dialog, "pageState").Tree;

            // A bad port: its message, and the dialog stays open on the proxy page.
            dialog = Open(form);
            Get<TextBox>(proxy, "portTextBox").Text = "";
            Func<string> message = CloseNextDialog();
            Ok(dialog);
            Assert.NotNull(message());
            Assert.True(dialog.Visible);
            Assert.Equal(DialogResult.None, dialog.DialogResult);
            Assert.Same(proxy, Get<EventBinder.PageState>(dialog, "pageState").Pages[tree.SelectedNode.Index]);
            Assert.Equal(8080, form.GetNotifyStore().Writer.Port);

            // A bad redial count on the dial-up page, after the proxy page.
            Get<TextBox>(proxy, "portTextBox").Text = "8081";
            OptionsPanel2 dialUp = Page<OptionsPanel2>(dialog);
            Get<TextBox>(dialUp, "controls.UserNameBox").Text = "99999";
            message = CloseNextDialog();
            Ok(dialog);
            Assert.NotNull(message());
            Assert.True(dialog.Visible);
            Assert.Same(dialUp, Get<EventBinder.PageState>(dialog, "pageState").Pages[tree.SelectedNode.Index]);

            Get<TextBox>(dialUp, "controls.UserNameBox").Text = "3";
            Ok(dialog);
            Assert.False(dialog.Visible);

            // Cancel: the stores keep their values and the reopened page shows them.
            dialog = Open(form);
            Get<TextBox>(proxy, "portTextBox").Text = "9090";
            dialog.CancelButton.PerformClick();
            Assert.False(dialog.Visible);
            dialog = Open(form);
            Assert.Equal("8081", Get<TextBox>(proxy, "portTextBox").Text);
            Assert.Equal(8081, Restart(form).Writer.Port);
        }
    }
}
