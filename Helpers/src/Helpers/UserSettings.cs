/*
 * Exposes a MenuPresenter.MenuLabels item list and title through pass-through properties, and adds
 * two helpers that set a button's dialog result or a control's tab index only when two integer
 * keys pass an XOR check.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Web;
using System.Management;
using DamLinkHandler;

namespace Helpers
{
    public class UserSettings
    {
        public List<string> Entries
        {
            get
            {
                return this.labels.Items;
            }
            set
            {
                this.labels.Items = value;
            }
        }

        public string Title
        {
            get
            {
                return this.labels.Title;
            }
            set
            {
                this.labels.Title = value;
            }
        }

        /// <summary>
        /// Shared backing state for Entries and Title.
        /// </summary>
        private MenuPresenter.MenuLabels labels = new MenuPresenter.MenuLabels();

        internal static void SetDialogResult<T>(T button, System.Windows.Forms.DialogResult result, int key1, int key2) where T : System.Windows.Forms.Button
        {
            // Leaves the button unchanged unless key1 XOR key2 equals 91; for example, 90 and 1
            // pass.
            if ((key1 ^ key2) != 91)
            {
                return;
            }
            button.DialogResult = result;
        }

        internal static void SetTabIndex<T>(T control, int tabIndex, int key1, int key2) where T : System.Windows.Forms.Control
        {
            // Leaves the control unchanged unless key1 XOR key2 equals 62; for example, 60 and 2
            // pass.
            if ((key1 ^ key2) != 62)
            {
                return;
            }
            control.TabIndex = tabIndex;
        }
    }
}
