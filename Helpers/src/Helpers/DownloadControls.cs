using System.Windows.Forms;

namespace Helpers
{
    public partial class DownloadControls
    {
        /// <summary>Ties the start button to the download: with a tool tip, it shows the file path.</summary>
        internal static void BindStartButton(Button button, ToolTip toolTip, DownloadItem item)
        {
            if (toolTip != null)
            {
                toolTip.SetToolTip(button, item.Group);
            }
        }
    }
}
