using System.Windows.Forms;

namespace MediaGrabber
{
    /// <summary>
    /// The options dialog's general page: the programs the watcher looks for, one per line.
    /// </summary>
    public partial class OptionsPanel2 : UserControl, IResourceSource
    {
        internal static string DecodeString(int key1, int key2, int key3, long key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

        // AppState's two stores (a struct, so AppState can fill it without creating it).
        internal struct ReferenceHolder
        {
            internal RegistrySettings Settings;
            internal OptionsState Options;
        }

        private MainForm mainForm;
        private TextBox itemsBox = new TextBox();

        public OptionsPanel2(MainForm mainForm)
        {
            this.mainForm = mainForm;
            Dock = DockStyle.Fill;
            itemsBox.Multiline = true;
            itemsBox.ScrollBars = ScrollBars.Vertical;
            itemsBox.Lines = mainForm.State.Shell.SplitItems();
            itemsBox.SetBounds(12, 12, 360, 220);
            Controls.Add(itemsBox);
        }

        public void GetResource()
        {
            mainForm.State.Shell.Items = string.Join(";", itemsBox.Lines);
            mainForm.ApplyOptions();
        }
    }
}
