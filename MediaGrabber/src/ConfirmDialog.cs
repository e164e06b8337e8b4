using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace MediaGrabber
{
    public partial class ConfirmDialog : Form
    {
        // The options dialog's two panels and second tab (OptionsForm assigns them one by one).
        public struct TabPanels
        {
            public Panel LeftPanel;
            public Panel RightPanel;
            public TabPage MainTab;
        }

        // Used only as a key of hidden-string lookups.
        public class ThirdCheckKey
        {
        }

        protected TextBox DetailsBox;
        protected CheckBox OptionCheckBox;

        /// <summary>
        /// Lays the dialog out: icon, heading and message at the top, the details box below, then
        /// the option check box and up to three buttons. A null text leaves its control out.
        /// </summary>
        protected void Configure(string title, Image image, string heading, string message, string optionText, string details,
            string copyText, string ignoreText, string okText, EventHandler onCopy, EventHandler onIgnore, EventHandler onOk)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(460, 330);
            Controls.Add(new PictureBox { Image = image, Location = new Point(10, 10), Size = new Size(32, 32) });
            Controls.Add(new Label { Text = heading, Location = new Point(50, 10), Size = new Size(400, 20), Font = new Font(Font, FontStyle.Bold) });
            Controls.Add(new Label { Text = message, Location = new Point(50, 32), Size = new Size(400, 40) });
            DetailsBox = new TextBox { Text = details, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Location = new Point(10, 80), Size = new Size(440, 180) };
            Controls.Add(DetailsBox);
            OptionCheckBox = new CheckBox { Text = optionText, Location = new Point(10, 266), Size = new Size(440, 20), Visible = optionText != null };
            Controls.Add(OptionCheckBox);
            AddButton(copyText, onCopy, 10);
            AddButton(ignoreText, onIgnore, 270);
            AddButton(okText, onOk, 360);
        }

        private void AddButton(string text, EventHandler onClick, int left)
        {
            if (text == null)
                return;
            Button button = new Button { Text = text, Location = new Point(left, 294), Size = new Size(90, 26) };
            button.Click += onClick;
            Controls.Add(button);
        }

        internal static char[] ConvertToCharArray<T0>(T0 text, int key1, char key2) where T0 : class
        {
            if ((key1 ^ key2) - 50 == 0)
                return ((string)(object)text).ToCharArray();
            return null;
        }

        internal static void RunLocked<T0>(T0 syncRoot, int key1, char key2) where T0 : class
        {
            if ((key1 ^ key2) - 111 == 0)
                Monitor.Enter(syncRoot);
        }
    }
}
