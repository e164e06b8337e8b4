using System.Text;
using System.Windows.Forms;

namespace Helpers
{
    public partial class MainForm4
    {
        internal static Encoding ResolveEncoding(int key1, int key2)
        {
            if ((key1 ^ key2) != 96)
            {
                return null;
            }
            return Encoding.Unicode;
        }

        internal static void ShowControl<T>(T control, int key1, int key2) where T : Control
        {
            switch ((key1 ^ key2) - 117)
            {
                case 0:
                    control.Hide();
                    break;
                case 1:
                    control.Show();
                    break;
            }
        }
    }
}
