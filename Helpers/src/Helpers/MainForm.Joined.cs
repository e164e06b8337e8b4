using System.Windows.Forms;

namespace Helpers
{
	// Other names the callers use for the window's menu items, handlers and stores. Each returns
	// the existing object; the menu items are matched by their place in the menu (policy file)
	// and the handler's meaning.
	public sealed partial class MainForm
	{
		// Stores and handlers held in the fields of MainForm.cs.
		public ProgramList StoreSettings { get => entryStore; set => entryStore = value; }
		public FileTreePanel ImageStore { get => fileTree; set => fileTree = value; }
		public OptionsHost listView { get => optionsHost; set => optionsHost = value; }
		public MenuActionHandler MenuHandlerA { get => menuActions; set => menuActions = value; }
		public MenuPresenter MenuHandlerD { get => menuPresenter; set => menuPresenter = value; }
		public ActionToolBar ToolbarControl => AppConfig;
		public MenuPresenter sortMenuHandler => menuPresenter;
		public MenuPresenter dropHandler => menuPresenter;
		public MenuPresenter overview => menuPresenter;
		public MenuPresenter Downloads => menuPresenter;
		public Form DownloadsWindow => monitorForm;
		public MainForm Queue => this;
		public MainForm downloadsView => this;
		public SessionManager sessionManager => new SessionManager(this);

		// Main menu: Queue (2), View (3) and the last menu (6), whose items share one handler.
		public MenuItem ExitMenuItem3 => ThirdMenu;
		public MenuItem SettingsMenuItem => FourthMenu;
		public MenuItem AboutMenuItem2 => SeventhMenu;
		// View: the drop target check item (its check is WindowSettings.ShowStatusBar).
		public MenuItem ItemsHost => FourthMenuItem1;
		// Tools (4), HelpActions.
		public MenuItem WebsiteMenuItem => FifthMenuItem1;
		public MenuItem ContentsMenuItem => FifthMenuItem3;
		public MenuItem IndexMenuItem => FifthMenuItem5;
		// Help (5), MainMenuHandler: the two items between ClearHistory and ExitMenuItem2.
		public MenuItem DetailsMenuItem => SixthMenuItem3;
		public MenuItem OpenWindowMenuItem => SixthMenuItem4;
		// Tray, MenuCheckHandler (App MenuItemHandler: show downloads, restore).
		public MenuItem QueueMenuItem => TrayMenuItem12;
		public MenuItem RestoreMenuItem => TrayMenuItem13;

		// Download menu (1), DownloadMenuForm.OnMenuClick, by the same positions as the list's
		// context menu in MenuStateSynchronizer.
		public MenuItem openItemsMenuItem => RefreshMenuItem;
		public MenuItem processSelectionMenuItem => PropertiesMenuItem;
		public MenuItem openFolderItemsMenuItem => SecondMenuItem3;
		public MenuItem selectAllMenuItem => SaveMenuItem;
		public MenuItem deselectAllMenuItem => SecondMenuItem6;
		public MenuItem openSelectedFolderMenuItem => CopyUrlMenuItem;
		public MenuItem scanSelectedItemMenuItem => ProxyMenuItem;
		public MenuItem showFileLocationMenuItem => SecondMenuItem10;
		public MenuItem reprocessItemsMenuItem => StopMenuItem;
		public MenuItem removeSelectedFilesMenuItem => SecondMenuItem13;
		public MenuItem confirmRemoveMenuItem => SecondMenuItem14;
		public MenuItem toggleItemFlagMenuItem => SecondMenuItem16;
		public MenuItem copyInfoMenuItem => UpdateMenuItem;
		public MenuItem copyUrlMenuItem => SecondMenuItem19;
		public MenuItem copySavePathMenuItem => LogMenuItem;
		public MenuItem settingsMenuItem => SecondMenuItem22;

		// Download menu (1), MenuController: the items it enables by download state.
		public MenuItem ႣႣႰ => SecondMenuItem3;
		public MenuItem ႣႷႤ => SecondMenuItem4;
		public MenuItem ႣႷႠ => SecondMenuItem6;
		public MenuItem ႠႠ => SecondMenuItem10;
		public MenuItem ႠႷ => SecondMenuItem13;
		public MenuItem ႠႣ => SecondMenuItem14;
		public MenuItem ႠႥ => SecondMenuItem16;
		public MenuItem ႣႨႭ => SecondMenuItem19;
		public MenuItem ႠႤ => SecondMenuItem22;
		// Queue menu (2), DownloadsForm2 and MenuController, in menu order around
		// ScheduleMenuItem (index 5); ႣႣႨ and ႣႣႠ are its separators.
		public MenuItem ႠႳ => ThirdMenuItem1;
		public MenuItem ႠႰ => ThirdMenuItem2;
		public MenuItem ႣႣႨ => settings.ThirdMenuItem3;
		public MenuItem ႠႼ => ThirdMenuItem4;
		public MenuItem ႣႣႠ => settings.ThirdMenuItem5;
		public MenuItem ႥႣ => ThirdMenuItem7;

		// ConnectionForm and SplashForm: refresh a download's row.
		public void RefreshDownload(DownloadItem item) => UpdateDownload(item);
		// FilterPanel: apply the drag-and-drop page.
		public void ApplyDragDropPage() => ApplyDropTarget();
		// DownloadWorker2.
		public void AddItem(DownloadItem item) => UpdateDownload(item);
		public void RemoveItem(DownloadItem item) => UpdateDownload(item);
		// DownloadMenuForm and SplashForm: the settings (a ResourceHost) and the download list.
		public ResourceHost GetSettingsObject() => settingsStore;
		public ItemBrowser GetTrayIconObject() => itemList;
		public DownloadItem GetSelectedDownload() => itemList.GetSelectedEntry();
		public object GetCurrentItem() => itemList.GetSelectedEntry();
		public DownloadItem[] GetDownloadItems() => itemList.GetSelectedEntries() ?? new DownloadItem[0];

		// DownloadWorker2's sessionManager: saves window state and settings before a shutdown,
		// and exits the program, on the window's thread.
		public class SessionManager
		{
			private MainForm form;

			public SessionManager(MainForm form)
			{
				this.form = form;
			}

			public void Save()
			{
				form.Invoke(new MethodInvoker(form.MenuHandlerA.SaveWindowState));
				form.Invoke(new MethodInvoker(form.MenuHandlerA.SaveSettings));
			}

			public void Exit()
			{
				form.Invoke(new MethodInvoker(form.MenuHandlerA.ExitApplication));
			}
		}
	}
}
