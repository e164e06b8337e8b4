using System.Windows.Forms;

namespace MediaGrabber
{
    public partial class RegistryHelpers
    {
        // Used only as a key of hidden-string lookups.
        public class KeyEntry
        {
        }

        internal static Control.ControlCollection GetControls<T0>(T0 control, int key1, int key2) where T0 : Control
        {
            if ((key1 ^ key2) - 29 == 0)
                return control.Controls;
            return null;
        }

        internal static int IndexOfCharFrom<T0>(T0 text, char value, int startIndex, int key1, int key2) where T0 : class
        {
            if ((key1 ^ key2) - 119 == 0)
                return ((string)(object)text).IndexOf(value, startIndex);
            return 0;
        }
    }
}
