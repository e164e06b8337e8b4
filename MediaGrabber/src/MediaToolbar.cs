/*
 * Routes toolbar, menu and tray clicks from the main form to static actions that download or hand
 * off checked media entries, clear the lists, open the options window or exit. The download and
 * hand-off actions share one flow: lock the media list, run a guard that shows a message and stops
 * when nothing is captured or checked, read six spec fields from each checked item by list index,
 * pass them to the link handler, then uncheck what was sent. The lower half holds thin generic
 * wrappers over framework calls whose trailing numeric or character arguments are ignored, except
 * in two that use them to pick a branch.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.Drawing;
using System.Net;
using System.Management;
using System.Diagnostics;
using Microsoft.Win32;

namespace MediaGrabber
{
    public class MediaToolbar
    {
        /// <summary>
        /// Same text as the dialog CannotDownload shows when entries exist but none are checked.
        /// </summary>
        public const string DownloadNoFilesMessage = "Can't download because no files are selected.\n\nSelect files that you want to download and try again.";
        public const string CaptureNoFilesMessage = "Can't download because no files have been captured yet. Do you want to learn more about how to capture media files with this program?";
        /// <summary>
        /// Set once by the constructor; the click router compares event senders against this form's
        /// controls.
        /// </summary>
        private MainForm mainForm;
        public MediaToolbar(MainForm sender)
        {
            mainForm = sender;
        }
        /// <summary>
        /// Senders are compared by reference, and the first match wins. Two senders lead to
        /// DownloadSelected and two to RemoveCheckedItems. A sender that matches nothing does
        /// nothing.
        /// </summary>
        public void OnToolbarButtonClick(object sender, EventArgs e)
        {
            if (sender == mainForm.HelpMenuItem || sender == mainForm.ScanButton)
            {
                DownloadSelected(mainForm);
            }
            else if (sender == mainForm.DeleteMenuItem || sender == mainForm.BrowseButton)
            {
                RemoveCheckedItems(mainForm);
            }
            else if (sender == mainForm.RefreshMenuItem)
            {
                ResetSelection(mainForm);
            }
            else if (sender == mainForm.ScanMenuItem)
            {
                ClearAll(mainForm);
            }
            else if (sender == mainForm.SettingsMenuItem)
            {
                ShowChildWindow(mainForm);
            }
            else if (sender == mainForm.TrayOpenItem)
            {
                ExitApplication(mainForm);
            }
        }
        /// <summary>
        /// The index must be within the list's Items range, or the collection throws.
        /// </summary>
        public static void UncheckItem(MainForm mainForm, int index)
        {
            mainForm.MediaList.Items[index].Checked = false;
        }
        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, so the
        /// resolver is registered before any action runs.
        /// </summary>
        static MediaToolbar()
        {
            OptionsPanel.RegisterResourceResolver();
        }
        /// <summary>
        /// Returns true when the caller must stop. An empty model takes priority: it offers a help
        /// link and never reaches the checked-item test.
        /// </summary>
        private static bool CannotDownload(MainForm mainForm)
        {
            if (mainForm.Model.Count() == 0)
            {
                // The modal dialog appears while the caller still holds the lock on the media
                // list.
                if (DialogResult.Yes == MessageBox.Show("Can't download because no files have been captured yet. Do you want to learn more about how to capture media files with this program?", "Can't capture any files", MessageBoxButtons.YesNo))
                {
                    MainForm.OpenLink();
                }
                return true;
            }
            if (!HasCheckedItems(mainForm))
            {
                MessageBox.Show("Can't download because no files are selected.\n\nSelect files that you want to download and try again.", "", MessageBoxButtons.OK);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Handles only one entry per call, the checked entry with the highest index. Example: with
        /// indices 1, 4 and 7 checked, this call sends 7 and unchecks it; the next call sends 4.
        /// </summary>
        public static bool DownloadSelected(MainForm mainForm)
        {
            int index;
            lock (mainForm.MediaList)
            {
                if (CannotDownload(mainForm))
                {
                    return false;
                }
                IList checkedItems = GetCheckedItems(mainForm);
                // GetCheckedItems lists indices in ascending order, so the last element is the
                // highest checked index.
                index = (int)checkedItems[checkedItems.Count - 1];
                // The item's Tag must hold an AppLauncher, or this cast throws.
                AppLauncher item = (AppLauncher)mainForm.MediaList.Items[index].Tag;
                DamLinkHandler.LinkHandler.handleLinkForMediaGrabber(item.Spec.ap, item.Spec.Ⴍ, item.Spec.aq, item.Spec.ar, item.Spec.Ⴃ, item.Spec.GetResolutionLabel(item));
                UncheckItem(mainForm, index);
            }
            // Runs after the lock is released, so the collection does not hold up other users of
            // the list.
            System.GC.Collect();
            return true;
        }
        /// <summary>
        /// Returns null rather than an empty array when nothing is checked.
        /// </summary>
        public static string[] GetSelectedItemFields(MainForm mainForm)
        {
            ArrayList checkedItems = GetCheckedItems(mainForm);
            int count = checkedItems.Count;
            if (count == 0)
            {
                return null;
            }
            // Six fields per record, in the same order DownloadSelected passes them. Example: two
            // checked items give 12 entries, and the second item fills slots 6 to 11.
            int fieldCount = 6;
            string[] fields = new string[count * fieldCount];
            for (int i = 0; i < count; i++)
            {
                AppLauncher item = (AppLauncher)mainForm.MediaList.Items[(int)checkedItems[i]].Tag;
                fields[i * fieldCount] = item.Spec.ap;
                fields[i * fieldCount + 1] = item.Spec.Ⴍ;
                fields[i * fieldCount + 2] = item.Spec.aq;
                fields[i * fieldCount + 3] = item.Spec.ar;
                fields[i * fieldCount + 4] = item.Spec.Ⴃ;
                fields[i * fieldCount + 5] = item.Spec.GetResolutionLabel(item);
            }
            return fields;
        }
        public static bool HasCheckedItems(MainForm mainForm)
        {
            foreach (ListViewItem item in mainForm.MediaList.Items)
            {
                if (item.Checked)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Holds boxed list indices, not items, in ascending list order.
        /// </summary>
        public static ArrayList GetCheckedItems(MainForm mainForm)
        {
            ArrayList checkedItems = new ArrayList();
            foreach (ListViewItem item in mainForm.MediaList.Items)
            {
                if (item.Checked)
                {
                    checkedItems.Add(item.Index);
                }
            }
            return checkedItems;
        }
        public static void ShowChildWindow(MainForm mainForm)
        {
            // Each call builds a new options form and keeps no reference to it, so repeated clicks
            // create separate instances.
            OptionsForm form = new OptionsForm(mainForm);
            UiHelpers.SetVisibility<Control>(form, 318, 343);
            AppState.ConfigureControl<Control>(form, 154, 'Ç');
            form.Activate();
        }
        /// <summary>
        /// Sends every checked entry in one batch, but only when the current-user registry key and
        /// both of its values exist. Otherwise it hands the link handler an empty record and leaves
        /// the checks in place.
        /// </summary>
        public static bool RemoveCheckedItems(MainForm mainForm)
        {
            lock (mainForm.MediaList)
            {
                if (CannotDownload(mainForm))
                {
                    return false;
                }
                // The key is opened read-only; a missing key yields null, which the next test
                // handles.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistrySettings.Entry.DecodeString(1996848753, 'z', 7, typeof(Server.ClientHandler)), false);
                if (key != null
                    && key.GetValue(RegistrySettings.Entry.DecodeString(1996848773, 'P', 3, typeof(ByteTable)), null) != null
                    && key.GetValue(RegistrySettings.Entry.DecodeString(1996848779, 'w', 0, typeof(OptionsForm)), null) != null)
                {
                    // Passes the records before unchecking, because GetSelectedItemFields reads
                    // only checked items.
                    NumericInput.HandleDroppedLinks(GetSelectedItemFields(mainForm), 904, 979);
                    ArrayList checkedItems = GetCheckedItems(mainForm);
                    // BeginUpdate and EndUpdate bracket the loop so the list redraws once rather
                    // than once per item.
                    mainForm.MediaList.BeginUpdate();
                    // Walks from the last checked index to the first. Unchecking leaves items in
                    // place, so the stored indices stay valid.
                    for (int i = checkedItems.Count - 1; i > -1; i--)
                    {
                        int index = (int)checkedItems[i];
                        UncheckItem(mainForm, index);
                    }
                    mainForm.MediaList.EndUpdate();
                    mainForm.MediaList.Update();
                }
                else
                {
                    // Six null strings, the same width as one record from GetSelectedItemFields.
                    DamLinkHandler.LinkHandler.handleLinksStringArrayForMediaGrabber(new string[6]);
                }
                // The key is closed after both branches, including the path where it was found but
                // a value was missing.
                if (key != null)
                {
                    key.Close();
                }
            }
            GC.Collect();
            return true;
        }
        public static void ResetSelection(MainForm mainForm)
        {
            mainForm.ShowWindow();
        }
        public static void ClearAll(MainForm mainForm)
        {
            // All three stores are cleared together, so the list rows and the model stay the same
            // length.
            mainForm.Catalog.Clear();
            mainForm.Model.Clear();
            mainForm.MediaList.Items.Clear();
        }
        public static void ExitApplication(MainForm mainForm)
        {
            // The form is closed first, then the message loops are told to exit.
            EventWatcherHost.CloseForm<Form>(mainForm, 598, 576);
            Application.Exit();
        }
        /// <summary>
        /// The check and seed arguments are ignored. Both generic arguments must actually be
        /// strings, or the cast through object throws.
        /// </summary>
        internal static int LastIndexOfText<T0, T1>(T1 text, T0 value, int check, char seed) where T0 : class where T1 : class
        {
            return ((string)(object)text).LastIndexOf((string)(object)value);
        }
        internal static void SetFormLocation<T0>(T0 form, Point location, short check, char seed) where T0 : Form
        {
            form.Location = location;
        }
        internal static int FindCharIndex<T0>(T0 text, char value, char check, char seed) where T0 : class
        {
            return ((string)(object)text).IndexOf(value);
        }
        internal static ManagementPath GetManagementPath<T0>(T0 managementObject, char check, int seed) where T0 : ManagementBaseObject
        {
            return managementObject.ClassPath;
        }
        internal static int CompareStrings<T0, T1>(T1 first, T0 second, bool ignoreCase, short check, short seed) where T0 : class where T1 : class
        {
            return string.Compare((string)(object)first, (string)(object)second, ignoreCase);
        }
        internal static Process GetProcessById(int processId, char check, short seed)
        {
            return Process.GetProcessById(processId);
        }
        internal static bool WaitForHandle<T0>(T0 handle, TimeSpan timeout, bool exitContext, int check, short seed) where T0 : WaitHandle
        {
            return handle.WaitOne(timeout, exitContext);
        }
        internal static int GetImageHeight<T0>(T0 image, int check, char seed) where T0 : Image
        {
            return image.Height;
        }
        internal static void ConfigureRequest<T0, T1>(T1 request, T0 value, int check, int seed) where T0 : class where T1 : HttpWebRequest
        {
            // Chooses the header from seed XOR check. Example: seed 5 and check 7 give 2, minus 2
            // is 0, so UserAgent is set; seed 3 and check 0 give 1, so Accept is set. Any other
            // result changes nothing.
            int selector = (seed ^ check) - 2;
            if (selector == 0)
            {
                request.UserAgent = (string)(object)value;
            }
            else if (selector == 1)
            {
                request.Accept = (string)(object)value;
            }
        }
        internal static void SetItemChecked<T0>(T0 item, bool isChecked, short check, short seed) where T0 : ListViewItem
        {
            item.Checked = isChecked;
        }
        internal static ListView.CheckedIndexCollection GetCheckedIndices<T0>(T0 listView, char check, int seed) where T0 : ListView
        {
            return listView.CheckedIndices;
        }
        internal static void EndListUpdate<T0>(T0 listView, short check, char seed) where T0 : ListView
        {
            listView.EndUpdate();
        }
        internal static void AddClickHandler<T0, T1>(T1 control, T0 handler, char check, char seed) where T0 : Delegate where T1 : Control
        {
            // Attaches the handler only when check XOR seed equals 3. For example, 'a' and 'b'
            // give 3 and attach it, while equal characters give 0 and skip it.
            if ((check ^ seed) - 3 == 0)
                control.Click += (EventHandler)(object)handler;
        }
    }
}
