using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
    /// <summary>
    /// A small window with a page link and three text fields: the start-up splash and registration
    /// (name, key, code; SplashForm.ShowSplash) and the exceptions list (MainMenuHandler). The
    /// fields start with the ref values; after OK the entries are in FirstValue..ThirdValue.
    /// </summary>
    public partial class SplashForm2 : Form
    {
        private LinkLabel pageLink = new LinkLabel();
        private TextBox[] fields = new TextBox[3];
        private Button okButton = new Button();
        private Button cancelButton = new Button();

        public SplashForm2(string url, string title, bool editable, bool splash, ref string first, ref string second, ref string third)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = splash ? FormBorderStyle.None : FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = !splash;
            TopMost = splash;
            ClientSize = new Size(360, 150);
            pageLink.Text = url != null ? url : title;
            pageLink.Location = new Point(10, 10);
            pageLink.Size = new Size(340, 20);
            if (url != null)
                pageLink.LinkClicked += delegate { try { System.Diagnostics.Process.Start(url); } catch (Exception) { } };
            Controls.Add(pageLink);
            string[] values = new string[] { first, second, third };
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i] = new TextBox();
                fields[i].Location = new Point(10, 35 + i * 26);
                fields[i].Size = new Size(340, 20);
                fields[i].Text = values[i];
                fields[i].ReadOnly = !editable;
                Controls.Add(fields[i]);
            }
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(194, 118);
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(275, 118);
            okButton.Visible = cancelButton.Visible = editable;
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public string FirstValue { get { return GetValue(0); } }
        public string SecondValue { get { return GetValue(1); } }
        public string ThirdValue { get { return GetValue(2); } }

        // An empty field gives null.
        private string GetValue(int index)
        {
            string text = fields[index].Text.Trim();
            return text.Length == 0 ? null : text;
        }
    }
}
