using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class PositionInfo
    {
        internal static Size GetClientSize<T0>(T0 form, int key1, int key2) where T0 : Form
        {
            if ((key1 ^ key2) != 83)
            {
                return default(Size);
            }
            return form.ClientSize;
        }
    }
}
