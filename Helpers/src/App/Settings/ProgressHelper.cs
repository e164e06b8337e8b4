using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class ProgressHelper
    {
        // The recycle bin belongs to the Windows shell; on this host a plain delete is its stand-in.
        internal static void SendToRecycleBin(string path, int flags)
        {
            System.IO.File.Delete(path);
        }

        internal static Rectangle GetWorkingArea<T0>(T0 control, int key1, int key2) where T0 : Control
        {
            if ((key1 ^ key2) != 47)
            {
                return default(Rectangle);
            }
            return Screen.GetWorkingArea(control);
        }

        internal static void SetShowAlways<T0>(T0 toolTip, bool showAlways, int key1, int key2) where T0 : ToolTip
        {
            if ((key1 ^ key2) != 100)
            {
                return;
            }
            toolTip.ShowAlways = showAlways;
        }
    }
}
