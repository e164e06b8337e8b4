/*
 * Sets up the program's main window. The constructor builds menus, the tray icon, timers and
 * network settings, then adds up the int results of its set-up steps; when the sum is over 5 it
 * moves currentState from 17 (unregistered) to 177 (registered). LoadRegistryState compares a
 * stored name with a key-plus-code string. On a match it removes the last main-menu item and three
 * tray items; otherwise it clears the stored values. In state 177 a random draw may start a thread
 * that runs a PageLoader with an AuthTicket, and that loader's OnHelpClicked callback clears the
 * stored values and opens the home page. OnShown finishes start-up by closing the splash.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Microsoft.Win32;

#endregion

namespace Helpers;

public sealed partial class MainForm : Form
{
	// Menu items and handlers that InitializeComponent and the wiring use.
	public MenuItem SecondMenuItem3, SecondMenuItem4, SecondMenuItem6, SecondMenuItem10, SecondMenuItem13, SecondMenuItem14, SecondMenuItem16, SecondMenuItem19, SecondMenuItem22;

	public MenuItem ThirdMenu, ThirdMenuItem1, ThirdMenuItem2, ThirdMenuItem4, ThirdMenuItem7;

	public MenuItem FourthMenu, FourthMenuItem1, FourthMenuItem2;

	public MenuItem SubMenuItem1, SubMenuItem2, SubMenuItem3, SubMenuItem4, SubMenuItem5, SubMenuItem8;

	public MenuItem FifthMenuItem1, FifthMenuItem3, FifthMenuItem4, FifthMenuItem5, SixthMenuItem3, SixthMenuItem4, SeventhMenu;

	public MenuItem TrayMenuItem6, TrayMenuItem8, TrayMenuItem9, TrayMenuItem12, TrayMenuItem13;

	// The drop target window (View menu, tray); null until first shown.
	public Form monitorForm;

	public const string AppTitle = "Download Accelerator Manager";

	public const string ShortName = "DAM";

	public const string AppFullTitle = "Download Accelerator Manager - DAM";

	public const string AppFolderName = "DownloadAcceleratorManager";

	public const string VersionCode = "003";

	private MainMenu mainMenu;

	internal MenuItem FileMenuItem;

	internal MenuItem ToolsMenuItem2;

	private MenuItem ToolsMenuItem;

	private MenuItem HelpMenuItem;

	private MenuItem ExitMenuItem;

	private Panel contentPanel;

	private Splitter splitter;

	private Panel detailPanel;

	public MenuItem ScheduleMenuItem2;

	public MenuItem PauseMenuItem;

	public MenuItem AddDownloadMenuItem;

	public MenuItem DeleteMenuItem;

	public MenuItem RenameMenuItem;

	public MenuItem MoveUpMenuItem;

	public MenuItem MoveDownMenuItem;

	public MenuItem PropertiesMenuItem;

	public MenuItem RefreshMenuItem;

	public MenuItem CopyUrlMenuItem;

	public MenuItem ActionMenuItem1;

	public MenuItem ActionMenuItem2;

	public MenuItem StopMenuItem;

	public MenuItem ActionMenuItem3;

	public MenuItem ActionMenuItem4;

	public MenuItem ActionMenuItem5;

	public MenuItem ActionMenuItem6;

	public MenuItem ActionMenuItem7;

	public MenuItem ActionMenuItem8;

	public MenuItem ActionMenuItem9;

	public MenuItem ScheduleMenuItem;

	public MenuItem ViewMenuItem1;

	public MenuItem ViewMenuItem2;

	public MenuItem AboutMenu;

	public MenuItem ClearMenu;

	public MenuItem MenuRoot;

	public MenuItem ViewMenuItem3;

	public MenuItem ViewMenuItem4;

	public MenuItem ViewMenuItem5;

	public MenuItem ViewMenuItem6;

	public MenuItem OptionsMenuItem1;

	public MenuItem ExportMenuItem;

	public MenuItem AboutMenuItem;

	public MenuItem OptionsMenuItem2;

	public MenuItem CheckUpdateMenuItem;

	public MenuItem ClearHistoryMenuItem;

	public MenuItem OptionsMenuItem3;

	public MenuItem OptionsMenuItem4;

	public MenuItem ExitMenuItem2;

	public MenuItem LanguageMenuItem;

	public MenuItem TrayMenuItem1;

	internal MenuItem ContextMenuItem;

	public System.Windows.Forms.Timer refreshTimer;

	public ContextMenu trayContextMenu;

	public MenuItem OpenFolderMenuItem;

	public MenuItem CopyUrlMenuItem2;

	internal MenuItem TrayMenuItem2;

	public MenuItem TrayMenuItem3;

	private MenuItem DeleteMenuItem2;

	public MenuItem ResumeMenu;

	public MenuItem QueueMenuItem1;

	public MenuItem PriorityMenuItem;

	private IContainer components;

	/// <summary>
	/// The constructor sets this to 17 and raises it to 177 under the same sum test that sets the
	/// registered state.
	/// </summary>
	private int startupDelay;

	public MenuItem LogMenuItem;

	/// <summary>
	/// Volatile, so a read on any thread sees the latest write. It starts at 17 and becomes 177
	/// only when the constructor's set-up sum is over 5.
	/// </summary>
	internal volatile ItemKind currentState;

	/// <summary>
	/// The program's state. 17 is the unregistered state that the licence gates test (Unregistered,
	/// and Image, in which a gated option shows the nag); 177 is the registered one.
	/// </summary>
	public enum ItemKind : byte
	{
		Stopped = 0,
		Active = 1,
		// GetErrorText's edition text of the unregistered state (17).
		PerDownload = 17,
		Unregistered = 17,
		Image = 17,
		Global = 177
	}

	/// <summary>
	/// The sort-by-column items, in menu order: a value is the item's index.
	/// </summary>
	public enum MenuCommand : byte
	{
		First,
		Second,
		Third,
		Fourth,
		Fifth,
		Sixth,
		Seventh,
		Eighth,
		None
	}

	/// <summary>
	/// The window message a page is handed over with (WM_COPYDATA, which WndProc takes).
	/// </summary>
	public enum TargetKind : uint
	{
		Default = 0x4A
	}

	public ActionToolBar AppConfig;

	private FileTreePanel fileTree;

	private ItemBrowser itemList;

	public ImageLoader imageLoader;

	public MenuActionHandler menuActions;

	public DownloadMenuForm downloadManager;

	public DownloadsForm2 queueManager;

	public MenuPresenter menuPresenter;

	public HelpActions Log;

	public MainMenuHandler statusView;

	private WindowSettings configStore;

	private ResourceHost settingsStore;

	private ProgramList entryStore;

	public static CookieContainer CookieJar;

	public bool isBusy;

	private OptionsHost optionsHost;

	public ImageList iconList;

	private MenuItem TrayMenuItem4;

	public Scheduler TrayState;

	public NotifyIcon trayIcon;

	/// <summary>
	/// The static registry helpers below read and delete values through this key, and IsInstalled
	/// treats a null key as installed.
	/// </summary>
	public static RegistryKey RunKeyUser;

	public static RegistryKey RunKeyMachine;

	public MenuItem FileSubMenuItem1;

	public MenuItem SaveMenuItem;

	internal MenuItem FileSubMenuItem2;

	internal MenuItem ReloadMenuItem;

	public MenuItem FileSubMenuItem3;

	private MenuItem FileSubMenuItem4;

	public MenuItem NetworkMenuItem1;

	public MenuItem NetworkMenuItem2;

	public MenuItem NetworkMenuItem3;

	private MenuItem NetworkMenuItem4;

	private MenuItem NetworkMenuItem5;

	public MenuItem ConnectionsMenuItem;

	public MenuItem NetworkMenuItem6;

	public MenuItem NetworkMenuItem7;

	public MenuItem ProxyMenuItem;

	private Panel statusPanel;

	private Button closeButton;

	internal MenuItem HelpTopicMenuItem;

	public MenuItem UpdateMenuItem;

	public MenuItem HelpSubMenuItem;

	internal MenuItem TrayMenuItem5;

	private int retryCount;

	private int downloadCount;

	/// <summary>
	/// The constructor creates this before any other step, and its TargetControl gets a tooltip as
	/// the constructor's last step.
	/// </summary>
	private ResourceTypeD.IconHelper.IconState settings;

	public static string GetLabelText(MenuCommand command)
	{
		// Maps each MenuCommand to its looked-up label. None, and any value cast from outside the
		// enum, fall to the default lookup.
		switch (command)
		{
		case MenuCommand.First:
			return MenuPresenter.ResolveString(5, typeof(HardwareReader), 571030024, null);
		case MenuCommand.Second:
			return ImageResources.DecryptString(4, 875231665, 'Ø');
		case MenuCommand.Third:
			return FileDownloader.AbortTransferException.ReadLookupString(1382831728, null, 4);
		case MenuCommand.Fourth:
			return SettingsStore.DecodeString(2119980838, null, 12, 5);
		case MenuCommand.Fifth:
			return ProfileEditorForm.Decode(1869461839, 8L, 5, null);
		case MenuCommand.Sixth:
			return MenuPresenter.ResolveString(2, typeof(GeneratedAttribute), 571030042, null);
		case MenuCommand.Seventh:
			return ImageResources.DecryptString(7, 875231662, 'L');
		case MenuCommand.Eighth:
			return FileDownloader.AbortTransferException.ReadLookupString(1382831718, null, 0);
		default:
			return SettingsStore.DecodeString(2119980824, null, 14, 7);
		}
	}

	protected override void OnShown(EventArgs e)
	{
		base.OnShown(e);
		// Runs after the base handler, so the window is already shown when it is activated and
		// arranged. Invoke runs CloseSplash on the UI thread.
		RunDeferredInit();
	}

	private void RunDeferredInit()
	{
		ExportDialog.ActivateWindow(this, '̄', 832);
		ControlHelper.ArrangeControl(this, '\u0001', 'X');
		Invoke(new SimpleCallback(SplashForm.CloseSplash));
	}

	internal static bool IsInstalled()
	{
		// A null RunKeyUser counts as installed. Otherwise a non-null value under either of the
		// two looked-up names makes the result false.
		if (RunKeyUser == null)
		{
			return true;
		}
		if (SearchOptionsPanel.ReadRegistryValue(RunKeyUser, ProfileEditorForm.Decode(1869461845, 10L, 1, null), 278, 298) != null)
		{
			return false;
		}
		if (SearchOptionsPanel.ReadRegistryValue(RunKeyUser, ProfileEditorForm.Decode(1869461667, 15L, 8, null), 39, 27) != null)
		{
			return false;
		}
		return true;
	}

	internal static void ApplyReplacedText(Control control)
	{
		// Reads the control's text through GetControlText, replaces every occurrence of one
		// looked-up string with another and writes the result back to Text.
		control.Text = RegistryHelper.GetControlText(control, 42, 'C').Replace(StringDecoder.LookupString(242926685, 4, typeof(RegistryEntries.ToolEntry), 5L), SocketWebResponse.DecodeString(18, 14, 4, 1544756329));
	}

	public MainForm(bool startHidden)
	{
		settings = new ResourceTypeD.IconHelper.IconState();
		startupDelay = 17;
		currentState = (ItemKind)17;
		settings.Location = new Point(-8888, -8833);
		settings.Handle = IntPtr.Zero;
		retryCount = 177;
		settings.Count = 17;
		settings.Index = -1;
		PathHelper.StartApplication(962, 929);
		ArrayAndUiHelpers.SetEnabledAndVisible(this, false, 'ϝ', 935);
		string storedName = null;
		string storedKey = null;
		string storedCode = null;
		// The splash may fill storedName, storedKey and storedCode. When start-up is hidden they
		// stay null, and LoadRegistryState loads them itself.
		if (!startHidden)
		{
			SplashForm.ShowSplash(StringDecoder.LookupString(242929265, 5, typeof(App.Settings.RegistrySettings2), 5L), UiHelpers2.ReadProductVersion(this, 34, '3'), IsInstalled(), ref storedName, ref storedKey, ref storedCode);
		}
		LoadSettings();
		InitializeComponent();
		AppConfig = new ActionToolBar(this);
		BrowserScanner.GetControls(this, 595, 'ɶ').Add(AppConfig);
		CreateTrayIcon();
		LoadStartupEntries();
		InitializeMenuBuilder();
		// Each step returns an int, and the sum decides the registered state below.
		// LoadRegistryState adds 2 on a match, 1 on a mismatch, and 0 when it has nothing to
		// compare or throws.
		int initResult = 0;
		initResult += EnsureCookieContainer();
		initResult += BuildMenuItems();
		initResult += WireMenuHandlers();
		// This step removes items from mainMenu and trayContextMenu, so it follows the calls that
		// set up the form, the tray icon and the menus.
		initResult += LoadRegistryState(ref storedName, ref storedKey, ref storedCode);
		initResult += InitializeTimers();
		DateLookup.ConnectionSettings.SetLimit(1024, '̦', '̃');
		try
		{
			SecurityProtocolType protocols = TreePickerForm.GetSecurityProtocol('Ȥ', 'ɖ');
			// Adds TLS 1.0, 1.1 and 1.2 to the value GetSecurityProtocol returned and clears SSL
			// 3. Any exception in this block is ignored, so construction goes on.
			ControlStyler.SetSecurityProtocol((SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | protocols) & ~SecurityProtocolType.Ssl3, '\u0019', 62);
			ControlHelpers2.SetExpect100Continue(false, 12, 3);
		}
		catch (Exception)
		{
		}
		if (UserPreferences.GetWebProxy('̥', 841) != null)
		{
			UserPreferences.GetWebProxy('ȉ', 613).Credentials = OptionsPanel.GetCredentials(384, 394);
		}
		RegisterWebPrefix();
		HttpHelper.Configure(true);
		ApplyWindowState(startHidden);
		// Same test as initResult > 5. For example, a sum of 6 gives 11 > 10 and sets 177, while a
		// sum of 5 gives 10 and keeps 17.
		if (initResult + 5 > 10)
		{
			startupDelay = 177;
		}
		ApplyWindowLayout();
		RefreshDisplay();
		if (initResult > 5)
		{
			currentState = (ItemKind)177;
		}
		Text = SocketWebResponse.DecodeString(4, 0, 4, 1544756072);
		// Must follow the state change above, because the thread starts only in state 177.
		StartMonitorThread();
		ToolTip toolTip = new ToolTip();
		toolTip.SetToolTip(closeButton, FileDownloader.AbortTransferException.ReadLookupString(1382831705, null, 3));
		toolTip.SetToolTip(settings.TargetControl, SocketWebResponse.DecodeString(14, 12, 4, 1544755981));
	}

	private static string GetDataFolderPath()
	{
		return RegistryUtil.GetSpecialFolderPath(Environment.SpecialFolder.LocalApplicationData, 'Ɏ', 'Ȍ') + FileDownloader.AbortTransferException.ReadLookupString(1382831684, null, 8);
	}

	private void SaveSessionFile()
	{
		try
		{
			string path = GetLogFilePath();
			if (!ProgressDialog.PathExists(path, 726, 'ʉ'))
			{
				// Creates the file only when it is missing and closes the writer at once, leaving
				// an empty file. Any error is swallowed.
				StreamWriter writer = EnvironmentChecks.CreateTextFile(path, 'C', '\u0001');
				writer.Close();
			}
		}
		catch
		{
		}
	}

	private static string GetLogFilePath()
	{
		return RegistryUtil.GetSpecialFolderPath(Environment.SpecialFolder.LocalApplicationData, 'Æ', '\u0084') + ProfileEditorForm.Decode(1869461673, 11L, 7, null);
	}

	private void OnHelpClicked(AuthTicket ticket)
	{
		// Clears the stored values first, then starts the application again and opens the home
		// page.
		ClearRegistryValues();
		PathHelper.StartApplication(922, 1016);
		Process.Start(StringHelper.GetHomePage('ʐ', '˯'));
	}

	private void RunMonitorLoop()
	{
		try
		{
			string name = null;
			string key = null;
			string code = null;
			LoadSettings(ref name, ref key, ref code);
			Orientation orientation = Orientation.Vertical;
			// The ticket carries the edition text of state 177, the product version, and the
			// stored code and name. OnHelpClicked and SaveSettings go in as callbacks, and any
			// exception ends the thread quietly.
			PageLoader loader = new PageLoader(orientation, new AuthTicket(orientation, StringDecoder.LookupString(242929269, 1, typeof(ResourceLookup.Entry), 8L), GetErrorText((ItemKind)177), UiHelpers2.ReadProductVersion(this, 405, 'Ƅ'), code, name, DateLookup.GetCurrent()), null, new EventCallback(OnHelpClicked), null, new EventCallback(SaveSettings));
			loader.Execute(true);
		}
		catch
		{
		}
	}

	private void StartMonitorThread()
	{
		if (currentState == (ItemKind)177)
		{
			Random random = new Random();
			// Starts the thread only in state 177 and only when the draw with bounds 1 and 9
			// returns 8. The thread is passed to SetBackground with true before it starts.
			if (SettingsStore.NextRandom(random, 1, 9, 'Ή', 1011) == 8)
			{
				Thread thread = new Thread(RunMonitorLoop);
				SearchOptionsPanel.SetBackground(thread, true, 402, 478);
				thread.Start();
			}
		}
	}

	private int LoadRegistryState(ref string name, ref string key, ref string code)
	{
		int result = 0;
		try
		{
			if (name == null)
			{
				// Reloads only when the caller had no name, for example when the splash was
				// skipped.
				LoadSettings(ref name, ref key, ref code);
			}
			string combined = null;
			if (code != null)
			{
				// When key is null a looked-up prefix is used in its place. With no code, combined
				// stays null and the result stays 0.
				string prefix = (key != null) ? key : ChangeTracker.DecodeString(2104074326, 2, null, 'U');
				combined = TextEventArgs.ConcatStrings(prefix, code, 254, 174);
			}
			if (combined != null && name != null)
			{
				// On a match, removes the last main-menu item and three tray items and negates an
				// int Tag, so 5 becomes -5. On a mismatch, clears the stored values and sets Tag
				// to null.
				if (ContainsMatch(combined, name))
				{
					UiHelpers2.GetMenuItems(mainMenu, 266, 'ś').RemoveAt(UiHelpers2.GetMenuItems(mainMenu, 118, '\'').Count - 1);
					UiHelpers2.GetMenuItems(trayContextMenu, 180, 'å').Remove(TrayMenuItem2);
					UiHelpers2.GetMenuItems(trayContextMenu, 69, '\u0014').Remove(TrayMenuItem5);
					UiHelpers2.GetMenuItems(trayContextMenu, 260, 'ŕ').Remove(TrayMenuItem4);
					if (MainForm5.GetTag(this, '\u008D', 217) != null)
					{
						// Tag must hold a boxed int here. Any other type throws, the catch below
						// leaves the result at 0, and the menu items already removed stay removed.
						Tag = (int)MainForm5.GetTag(this, 'ʀ', 724) * -1;
					}
					result += 2;
				}
				else
				{
					result++;
					ClearRegistryValues();
					Tag = null;
				}
			}
		}
		catch (Exception)
		{
		}
		return result;
	}

	internal static void ClearRegistryValues()
	{
		try
		{
			// Deletes four values from RunKeyUser, and the last call passes false so a missing
			// value does not throw. An exception skips the deletions after it and is swallowed.
			OptionsHost.DeleteRegistryValue(RunKeyUser, ProfileEditorForm.Decode(1869461686, 9L, 5, null), false, 766, '˒');
			OptionsHost.DeleteRegistryValue(RunKeyUser, ProfileEditorForm.Decode(1869461844, 11L, 0, null), false, 284, 'İ');
			OptionsHost.DeleteRegistryValue(RunKeyUser, ProfileEditorForm.Decode(1869461678, 10L, 5, null), false, 95, 's');
			RunKeyUser.DeleteValue(ProfileEditorForm.Decode(1869461684, 13L, 2, null), false);
		}
		catch
		{
		}
	}

	internal static void ReadRegistryBlobs(ref string first, ref string second)
	{
		try
		{
			// Both values must be byte arrays. Any other type throws on the cast, the catch
			// swallows it, and first and second keep their incoming values. The first name uses
			// the same lookup as the first value ClearRegistryValues deletes.
			byte[] firstData = (byte[])SearchOptionsPanel.ReadRegistryValue(RunKeyUser, ProfileEditorForm.Decode(1869461686, 9L, 5, null), 190, 130);
			byte[] secondData = (byte[])SearchOptionsPanel.ReadRegistryValue(RunKeyUser, ProfileEditorForm.Decode(1869461843, 7L, 7, null), 191, 131);
			first = StringTransforms.ToEncodedString(firstData);
			second = StringTransforms.ToEncodedString(secondData);
		}
		catch
		{
		}
	}

	private static void DecryptStoredValue(ref string first, ref string second)
	{
		// Order matters: second is replaced first, keyed by GetFileNameFromPath of first. Then
		// first is keyed by the last 13 characters of the new second, so a 44-character second
		// gives Substring(31). A second shorter than 13 characters makes Substring throw, and
		// nothing here catches it.
		SymmetricEncryptor crypto = new SymmetricEncryptor(SymmetricEncryptor.SymmetricCryptographyProviderEnum.Rijndael);
		second = crypto.Encrypt(second, FileDownloader.GetFileNameFromPath(first, 0, 11, '\u0086', 'Ü'));
		first = crypto.Encrypt(first, second.Substring(ChangeEventArgs.GetStringLength(second, 385, 463) - 13));
	}
}
