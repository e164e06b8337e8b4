namespace Helpers {
    /// <summary>
    /// Holds one instance of each settings or state component so they can be loaded and saved
    /// together as a set.
    /// </summary>
    public class ResourceHost {
        internal static string DecodeString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

        public BrowserScanner Parser;

        public AppSettings Loader;

        public SettingsStore2 Scheduler;

        public RegistrySettings2 Writer;

        public UiStateStore Reader;

        public ListItemAccess Cache;

        public EntryScanner Encoder;

        public UserPreferences Session;

        public CharTable Validator;

        public EntryRegistry Dispatcher;

        public RegistryEntries Formatter;

        /// <summary>
        /// Only constructs the components; nothing is read from disk or the registry until Create
        /// runs.
        /// </summary>
        public ResourceHost() {
            this.Parser = new BrowserScanner();
            this.Loader = new AppSettings();
            this.Scheduler = new SettingsStore2();
            this.Writer = new RegistrySettings2();
            this.Reader = new UiStateStore();
            this.Cache = new ListItemAccess();
            this.Encoder = new EntryScanner();
            this.Session = new UserPreferences();
            this.Validator = new CharTable();
            this.Dispatcher = new EntryRegistry();
            this.Formatter = new RegistryEntries();
        }

        /// <summary>
        /// Use this rather than the constructor to get a host whose components already hold their
        /// persisted values.
        /// </summary>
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
            return host;
        }

        /// <summary>
        /// Writes every component back, in the same order Create loads them; Encoder is handled by
        /// ProcessEntries here rather than a save call.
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
        }
    }

}
