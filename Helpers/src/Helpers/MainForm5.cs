using System.Windows.Forms;

namespace Helpers
{
    // The dialog MainMenuHandler.ShowFormDialog shows.
    public partial class MainForm5 : Form
    {
        public MainForm5()
        {
        }

        internal static object GetTag(Control control, int key1, int key2)
        {
            if ((key1 ^ key2) != 84)
            {
                return null;
            }
            return control.Tag;
        }
    }
}
