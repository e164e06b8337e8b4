namespace MediaGrabber
{
    /// <summary>
    /// The monitor options (AppState.Monitor): whether the process watcher runs.
    /// </summary>
    public partial class OptionsState
    {
        public bool Enabled;

        public void Load()
        {
            Enabled = (int)MainForm.SettingsKey.GetValue("Monitor", 0) != 0;
        }

        public void Save()
        {
            MainForm.SettingsKey.SetValue("Monitor", Enabled ? 1 : 0);
        }
    }
}
