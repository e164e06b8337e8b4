using System.Drawing;
using System.Windows.Forms;

namespace Helpers
{
    public partial class SettingsStore2
    {
        internal static void ApplyLocation<T>(T control, Point location, int key1, int key2) where T : Control
        {
            if ((key1 ^ key2) != 81)
            {
                return;
            }
            control.Location = location;
        }
    }
}
