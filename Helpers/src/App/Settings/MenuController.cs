using System.Windows.Forms;

namespace App.Settings
{
	public class MenuController : MenuControllerBase
	{
	private BrowserCookieImporter.ImportContext context = new BrowserCookieImporter.ImportContext();

	public MenuController(MainForm2 form)
	{
	context.Options = form;
	}

	public void RefreshMenus()
	{
	this.UpdateMenuItems();
    UpdateEditItems();  
	}
	protected void UpdateMenuItems()
	{
	MainForm2 form = context.Options;

    // Every item in this submenu is switched off first, so any item that no later step enables
    // stays disabled.
    foreach (MenuItem mi in ControlsNamespace.GetMenuItems(ControlsNamespace.GetMenuItems(form.GetMainMenu(), 856, 885)[1], 128, 173))
    DownloadItem.SetMenuEnabled(mi, false, 199, 168);

    DownloadItem download = (DownloadItem)form.GetSelectedDownload();
    // With no selected download, all of these items stay disabled.
    if (download == null)
        return;

    bool active = download.Status == DownloadItem.DownloadStatus.Active;
    TextBundle.ApplyMenuItemState(form.retryMenuItem, !active, 969, 1008);
    TextBundle.ApplyMenuItemState(form.openFileMenuItem, !active, 790, 815);
    TextBundle.ApplyMenuItemState(form.deleteMenuItem, !active, 974, 1015);
    TextBundle.ApplyMenuItemState(form.startMenuItem, !active, 309, 268);
    TextBundle.ApplyMenuItemState(form.stopMenuItem, !active, 613, 604);
    TextBundle.ApplyMenuItemState(form.resumeMenuItem, !active, 189, 132);
    TextBundle.ApplyMenuItemState(form.pauseMenuItem, active, 498, 459);
    TextBundle.ApplyMenuItemState(form.limitSpeedMenuItem, active, 604, 613);
    TextBundle.ApplyMenuItemState(form.priorityMenuItem, active, 340, 365);
    TextBundle.ApplyMenuItemState(form.connectionsMenuItem, active, 545, 536);

    DownloadItem.SetMenuEnabled(form.propertiesMenuItem, true, 322, 301);
    DownloadItem.SetMenuEnabled(form.openFolderMenuItem, true, 506, 405);
    DownloadItem.SetMenuEnabled(form.copyUrlMenuItem, true, 445, 466);

    // The resume item is set from IsPending and then switched off on the next line, so only the
    // Failed and Archive branches below can leave it enabled. Keep these two calls before the
    // status branches.
    TextBundle.ApplyMenuItemState(form.resumeMenuItem, download.IsPending, 709, 765);
    DownloadItem.SetMenuEnabled(form.resumeMenuItem, false, 71, 40);

    bool canReorder = form.GetQueue().CanReorder();
    TextBundle.ApplyMenuItemState(form.queueMenuItem, canReorder, 819, 778);
    TextBundle.ApplyMenuItemState(form.moveUpMenuItem, canReorder, 424, 401);
    TextBundle.ApplyMenuItemState(form.moveDownMenuItem, canReorder, 664, 673);
    DownloadItem.SetMenuEnabled(form.moveUpMenuItem, canReorder, 484, 395);
    DownloadItem.SetMenuEnabled(form.moveDownMenuItem, canReorder, 887, 792);

    // These branches run after the general settings above and override them. For example, Folder
    // and Completed turn off the open-folder item that was enabled just above.
    if (download.Status == DownloadItem.DownloadStatus.Active)
    {
        DownloadItem.SetMenuEnabled(form.progressMenuItem, true, 243, 156);
        DownloadItem.SetMenuEnabled(form.refreshLinkMenuItem, true, 249, 150);
        DownloadItem.SetMenuEnabled(form.redownloadMenuItem, true, 669, 754);
        DownloadItem.SetMenuEnabled(form.checkLinkMenuItem, true, 204, 163);
        DownloadItem.SetMenuEnabled(form.limitSpeedMenuItem, true, 715, 676);
        DownloadItem.SetMenuEnabled(form.priorityMenuItem, true, 508, 403);
        DownloadItem.SetMenuEnabled(form.connectionsMenuItem, true, 153, 246);
    }
    else if (download.Status == DownloadItem.DownloadStatus.Folder || download.Status == DownloadItem.DownloadStatus.Completed)
    {
        DownloadItem.SetMenuEnabled(form.openFileMenuItem, true, 581, 554);
        // Folder and Completed both enable open-file, but only Completed also re-enables delete.
        DownloadItem.SetMenuEnabled(form.openFolderMenuItem, false, 796, 883);
        if (download.Status == DownloadItem.DownloadStatus.Completed)
            form.deleteMenuItem.Enabled = true;
    }
    else if (download.Status == DownloadItem.DownloadStatus.File2)
    {
        form.openFolderMenuItem.Enabled = false;
    }
    else if (download.Status == DownloadItem.DownloadStatus.Failed)
    {
        form.redownloadMenuItem.Enabled = true;
        form.retryMenuItem.Enabled = true;
        form.resumeMenuItem.Enabled = true;
        form.deleteMenuItem.Enabled = true;
    }
    else
    {
        if (download.Status == DownloadItem.DownloadStatus.Archive)
        {
            form.redownloadMenuItem.Enabled = true;
            form.resumeMenuItem.Enabled = true;
        }
        form.retryMenuItem.Enabled = true;
        form.deleteMenuItem.Enabled = true;
    }
    // This runs for every selected download, whichever branch was taken.
    ProgressDialog.UpdateControls(form.progressMenuItem, null, download);
	}
	protected void UpdateEditItems()
	{
	MainForm2 form = context.Options;

    // The edit submenu is cleared first. Select-all, invert and the find items are then always
    // enabled, and each select-by-status item is enabled only when at least one matching download
    // exists.
    foreach (MenuItem mi in ControlsNamespace.GetMenuItems(ControlsNamespace.GetMenuItems(form.GetMainMenu(), 467, 510)[2], 252, 209))
    DownloadItem.SetMenuEnabled(mi, false, 864, 783);

    DownloadItem.SetMenuEnabled(form.selectAllMenuItem, true, 649, 742);
    DownloadItem.SetMenuEnabled(form.invertSelectionMenuItem, true, 307, 348);
    DownloadItem.SetMenuEnabled(form.findMenuItem, true, 520, 615);
    DownloadItem.SetMenuEnabled(form.findNextMenuItem, true, 170, 197);

    StateBase state = (StateBase)form.GetSelectionState();
    // A nonzero count of status 3 or status 1 is enough to enable select-running.
    bool hasRunning = state.CountByStatus((DownloadItem.DownloadStatus)3) != 0 || state.CountByStatus((DownloadItem.DownloadStatus)1) != 0;
    bool hasFinished = state.CountByStatus((DownloadItem.DownloadStatus)7) != 0;
    bool hasQueued = state.HasPending();
    if (hasRunning)
        form.selectRunningMenuItem.Enabled = true;
    if (hasQueued)
        form.selectQueuedMenuItem.Enabled = true;
    if (hasFinished)
        form.selectFinishedMenuItem.Enabled = true;
	}
	} // class
} // ns
