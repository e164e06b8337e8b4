using System.Windows.Forms;

namespace App.Settings
{
    public partial class CharFinder
    {
        internal static void Ⴅ<T0>(T0 toolTip, int initialDelay, int key1, char key2) where T0 : ToolTip
        {
            if ((key1 ^ key2) != 76)
            {
                return;
            }
            toolTip.InitialDelay = initialDelay;
        }
    }
}
