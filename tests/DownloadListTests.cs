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

// Adding and managing downloads through the handlers the main window's menus call (File,
// Download, Queue, View), against a loopback HTTP server. Paths hold a backslash as the program
// builds them (MONO_IOMAP=all).
public class DownloadListTests : IDisposable
{
    static MainForm form;
    readonly LoopbackServer server = new LoopbackServer();
    readonly string folder = Path.Combine(Path.GetTempPath(), "dllist-" + Guid.NewGuid().ToString("N"));

    public DownloadListTests()
    {
        Directory.CreateDirectory(folder);
        if (form == null)
            form = DownloadWindow.CreateShown();
        // The queue node: the one whose order the move items change.
        DownloadWindow.Empty(form, FileTreePanel.NodeKind.Archive);
    }

    public void Dispose()
    {
        DownloadWindow.AnswerPrompts();
        Control.CheckForIllegalCrossThreadCalls = false;
        server.Dispose();
        try { Directory.Delete(folder, true); } catch { }
    }

    // Main menu item: 0 File, 1 Download, 2 Queue, 3 View.
    static void Click(int menu, int item)
    {
        form.Menu.MenuItems[menu].MenuItems[item].PerformClick();
    }

    DownloadItem Add(string name, DownloadItem.DownloadState state = DownloadItem.DownloadState.Queued)
    {
        return DownloadWindow.Add(form, server, folder, name, state);
    }

    static void Select(params DownloadItem[] items)
    {
        DownloadWindow.Select(form, items);
    }

    static DownloadItem[] Rows()
    {
        return form.GetStatusStore().GetListView().Items.Cast<ListViewItem>().Select(r => (DownloadItem)r.Tag).ToArray();
    }

    static bool Finished(DownloadItem item) { return (int)item.State == 7; }

    // Runs action on the UI thread once a form of type T is open (modal dialogs block the test).
    static void When<T>(Action<T> action) where T : Form
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        timer.Tick += delegate
        {
            T open = Application.OpenForms.OfType<T>().FirstOrDefault();
            if (open == null || !open.Visible)
                return;
            timer.Stop();
            timer.Dispose();
            action(open);
        };
        timer.Start();
    }

    static object Field(object owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }

    [Fact]
    public void BatchDialogAddsTheRangeAndOkDownloadsIt()
    {
        byte[] a = server.Add("fa.bin", 120000);
        byte[] b = server.Add("fb.bin", 90000);
        string preview = null;
        Exception edit = null;
        When<MainForm3>(dialog =>
        {
            Control url = (Control)Field(dialog, "urlBox");
            object controls = Field(dialog, "dialogControls");
            ((Control)Field(dialog, "endLetterBox")).Text = "b";
            url.Text = server.Url + "/f*";
            ((NumericUpDown)Field(dialog, "digitsInput")).Value = 10;
            preview = ((Control)Field(controls, "PathBox")).Text;
            ((RadioButton)Field(controls, "SecondRadio")).Checked = true;
            // The address is edited while a letter box is empty.
            ((Control)Field(controls, "NameBox")).Text = "";
            edit = Xunit.Record.Exception(() => url.Text = server.Url + "/f*.bin");
            ((Control)Field(controls, "NameBox")).Text = "a";
            ((Button)Field(controls, "OkButton")).PerformClick();
        });
        Control.CheckForIllegalCrossThreadCalls = true;
        Click(0, 1);
        Assert.Null(edit);
        // A width of 10 pads the first number to 10 places.
        string pad = ChangeTracker.DecodeString(2104074326, 1, null, 't');
        Assert.Equal(server.Url + "/f" + ChangeTracker.DecodeString(2104074325, 1, null, 'b') + string.Concat(Enumerable.Repeat(pad, 9)) + "1", preview);
        MainForm6 links = null;
        Assert.True(WaitFor(() => (links = Application.OpenForms.OfType<MainForm6>().FirstOrDefault()) != null));
        // As a user waits for the dialog's probe to name and size each link.
        Assert.True(WaitFor(() => !((Thread)Field(Field(links, "state"), "WorkerThread")).IsAlive));
        ListView list = (ListView)Field(Field(links, "state"), "filterListView");
        Assert.Equal(new[] { server.Url + "/fa.bin", server.Url + "/fb.bin" }, list.Items.Cast<ListViewItem>().Select(r => r.SubItems[3].Text));
        Assert.Equal(new[] { DownloadItem.FormatSize(a.Length), DownloadItem.FormatSize(b.Length) }, list.Items.Cast<ListViewItem>().Select(r => r.SubItems[2].Text));
        foreach (ListViewItem row in list.Items)
            row.SubItems[4].Text = folder + "\\" + row.Text;
        // The second row is renamed in the list, as a user types it: it saves under the new name.
        list.Items[1].Selected = true;
        ((Button)Field(Field(links, "state"), "collectUrlButton")).PerformClick();
        object rows = typeof(ListView).GetField("item_control", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
        TextBox box = (TextBox)rows.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).First(f => typeof(TextBox).IsAssignableFrom(f.FieldType)).GetValue(rows);
        box.Text = "fc.bin";
        box.GetType().GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { Keys.Enter });
        ((Button)Field(links, "applyButton")).PerformClick();
        DownloadItem[] added = form.GetSettingsStore().GetItems().Cast<DownloadItem>().ToArray();
        Assert.Equal(2, added.Length);
        Assert.True(WaitFor(() => added.All(Finished)));
        Assert.Equal(a, File.ReadAllBytes(folder + "/fa.bin"));
        Assert.EndsWith("\\fc.bin", added[1].Group);
        Assert.Equal(b, File.ReadAllBytes(added[1].Group));
    }

    [Fact]
    public void PauseThenResumeFromTheDownloadMenuFinishesFromTheKeptBytes()
    {
        byte[] data = server.Add("slow.bin", 600000, 150);
        DownloadItem item = Add("slow.bin");
        Select(item);
        Click(1, 0); // start / resume
        Assert.True(WaitFor(() => item.Size > 100000));
        Click(1, 1); // pause
        Assert.True(WaitFor(() => item.State == DownloadItem.DownloadState.Failed));
        Assert.False(Finished(item));
        long kept = item.Size;
        server.Ranges.Clear();
        Select(item);
        Click(1, 0);
        Assert.True(WaitFor(() => Finished(item)));
        Assert.True(kept > 0);
        Assert.DoesNotContain(server.Ranges, r => r == null || r.StartsWith("bytes=0-"));
        Assert.Equal(data, File.ReadAllBytes(folder + "/slow.bin"));
    }

    [Fact]
    public void RemoveFromTheDownloadMenuTakesTheDownloadOutOfTheListAndTheStore()
    {
        DownloadItem keep = Add("keep.bin");
        DownloadItem gone = Add("gone.bin");
        Select(gone);
        When<MessageDialog>(dialog => dialog.DialogResult = DialogResult.OK);
        Click(1, 13);
        Assert.Equal(new[] { keep }, Rows());
        Assert.DoesNotContain(gone, form.GetSettingsStore().GetItems().Cast<DownloadItem>());
    }

    [Fact]
    public void MoveToTopAndToBottomReorderTheQueueAndTheList()
    {
        Add("1.bin");
        Add("2.bin");
        DownloadItem third = Add("3.bin");
        Select(third);
        Click(1, 4);
        Assert.Equal("3.bin,1.bin,2.bin", Order(form.GetSettingsStore().Added.Cast<DownloadItem>()));
        Assert.Equal("3.bin,1.bin,2.bin", Order(Rows()));
        Select(third);
        Click(1, 5);
        Assert.Equal("1.bin,2.bin,3.bin", Order(form.GetSettingsStore().Added.Cast<DownloadItem>()));
        Assert.Equal("1.bin,2.bin,3.bin", Order(Rows()));
        Add("4.bin");
        Select(Rows()[1], Rows()[2]);
        Click(1, 5);
        string order = Order(form.GetSettingsStore().Added.Cast<DownloadItem>());
        Assert.StartsWith("1.bin,4.bin,", order);
        Assert.Equal(order, Order(Rows()));
    }

    static string Order(IEnumerable<DownloadItem> items)
    {
        return string.Join(",", items.Select(i => i.Owner));
    }

    [Fact]
    public void ClearFinishedFromTheQueueMenuRemovesOnlyFinishedDownloads()
    {
        byte[] data = server.Add("done.bin", 50000);
        DownloadItem done = Add("done.bin");
        DownloadItem waiting = Add("waiting.bin", DownloadItem.DownloadState.Failed);
        Select(done);
        Click(1, 0);
        Assert.True(WaitFor(() => Finished(done)));
        // The node of finished downloads lists it with its name.
        form.GetImageStore().SelectNode(FileTreePanel.NodeKind.Document, -1);
        form.ReloadDownloads();
        Assert.Equal(new[] { "done.bin" }, form.GetStatusStore().GetListView().Items.Cast<ListViewItem>().Select(r => r.Text));
        When<MessageDialog>(dialog => dialog.DialogResult = DialogResult.OK);
        Click(2, 3);
        Assert.Equal(new[] { waiting }, form.GetSettingsStore().GetItems().Cast<DownloadItem>());
        Assert.Empty(Rows());
    }

    [Fact]
    public void SortByColumnFromTheViewMenuOrdersTheList()
    {
        // The queue node keeps the queue order; the node of all downloads sorts.
        form.GetImageStore().SelectNode(FileTreePanel.NodeKind.Root, -1);
        Add("b.bin");
        Add("c.bin");
        Add("a.bin");
        MenuItem byName = form.MenuRoot.MenuItems[0];
        byName.PerformClick();
        string once = Order(Rows());
        byName.PerformClick();
        Assert.True(byName.Checked);
        Assert.Contains(once, new[] { "a.bin,b.bin,c.bin", "c.bin,b.bin,a.bin" });
        Assert.Equal(string.Join(",", once.Split(',').Reverse()), Order(Rows()));
    }

    [Fact]
    public void ViewCheckItemsToggleGridLinesToolbarAndDropTarget()
    {
        // Shown, so that the toolbar's Visible tells what the handler set (a hidden window's
        // children all read hidden); the starting values come from the items, whatever the registry holds.
        form.Show();
        ListView list = form.GetStatusStore().GetListView();
        bool grid = list.GridLines, bar = form.ClearMenu.Checked, drop = form.ItemsHost.Checked;
        try
        {
            form.AboutMenu.PerformClick();
            form.ClearMenu.PerformClick();
            form.ItemsHost.PerformClick();
            Assert.Equal(!grid, list.GridLines);
            Assert.Equal(!grid, form.AboutMenu.Checked);
            Assert.Equal(!bar, form.ClearMenu.Checked);
            Assert.Equal(!bar, form.ToolbarControl.Visible);
            Assert.Equal(!drop, form.ItemsHost.Checked);
            Assert.True(form.DownloadsWindow.Visible == !drop && form.DownloadsWindow.AllowDrop);
            form.AboutMenu.PerformClick();
            form.ClearMenu.PerformClick();
            form.ItemsHost.PerformClick();
            Assert.Equal(grid, list.GridLines);
            Assert.Equal(bar, form.ClearMenu.Checked);
            Assert.Equal(bar, form.ToolbarControl.Visible);
            Assert.Equal(drop, form.ItemsHost.Checked);
            Assert.Equal(drop, form.DownloadsWindow.Visible);
        }
        finally { form.Hide(); }
    }

    [Fact]
    public void ExportedListImportsBackAsPausedDownloads()
    {
        server.Add("x.bin", 1000);
        server.Add("y.bin", 1000);
        DownloadItem x = Add("x.bin");
        DownloadItem y = Add("y.bin");
        string file = folder + "/list.lst";
        AnswerFileDialog(file);
        Click(0, 3);
        Assert.Equal(new[] { x.Name, y.Name }, File.ReadAllLines(file));

        form.GetSettingsStore().Added.Clear();
        form.ReloadDownloads();
        AnswerFileDialog(file);
        // Import asks the server for each name on the window's thread, which under Mono's
        // HttpWebRequest only ends by the timeout (the options' Timeout, in seconds).
        ushort timeout = form.GetNotifyStore().Scheduler.ColumnCount;
        form.GetNotifyStore().Scheduler.ColumnCount = 1;
        try { Click(0, 4); }
        finally { form.GetNotifyStore().Scheduler.ColumnCount = timeout; }
        DownloadItem[] imported = form.GetSettingsStore().GetItems().Cast<DownloadItem>().ToArray();
        Assert.Equal(new[] { x.Name, y.Name }, imported.Select(i => i.Name));
        // Imported rows are stopped (5), not downloading: Exit goes ahead.
        Assert.All(imported, i => Assert.Equal(DownloadItem.DownloadState.Failed, i.State));
        Assert.True(form.queueManager.CanExit());
        Assert.Equal(imported, Rows());
    }

    [Fact]
    public void NewDownloadDialogRefusesAnEmptyAddress()
    {
        UrlCookieForm dialog = new UrlCookieForm(form);
        string shown = null;
        dialog.Shown += delegate
        {
            Form message = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (message == null) return;
                timer.Stop();
                shown = message.Text;
                message.Close();
                dialog.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            ((ComboBox)Field(dialog, "urlComboBox")).Text = "  ";
            ((Button)dialog.AcceptButton).PerformClick();
        };
        DialogResult result = dialog.ShowDialog(form);
        Assert.NotNull(shown);
        Assert.Equal(DialogResult.Cancel, result);
        Assert.Empty(form.GetSettingsStore().GetItems());
    }

    [Fact]
    public void ToolbarAddButtonOpensTheNewDownloadDialog()
    {
        bool opened = false;
        When<UrlCookieForm>(dialog => { opened = true; dialog.DialogResult = DialogResult.Cancel; });
        ActionToolBar bar = form.ToolbarControl;
        typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(bar.ThirdButton) });
        Assert.True(opened);
    }

    [Fact]
    public void TrayMenuStartsTheQueueAndRestoresTheWindow()
    {
        byte[] data = server.Add("tray.bin", 40000);
        DownloadItem item = Add("tray.bin");
        form.trayIcon.ContextMenu.MenuItems[0].PerformClick(); // start all
        Assert.True(WaitFor(() => Finished(item)));
        Assert.Equal(data, File.ReadAllBytes(folder + "/tray.bin"));
        Assert.False(form.Visible);
        form.RestoreMenuItem.PerformClick();
        Assert.True(form.Visible);
        form.Hide();
    }

    // A new download whose file is not there yet goes on without the "file exists" prompt
    // (a link the server does not have, so the download ends without writing anywhere).
    [Fact]
    public void LinkDroppedOnTheListBecomesADownload()
    {
        bool prompted = false;
        When<ExportDialog>(dialog => { prompted = true; dialog.Close(); });
        DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.Text, server.Url + "/dropped.bin"), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
        ListView list = form.GetStatusStore().GetListView();
        foreach (string handler in new[] { "OnDragEnter", "OnDragDrop" })
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { drop });
        Assert.Equal(DragDropEffects.Copy, drop.Effect);
        Assert.True(WaitFor(() => server.Ranges.Count > 0));
        Assert.False(prompted);
    }

    [Fact]
    public void PropertiesDialogOkKeepsTheEditedPath()
    {
        DownloadItem item = Add("props.bin", DownloadItem.DownloadState.Paused);
        Select(item);
        When<ExportForm>(dialog =>
        {
            object controls = Field(dialog, "dialogControls");
            ((Control)Field(controls, "UserBox")).Text = folder + "\\renamed.bin";
            ((Button)Field(controls, "OkButton")).PerformClick();
        });
        form.settingsMenuItem.PerformClick();
        Assert.Equal(folder + "\\renamed.bin", item.Group);
    }

    // Mono's file dialogs are forms: type the name and press the accept button.
    static void AnswerFileDialog(string path)
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        timer.Tick += delegate
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f != form && f.AcceptButton != null && Descendants(f).OfType<ComboBox>().Any());
            if (dialog == null || !dialog.Visible) return;
            timer.Stop();
            timer.Dispose();
            ComboBox name = Descendants(dialog).OfType<ComboBox>().First(c => c.GetType().Name == "ComboBox" && c.DropDownStyle == ComboBoxStyle.DropDown);
            name.Text = path;
            ((Button)dialog.AcceptButton).PerformClick();
        };
        timer.Start();
    }

    static IEnumerable<Control> Descendants(Control control)
    {
        foreach (Control child in control.Controls)
        {
            yield return child;
            foreach (Control inner in Descendants(child))
                yield return inner;
        }
    }
}
