using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class LayoutPositioner
    {
        public partial class ArrayListHelper
        {
            internal static int GetCount<T0>(T0 list, int key1, int key2) where T0 : ArrayList
            {
                if ((key1 ^ key2) != 100)
                {
                    return 0;
                }
                return list.Count;
            }

            internal static void SetControlLocation<T0>(T0 control, Point location, int key1, int key2) where T0 : Control
            {
                if ((key1 ^ key2) != 100)
                {
                    return;
                }
                control.Location = location;
            }
        }
    }
}
