using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Settings;
using Helpers;
using Microsoft.Win32;
using Xunit;

// The category tree (FileTreePanel) and its menu handlers (CategoryView), the category list
// (ProgramList) and site logins (EntryRegistry, SiteInputForm).
public class CategoryTests : IDisposable
{
    static MainForm form;
    readonly string folder = Path.Combine(Path.GetTempPath(), "cattest-" + Guid.NewGuid().ToString("N"));

    public CategoryTests()
    {
        if (form == null)
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\" + MainForm.AppFolderName);
            key.SetValue("ShowAddDialog", 0);
            form = new MainForm(true);
            form.refreshTimer.Stop();
            // The tree fills itself on its Load, as when the window first shows.
            form.Show();
            form.Hide();
        }
        form.GetSettingsStore().Added.Clear();
        form.GetSettingsStore().Removed.Clear();
        form.GetImageStore().GetTreeView().SelectedNode = form.GetImageStore().GetTreeView().Nodes[0];
    }

    public void Dispose()
    {
        try { Directory.Delete(folder, true); } catch { }
    }

    static TreeView Tree { get { return form.GetImageStore().GetTreeView(); } }
    static CategoryView View { get { return form.GetImageStore().treeActions; } }

    static DownloadItem Add(string url, byte rank)
    {
        DownloadItem item = new DownloadItem();
        item.Name = url;
        item.Rank = rank;
        form.GetSettingsStore().AddToState(DownloadItem.DownloadState.Queued, item);
        return item;
    }

    // A category added the way the new-category handler adds it.
    static AppSettings AddCategory(string name, string extensions, string path)
    {
        AppSettings category = new AppSettings();
        category.HostName = name;
        category.Tokens = extensions.Split(' ');
        category.UserName = path;
        form.GetToolbarStore().AddEntry(category);
        form.GetImageStore().AddTreeNode(category);
        return category;
    }

    static void Select(AppSettings category)
    {
        Tree.SelectedNode = Tree.Nodes[0].Nodes[form.GetToolbarStore().Entries.IndexOf(category)];
    }

    // Answers the dialogs a handler opens, on the UI thread: the category form is filled and
    // confirmed, message boxes get Yes. The caller disposes the timer.
    static System.Windows.Forms.Timer Answer(string name, string extensions, string path)
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 100;
        bool filled = false;
        timer.Tick += delegate
        {
            Form top = null;
            foreach (Form open in Application.OpenForms)
                if (open.Modal || open is ExportDialog) top = open;
            if (top is CategoryForm && !filled)
            {
                filled = true;
                // Controls in InitializeComponent's order: OK 1, folder 3, extensions 6, name 8.
                top.Controls[8].Text = name;
                top.Controls[6].Text = extensions;
                top.Controls[3].Text = path;
                // Clicked after this tick, so the timer goes on while OK's own prompts are open.
                top.BeginInvoke(new MethodInvoker(((Button)top.Controls[1]).PerformClick));
            }
            else if (top is MessageDialog || (top != null && top.GetType().Name.Contains("MessageBox")))
            {
                top.DialogResult = DialogResult.Yes;
            }
            else if (top != null && !(top is CategoryForm))
            {
                top.Close();
            }
        };
        timer.Start();
        return timer;
    }

    [Fact]
    public void TreeShowsFourRootsWithTheCategoriesAndSelectingOneListsItsDownloads()
    {
        int count = form.GetToolbarStore().Entries.Count;
        Assert.Equal(4, Tree.Nodes.Count);
        Assert.Equal(count, Tree.Nodes[0].Nodes.Count);
        Assert.Equal(count, Tree.Nodes[2].Nodes.Count);
        Assert.Empty(Tree.Nodes[3].Nodes);
        AppSettings category = (AppSettings)form.GetToolbarStore().Entries[1];
        DownloadItem inCategory = Add("http://127.0.0.1/a.bin", category.Level);
        Add("http://127.0.0.1/b.bin", 255);

        Tree.SelectedNode = Tree.Nodes[0].Nodes[1];

        ListView list = form.GetStatusStore().ItemList;
        Assert.Same(inCategory, Assert.Single(list.Items.Cast<ListViewItem>()).Tag);
        Tree.SelectedNode = Tree.Nodes[0];
        Assert.Equal(2, list.Items.Count);
    }

    [Fact]
    public void NewCategoryCreatesItsMissingFolderAndTakesTheMatchingDownloads()
    {
        DownloadItem song = Add("http://127.0.0.1/music/song.MP3", 255);
        DownloadItem other = Add("http://127.0.0.1/file.zip", 255);
        int before = Tree.Nodes[0].Nodes.Count;
        using (Answer("Music", "mp3 ogg", folder))
            View.ShowCategoryDialog(form);

        AppSettings added = (AppSettings)form.GetToolbarStore().Entries[form.GetToolbarStore().Entries.Count - 1];
        Assert.Equal("Music", added.HostName);
        Assert.Equal(new[] { "mp3", "ogg" }, added.Tokens);
        Assert.Equal(folder, added.UserName);
        Assert.True(Directory.Exists(folder));
        Assert.Equal(before + 1, Tree.Nodes[1].Nodes.Count);
        Assert.Equal("Music", Tree.Nodes[1].Nodes[before].Text);
        Assert.Equal(added.Level, song.Rank);
        Assert.Equal(255, other.Rank);
    }

    [Fact]
    public void EditCategoryChangesTheRecordAndItsNodeUnderEveryRoot()
    {
        Directory.CreateDirectory(folder);
        AppSettings category = AddCategory("Video", "avi", folder);
        Select(category);
        using (Answer("Films", "mkv mp4", folder))
            View.UpdateCategory();

        Assert.Equal("Films", category.HostName);
        Assert.Equal(new[] { "mkv", "mp4" }, category.Tokens);
        int index = form.GetToolbarStore().Entries.IndexOf(category);
        for (int root = 0; root < 3; root++)
            Assert.Equal("Films", Tree.Nodes[root].Nodes[index].Text);
        form.GetToolbarStore().Entries.Remove(category);
        form.GetImageStore().RemoveSelectedNode();
    }

    [Fact]
    public void DeleteCategoryAfterConfirmationRemovesItAndFreesItsDownloads()
    {
        AppSettings category = AddCategory("Disks", "iso", folder);
        DownloadItem disk = Add("http://127.0.0.1/disk.iso", category.Level);
        int before = Tree.Nodes[0].Nodes.Count;
        Select(category);
        using (Answer(null, null, null))
            View.ConfirmAndRemove();

        Assert.False(form.GetToolbarStore().Entries.Contains(category));
        Assert.Equal(before - 1, Tree.Nodes[0].Nodes.Count);
        Assert.Equal(before - 1, Tree.Nodes[2].Nodes.Count);
        Assert.Equal(255, disk.Rank);
    }

    [Fact]
    public void NewDownloadIsPlacedInTheFolderOfTheCategoryItsExtensionMatches()
    {
        AppSettings category = AddCategory("Images", "png jpg", folder);
        try
        {
            Assert.Same(category, ProgramList.FindEntry("http://127.0.0.1/pics/cat.JPG?size=2", form.GetToolbarStore()));
            // A dot in the query is not taken for the extension.
            Assert.Same(category, ProgramList.FindEntry("http://127.0.0.1/pics/cat.jpg?v=1.2", form.GetToolbarStore()));
            Assert.Equal(folder + "\\cat.jpg", form.ResolveSetting("http://127.0.0.1/pics/cat.jpg", "cat.jpg"));
            Assert.Equal(App.Settings.UserSettings.DefaultPath + "\\notes.txt", form.ResolveSetting("http://127.0.0.1/notes.txt", "notes.txt"));
        }
        finally
        {
            form.GetToolbarStore().Entries.Remove(category);
        }
    }

    [Fact]
    public void StoredSiteLoginReachesTheDownloadsRequest()
    {
        Action<SiteInputForm, string> click = (dialog, handler) => typeof(SiteInputForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
        // A new login whose address does not parse, then Cancel: the dialog hands on no entry.
        SiteInputForm blank = new SiteInputForm(null);
        ((Control)typeof(SiteInputForm).GetField("urlTextBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(blank)).Text = "no address";
        using (Answer(null, null, null))
            click(blank, "OnOkClick");
        click(blank, "OnCancelClick");
        Assert.Null(blank.GetSettings());

        string prefix = "http://127.0.0.1:1/private/";
        // Proxy text, as the login form holds it with a proxy chosen: a null one is not saved.
        SiteInputForm site = new SiteInputForm(new EntryRegistry.RegistryEntry(prefix, "ann", "secret", "none"));
        click(site, "OnOkClick");
        ResourceHost host = form.GetNotifyStore();
        host.Dispatcher = new EntryRegistry();
        host.Dispatcher.AddEntry(site.GetSettings());
        host.Dispatcher.SaveToRegistry();
        host.Dispatcher = new EntryRegistry();
        host.Dispatcher.LoadFromRegistry();

        DownloadItem item = new DownloadItem();
        item.Name = prefix + "report.pdf";
        item.Group = folder + "\\report.pdf";
        item.Size = 3; // known size: the dialog does not probe the address
        bool connected = false, isNew = false, startNow = false;
        HttpHelper.RequestContext request = null;
        // As a new download: the login is looked up before the new-download dialog, closed here.
        using (Answer(null, null, null))
            ProfileEditorForm.ApplyEditChanges(form, form, ref item, ref connected, ref isNew, ref startNow, ref request);
        App.Dialogs.FileDownloader.InitRequestContext(ref request, item, form);

        Assert.Equal("ann", request.Credentials.UserName);
        Assert.Equal("secret", request.Credentials.Password);
    }
}
