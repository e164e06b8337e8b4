using System.Collections;

namespace Helpers
{
    /// <summary>
    /// Turns a page handed to the program (command line, WM_COPYDATA) into downloads. A page holds
    /// six lines per link: address, file name, referring page, cookies, title and description.
    /// </summary>
    public partial class DownloadFlags
    {
        // The timer and WM_COPYDATA: the page a second copy handed over, if any.
        public static void Process(MainForm form)
        {
            Process(form, form.TakeMessageData());
        }

        public static void Process(MainForm form, string page)
        {
            if (page == null)
                return;
            string[] lines = page.Replace("\r", "").Split('\n');
            ArrayList links = new ArrayList();
            for (int i = 0; i < lines.Length; i += 6)
            {
                string[] link = new string[6];
                for (int j = 0; j < 6 && i + j < lines.Length; j++)
                    link[j] = lines[i + j].Trim().Length == 0 ? null : lines[i + j].Trim();
                if (link[0] != null)
                    links.Add(link);
            }
            if (links.Count == 0)
                return;
            // Without a window one is made; it takes the page once shown (RunForm), since the
            // new-download dialog works through the window's handle.
            if (form == null)
            {
                MainForm.RunForm(MainForm.CreateForm(false), false, page);
                return;
            }
            if (links.Count == 1)
            {
                string[] link = (string[])links[0];
                DownloadItem item = new DownloadItem();
                item.Name = link[0];
                item.Owner = link[1];
                item.Summary = link[2];
                item.Hash = link[3];
                item.Caption = link[4];
                item.Creator = link[5];
                bool handled, cancelled = false;
                if (!MainForm.TryAdvance(item, ItemTypeHelper.ItemKind.Start, out handled, form, ref cancelled) || cancelled)
                    return;
                form.ProcessDownloads(item, ItemTypeHelper.ItemKind.Start, false);
            }
            else
            {
                ArrayList entries = new ArrayList();
                foreach (string[] link in links)
                {
                    MainForm6.FileEntry entry = new MainForm6.FileEntry(link[0], link[5]);
                    entry.Detail = link[2];
                    entry.Extra = link[3];
                    entries.Add(entry);
                }
                MainForm6.Open(MainForm6.ConnectionMode.First, null, null, null, entries, form);
            }
        }
    }
}
