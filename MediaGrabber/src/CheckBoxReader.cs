using System.Windows.Forms;

namespace MediaGrabber
{
    public partial class CheckBoxReader
    {
        internal static void SetSelectedIndex<T0>(T0 tabControl, int index, char key1, char key2) where T0 : TabControl
        {
            if ((key1 ^ key2) - 98 == 0)
                tabControl.SelectedIndex = index;
        }
    }
}
