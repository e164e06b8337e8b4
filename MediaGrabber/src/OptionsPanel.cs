namespace MediaGrabber
{
    public partial class OptionsPanel : System.Windows.Forms.UserControl, IResourceSource
    {
        // The options dialog's second page: whether the process watcher runs, and whether the
        // main window stays on top.
        private MainForm mainForm;
        private System.Windows.Forms.CheckBox monitorBox = new System.Windows.Forms.CheckBox();
        private System.Windows.Forms.CheckBox topMostBox = new System.Windows.Forms.CheckBox();

        public OptionsPanel(MainForm mainForm)
        {
            this.mainForm = mainForm;
            Dock = System.Windows.Forms.DockStyle.Fill;
            monitorBox.Text = "Watch the listed programs";
            monitorBox.Checked = mainForm.State.Monitor.Enabled;
            monitorBox.SetBounds(12, 12, 360, 24);
            topMostBox.Text = "Keep the window on top";
            topMostBox.Checked = mainForm.TopMost;
            topMostBox.SetBounds(12, 40, 360, 24);
            Controls.AddRange(new System.Windows.Forms.Control[] { monitorBox, topMostBox });
        }

        public void GetResource()
        {
            mainForm.State.Monitor.Enabled = monitorBox.Checked;
            mainForm.TopMost = topMostBox.Checked;
            mainForm.ApplyOptions();
        }

        internal static void RegisterResourceResolver() => Helpers.Record.Initialize();

        internal static char GetCharAt<T0>(T0 text, int index, int key1, int key2) where T0 : class
        {
            if ((key1 ^ key2) != 72)
            {
                return '\0';
            }
            return ((string)(object)text)[index];
        }

        internal static object GetManagementProperty(System.Management.ManagementBaseObject source, string name, int key1, int key2)
        {
            if ((key1 ^ key2) != 18)
            {
                return null;
            }
            return source[name];
        }

        internal static void SetTabLocation<T0>(T0 control, System.Drawing.Point location, int key1, int key2) where T0 : System.Windows.Forms.Control
        {
            if ((key1 ^ key2) != 85)
            {
                return;
            }
            control.Location = location;
        }
    }
}
