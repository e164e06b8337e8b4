using System.Windows.Forms;

namespace Helpers
{
    public partial class TemplateHelpers
    {
        internal static void AddMouseHandler<T0, T1>(T1 notifyIcon, T0 handler, int key1, int key2) where T0 : class where T1 : class
        {
            if ((key1 ^ key2) != 124)
            {
                return;
            }
            ((NotifyIcon)(object)notifyIcon).MouseDown += (MouseEventHandler)(object)handler;
        }
    }
}
