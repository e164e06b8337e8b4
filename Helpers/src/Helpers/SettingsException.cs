using System;
using System.Threading;
using System.Windows.Forms;

namespace Helpers
{
    public partial class SettingsException
    {
        internal static void AddThreadExceptionHandler<T>(T handler, int key1, int key2) where T : class
        {
            if ((key1 ^ key2) != 43)
            {
                return;
            }
            Application.ThreadException += (ThreadExceptionEventHandler)(object)handler;
        }

        internal static IntPtr GetHandle<T>(T control, int key1, int key2) where T : Control
        {
            if ((key1 ^ key2) != 40)
            {
                return IntPtr.Zero;
            }
            return control.Handle;
        }
    }
}
