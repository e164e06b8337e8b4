/*
 * Groups thirteen settings stores into one object. The constructor creates eleven of them and
 * field initializers create Ribbon and Scanner. Create loads every store in a fixed order, and
 * Run, also reached through Save, calls each store's write-side method in that same order.
 * Folders, Options and Prompts return the Loader and Cache instances, so changes made through them
 * reach the stores Run handles.
 */
namespace Helpers {
    public class ResourceHost {
        /// <summary>
        /// Passes all four keys through unchanged to StringDecoder.LookupString and returns its
        /// result.
        /// </summary>
        internal static string DecodeString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

        // Settings of the options dialog's clipboard/drag-drop page (FilterPanel).
        public RegistryBackup Ribbon = new RegistryBackup();

        // Other callers' names for stores held below.
        public App.Settings.UserSettings Folders { get { return Loader; } }
        /// <summary>
        /// Options and Prompts both return the current Cache instance, so assigning a new Cache
        /// changes what both names return.
        /// </summary>
        public ListItemAccess Options { get { return Cache; } }
        public ListItemAccess Prompts { get { return Cache; } }

        /// <summary>
        /// Save has no logic of its own and simply runs Run.
        /// </summary>
        public void Save() {
            this.Run();
        }

        public BrowserScanner Parser;

        /// <summary>
        /// Folders returns whatever instance this field holds when it is read.
        /// </summary>
        public App.Settings.UserSettings Loader;

        public SettingsStore2 Scheduler;

        public RegistrySettings2 Writer;

        public App.Settings.RegistrySettings2 Reader;

        public ListItemAccess Cache;

        public EntryScanner Encoder;

        public UserPreferences Session;

        public CharTable Validator;

        public EntryRegistry Dispatcher;

        public RegistryEntries Formatter;

        // The virus scanner DownloadMenuForm runs on downloaded files.
        public ScannerSettings Scanner = new ScannerSettings();

        /// <summary>
        /// Only creates empty stores and reads nothing, so a host built with new instead of Create
        /// holds unloaded settings.
        /// </summary>
        public ResourceHost() {
            this.Parser = new BrowserScanner();
            this.Loader = new App.Settings.UserSettings();
            this.Scheduler = new SettingsStore2();
            this.Writer = new RegistrySettings2();
            this.Reader = new App.Settings.RegistrySettings2();
            this.Cache = new ListItemAccess();
            this.Encoder = new EntryScanner();
            this.Session = new UserPreferences();
            this.Validator = new CharTable();
            this.Dispatcher = new EntryRegistry();
            this.Formatter = new RegistryEntries();
        }

        public static ResourceHost Create() {
            ResourceHost host = new ResourceHost();
            host.Parser.LoadBrowserList();
            host.Loader.Load();
            host.Scheduler.LoadSettings();
            host.Writer.LoadSettings();
            host.Reader.LoadSettings();
            host.Cache.LoadSettings();
            host.Encoder.ReadEntries();
            host.Session.LoadState();
            host.Validator.LoadSettings();
            host.Dispatcher.LoadFromRegistry();
            host.Formatter.LoadEntries();
            host.Ribbon.LoadSettings();
            host.Scanner.LoadSettings();
            return host;
        }

        /// <summary>
        /// Encoder's step here is ProcessEntries, which pairs with ReadEntries in Create.
        /// </summary>
        public void Run() {
            this.Parser.SaveToRegistry();
            this.Loader.Save();
            this.Scheduler.SaveSettings();
            this.Writer.SaveSettings();
            this.Reader.SaveSettings();
            this.Cache.SaveSettings();
            this.Encoder.ProcessEntries();
            this.Session.SaveState();
            this.Validator.SaveSettings();
            this.Dispatcher.SaveToRegistry();
            this.Formatter.SaveEntries();
            this.Ribbon.SaveSettings();
            this.Scanner.SaveSettings();
        }
    }

}
