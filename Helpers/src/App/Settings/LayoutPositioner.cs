using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class LayoutPositioner
    {
        /// <summary>
        /// Brings the progress window that stays open after a finished download to the top.
        /// </summary>
        public static void Apply(int window, int flags)
        {
            DateLookup.BringWindowToTop(new IntPtr(window));
        }

        public static class ShellLauncher
        {
            /// <summary>
            /// Opens the file with the program the shell associates with it.
            /// </summary>
            public static void Open(string fileName)
            {
                Process.Start(fileName);
            }
        }

        public static class ႷႼ
        {
            /// <summary>
            /// Resumes the layout that the caller suspended before InitializeComponent.
            /// </summary>
            internal static void ResumeLayout<T0>(T0 control, int key1, int key2) where T0 : Control
            {
                if ((key1 ^ key2) != 59)
                {
                    return;
                }
                control.ResumeLayout(false);
            }
        }
    }
}
