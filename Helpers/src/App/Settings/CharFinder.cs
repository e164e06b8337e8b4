using System.Windows.Forms;

namespace App.Settings
{
    public partial class CharFinder : System.Exception
    {
        // The error LinkExtractor throws when a page cannot be read; the inner exception says why.
        public CharFinder(string message, System.Exception inner) : base(message, inner)
        {
        }

        internal static void SetInitialDelay<T0>(T0 toolTip, int initialDelay, int key1, char key2) where T0 : ToolTip
        {
            if ((key1 ^ key2) != 76)
            {
                return;
            }
            toolTip.InitialDelay = initialDelay;
        }
    }
}
