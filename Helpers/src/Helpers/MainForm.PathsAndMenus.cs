/*
 * Works out where a handed-over download is saved and opens the editor window for it, and also
 * reads the main menu's checked state and releases the tray icon on disposal. StartDownload runs
 * ProcessDownloads, which may first ask TryAdvance, and so ConfirmSaveLocation, whether the link
 * is one the program takes. ProcessItem runs ResolvePath, which cleans the name with
 * GetSettingsPath, picks a folder with ResolveSetting and then numbers the name until it is free
 * on disk.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
namespace Helpers
{
    public sealed partial class MainForm : Form
    {
        // A handed-over link is taken only when it is an address the program can fetch (http,
        // https or ftp); anything else stays with the browser.
        internal static bool ConfirmSaveLocation(DownloadItem download, Form owner, bool quiet, ref bool cancel)
        {
            System.Uri uri;
            // A null name stops at the first test, and a relative text such as a/b.zip fails
            // TryCreate, so both return false.
            return download.Name != null && System.Uri.TryCreate(download.Name, System.UriKind.Absolute, out uri)
                && (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps || uri.Scheme == System.Uri.UriSchemeFtp);
        }
        // The file name a name or an address gives: its last part without the query, unescaped,
        // with the characters a file name cannot hold made '-'.
        public string GetSettingsPath(string name)
        {
            // Only text before the first '?' is kept, so a/b.zip?x=1 becomes a/b.zip and then
            // b.zip; with no separator LastIndexOfAny gives -1, and +1 keeps the whole name.
            int query = name.IndexOf('?');
            if (query != -1)
                name = name.Substring(0, query);
            // Unescaping comes after the split, so an escaped separator stays inside the last part
            // instead of splitting it.
            name = System.Uri.UnescapeDataString(name.Substring(name.LastIndexOfAny(new char[] { '/', '\\' }) + 1));
            return PathHelper.ReplaceInvalidChars(name, '-');
        }
        // The full path a download is saved to: the folder of the category its file name falls in,
        // else the default download folder.
        public string ResolveSetting(string damLink, string fileName)
        {
            // FindEntry yields null when no category matches, and that selects the default folder.
            AppSettings category = ProgramList.FindEntry(fileName, GetToolbarStore());
            string folder = category != null ? category.DefaultName : App.Settings.UserSettings.DefaultPath;
            return folder + '\\' + fileName;
        }
        public void ResolvePath(string damLink, ref string fileName, ref string fullFilenameAndPath)
        {
            // A missing file name, or one equal to the looked-up value, is derived from the link
            // itself.
            if (fileName == null || WrappedException.StringEquals<string, string>(fileName, ChangeTracker.DecodeString(2104074321, 5, null, '\\'), 139, 163))
                fileName = PathHelper.ToSafeKeyStrict(damLink, '/');
            fileName = GetSettingsPath(fileName);
            // The base name and extension are kept so numbered copies can be built in the loop
            // below.
            string baseName = PathHelper.StripExtension(fileName);
            string extension = PathHelper.GetExtension(fileName, '/');
            // Only a missing full path, or one equal to the looked-up value, is rebuilt from the
            // category folder.
            if (fullFilenameAndPath == null || WrappedException.StringEquals<string, string>(fullFilenameAndPath, ChangeTracker.DecodeString(2104074321, 5, null, '\u0098'), 524, 548))
                fullFilenameAndPath = ResolveSetting(damLink, fileName);
            string downloadFolderLocation = PathHelper.TakeBefore(fullFilenameAndPath, '\\');
            // The folder of the full path is joined again with the cleaned name, so a supplied
            // path keeps its folder but takes the new name.
            fullFilenameAndPath = MenuPresenter.ConcatThree<string, string, string>(downloadFolderLocation, SettingsStore.DecodeString(2119982875, null, 7, 5), fileName, 'C', 37);
            if (WrappedException.StringEquals<string, string>(extension, ChangeTracker.DecodeString(2104074327, 3, null, '×'), 8, 32))
                extension = ChangeTracker.DecodeString(2104074325, 1, null, '\u0082');
            else
                extension = TextEventArgs.ConcatStrings<string, string>(FileDownloader.AbortTransferException.ReadLookupString(1382833602, damLink, 4), extension, 716, 668);
            // The counter starts at 1 and grows until a path not on disk is found. Each try joins
            // the base name, a looked-up piece, the count and the extension, and the first free
            // one is kept.
            for (int count = 1; File.Exists(fullFilenameAndPath); count++)
            {
                fileName = baseName + StringDecoder.LookupString(242928720, 4, typeof(ႣႥႰ), 7L) + count + extension;
                fullFilenameAndPath = downloadFolderLocation + '\\' + fileName;
            }
        }
        public void ProcessItem(DownloadItem download)
        {
            // Owner and Group are passed by ref, so the resolved name and path are written back
            // into the download.
            ResolvePath(download.Name, ref download.Owner, ref download.Group);
        }
        public bool IsReady()
        {
            return this.configStore.UseDefaults;
        }
        public static string GetAppTitle()
        {
            return TextEventArgs.ConcatStrings<string, string>(GetDataFolder(), MenuPresenter.ResolveString(7, typeof(IChangeListener), 571029769, null), 388, 468);
        }
        public static string GetDataFolder()
        {
            return CharCodes.Decode(79, '\u0007') + SettingsStore.DecodeString(2119982878, null, 7, 0);
        }
        public MenuCommand FindMenuCommand()
        {
            // None comes back when no item is checked.
            MenuCommand myMenu = MenuCommand.None;
            foreach (MenuItem eachSubMenuItem in UiHelpers2.GetMenuItems<Menu>(MenuRoot, 913, 'π'))
                if (ProxySettingsPanel.IsChecked<MenuItem>(eachSubMenuItem, 185, '³'))
                {
                    // The first checked item's position is cast to MenuCommand, so the enum values
                    // must follow the item order. GetMenuItem relies on the same order.
                    myMenu = (MenuCommand)WebAndUiHelpers.GetMenuItemIndex<MenuItem>(eachSubMenuItem, 526, 560);
                    break;
                }
            return myMenu;
        }
        public MenuItem GetMenuItem(MenuCommand menu)
        {
            // A value outside the item range throws instead of returning null.
            return UiHelpers2.GetMenuItems<Menu>(MenuRoot, 516, 'ɕ')[(int)menu];
        }
        public bool HasVisibleMenus()
        {
            return (ProxySettingsPanel.IsChecked<MenuItem>(AboutMenu, 817, '̻'));
        }
        public bool HasEnabledMenus()
        {
            return (ProxySettingsPanel.IsChecked<MenuItem>(ClearMenu, 107, 'a'));
        }
        public bool StartDownload(DownloadItem download)
        {
            bool myFileNameExist = ProcessDownloads(download, ItemTypeHelper.ItemKind.Start, true);
            return (myFileNameExist);
        }
        internal static bool TryAdvance(DownloadItem download, ItemTypeHelper.ItemKind currentMenu, out bool closeDownloadDownloadCanceled, Form activeForm, ref bool closeCurrentDownload)
        {
            // The accept result also goes out to the caller. An accepted link is marked busy
            // before the editor opens.
            closeDownloadDownloadCanceled = ConfirmSaveLocation(download, activeForm, false, ref closeCurrentDownload);
            if (closeDownloadDownloadCanceled)
            {
                download.IsBusy = true;
                if (RegistryUtil.IsNullOrEmptyText<string>(download.Owner, 480, 'Ǚ'))
                    download.Owner = MainForm6.FormatValue(download.Owner);
            }
            // For the Open kind, a rejected link is handed to an external opener, and false stops
            // the caller.
            if (currentMenu == ItemTypeHelper.ItemKind.Open && !closeDownloadDownloadCanceled)
            {
                HelpActions.OpenExternal();
                return (false);
            }
            return (true);
        }
        internal bool ProcessDownloads(DownloadItem download, ItemTypeHelper.ItemKind currentMenu, bool performFileCheck)
        {
            // With performFileCheck false, both checks are skipped and the editor always opens.
            if (performFileCheck)
            {
                bool showDialog = false;
                bool closeCurrentDownload = false;
                if (!TryAdvance(download, currentMenu, out showDialog, this, ref closeCurrentDownload))
                    return false;
                if (closeCurrentDownload)
                    return false;
            }
            // The editor opens with default options, and true is returned once it is shown.
            ProfileEditorForm downloadForm = new ProfileEditorForm(this, download, new ProfileEditorForm.EditorOptions());
            downloadForm.DisplayWindow();
            return true;
        }
        protected override void Dispose(bool disposing)
        {
            // The tray icon is released only on the disposing path. Base disposal runs last, after
            // the owned components.
            if (disposing)
                OptionsHost.DisposeComponent<Component>(trayIcon, 965, 915);
            if (components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
