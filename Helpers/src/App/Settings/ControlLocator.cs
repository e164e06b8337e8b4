using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class ControlLocator
    {
        /// <summary>
        /// Starts the given downloads: all of them when startAll, else as many as the parallel
        /// limit allows, the rest queued.
        /// </summary>
        public static void ApplyToItems(System.Collections.IList items, MainForm form, bool startAll)
        {
            DownloadsForm2.RemoveEntriesRecursive(items, form, startAll);
        }

        internal static Control.ControlCollection GetControl<T0>(T0 control, int key1, int key2) where T0 : Control
        {
            if ((key1 ^ key2) != 38)
            {
                return null;
            }
            return control.Controls;
        }

        internal static Control.ControlCollection Locate<T0>(T0 control, int key1, int key2) where T0 : Control
        {
            if ((key1 ^ key2) != 38)
            {
                return null;
            }
            return control.Controls;
        }

        internal static Control.ControlCollection GetControlCollection<T0>(T0 control, int key1, int key2) where T0 : Control
        {
            if ((key1 ^ key2) != 38)
            {
                return null;
            }
            return control.Controls;
        }

        internal static Color GetTransparentColor(int key1, char key2)
        {
            if ((key1 ^ key2) != 50)
            {
                return default(Color);
            }
            return Color.Transparent;
        }
    }
}
