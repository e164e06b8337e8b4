namespace App.Dialogs
{
    public partial class ProgressWindow
    {
        /// <summary>
        /// Filled in by ImageExportDialog: Ⴀ is true when the dialog was dismissed or the file
        /// handed back, false when it was opened or saved elsewhere.
        /// </summary>
        public class ProgressOptions
        {
            public bool Ⴀ;
        }
    }
}
