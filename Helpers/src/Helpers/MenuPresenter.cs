using System;
using System.Drawing;
using System.Windows.Forms;

namespace Helpers
{
    public partial class MenuPresenter
    {
        // The View menu's handler. It also keeps the list's sort, grid lines and the toolbar,
        // and the drop target (a small window that takes dragged links) for the tray and toolbar.
        private MainForm form;

        public MenuPresenter(MainForm form)
        {
            this.form = form;
        }

        public void Notify(object sender, EventArgs e)
        {
            if (sender == form.ItemsHost)
            {
                ToggleForm(true);
            }
            else if (sender == form.AboutMenu)
            {
                SyncCheckedState(true);
            }
            else if (sender == form.ClearMenu)
            {
                UpdateVisibility(true);
            }
            else if (((MenuItem)sender).Parent == form.MenuRoot)
            {
                ResetMenuItems((MenuItem)sender);
            }
        }

        /// <summary>Grid lines in the list follow the View item; toggle flips the item first.</summary>
        public void SyncCheckedState(bool toggle)
        {
            if (toggle)
            {
                form.AboutMenu.Checked = !form.AboutMenu.Checked;
            }
            form.GetStatusStore().GetListView().GridLines = form.AboutMenu.Checked;
        }

        /// <summary>The toolbar follows the View item; toggle flips the item first.</summary>
        public void UpdateVisibility(bool toggle)
        {
            if (toggle)
            {
                form.ClearMenu.Checked = !form.ClearMenu.Checked;
            }
            form.AppConfig.Visible = form.ClearMenu.Checked;
        }

        /// <summary>Checks one sort item and sorts the list by its column.</summary>
        public void ResetMenuItems(MenuItem item)
        {
            foreach (MenuItem other in form.MenuRoot.MenuItems)
            {
                other.Checked = other == item;
            }
            form.GetStatusStore().SetViewKind((MainForm.MenuCommand)item.Index);
        }

        public void Activate(MenuItem item)
        {
            ResetMenuItems(item);
        }

        /// <summary>Shows the drop target; with toggle, hides it when it is showing.</summary>
        public void ToggleForm(bool toggle)
        {
            if (form.monitorForm == null)
            {
                form.monitorForm = new Form();
                form.monitorForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                form.monitorForm.ShowInTaskbar = false;
                form.monitorForm.TopMost = true;
                form.monitorForm.StartPosition = FormStartPosition.Manual;
                form.monitorForm.Location = form.GetConfiguration().DialogLocation;
                form.monitorForm.ClientSize = new Size(48, 48);
                form.monitorForm.AllowDrop = true;
                form.monitorForm.DragEnter += new DragEventHandler(OnDragEnter);
                form.monitorForm.DragDrop += new DragEventHandler(OnDragDrop);
            }
            form.monitorForm.Visible = !(toggle && form.monitorForm.Visible);
            form.ItemsHost.Checked = form.monitorForm.Visible;
        }

        public void Resume(bool toggle)
        {
            ToggleForm(toggle);
        }

        /// <summary>Toolbar: the options dialog on its summary page.</summary>
        public void Open()
        {
            form.Log.ShowHelpPage(TreePickerForm.PageKind.Summary);
        }

        public void OnDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = ImageLoader.ContainsLinks(e.Data) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>A dropped link opens the new-download dialog for it.</summary>
        public void OnDragDrop(object sender, DragEventArgs e)
        {
            string link = (string)e.Data.GetData(DataFormats.Text);
            if (string.IsNullOrEmpty(link))
            {
                return;
            }
            DownloadItem item = new DownloadItem();
            item.Name = link.Trim();
            form.StartDownload(item);
        }

        internal static string ResolveString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

        internal static double ComputePower(double x, double y, int key1, int key2)
        {
            if ((key1 ^ key2) != 69)
            {
                return 0d;
            }
            return System.Math.Pow(x, y);
        }

        internal static string ConcatThree<T0, T1, T2>(T0 first, T1 second, T2 third, int key1, int key2) where T0 : class where T1 : class where T2 : class
        {
            if ((key1 ^ key2) != 102)
            {
                return null;
            }
            return string.Concat((string)(object)first, (string)(object)second, (string)(object)third);
        }
    }
}
