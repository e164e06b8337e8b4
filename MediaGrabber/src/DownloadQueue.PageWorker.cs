using System.Collections;
using System.Threading;
using App.Settings;

namespace MediaGrabber
{
    public partial class DownloadQueue
    {
        /// <summary>
        /// Reads queued pages on a background thread: each new page goes through
        /// LinkExtractor, and every media link found becomes an AppLauncher in the main form's
        /// Model and MediaList.
        /// </summary>
        public class PageWorker
        {
            private MainForm form;
            private Queue pages = Queue.Synchronized(new Queue());
            private Thread thread;

            public PageWorker(MainForm form)
            {
                this.form = form;
            }

            public void Add(string page)
            {
                pages.Enqueue(page);
                lock (this)
                {
                    if (thread == null)
                    {
                        thread = new Thread(new ThreadStart(Run));
                        thread.IsBackground = true;
                        thread.Start();
                    }
                }
            }

            private void Run()
            {
                while (true)
                {
                    string page;
                    lock (this)
                    {
                        if (pages.Count == 0)
                        {
                            thread = null;
                            return;
                        }
                        page = (string)pages.Dequeue();
                    }
                    if (!form.Catalog.Add(page))
                        continue;
                    try
                    {
                        foreach (Link link in LinkExtractor.ExtractLinks(page, true))
                        {
                            if (form.Model.Contains(link.Url))
                                continue;
                            AppLauncher.LaunchItem spec = new AppLauncher.LaunchItem();
                            spec.ap = link.Url;
                            spec.Ⴍ = PathUtility.ReplaceInvalidFileChars(link.Title, '-');
                            spec.aq = page;
                            spec.Ⴃ = link.Title;
                            AppLauncher item = new AppLauncher(spec, Severity.None);
                            form.Model.Add(item);
                            form.BeginInvoke(new AddItemCallback(form.AddItem), new object[] { item });
                        }
                    }
                    catch (System.Exception)
                    {
                        // A page that is not a media page gives no links; the next page is read.
                    }
                }
            }
        }

        public delegate void AddItemCallback(AppLauncher item);
    }
}
