using System.Windows.Forms;

namespace Helpers
{
    public partial class UpdateChecker
    {
        internal static void ApplyFlatStyle<T>(T button, FlatStyle flatStyle, int key1, int key2) where T : ButtonBase
        {
            if ((key1 ^ key2) != 127)
            {
                return;
            }
            button.FlatStyle = flatStyle;
        }
    }
}
