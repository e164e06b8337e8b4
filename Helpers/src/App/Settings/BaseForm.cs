using System;
using System.Collections;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class BaseForm
    {
        internal static void AddToList<T0, T1>(T1 list, T0 item, int key1, char key2) where T1 : ArrayList
        {
            if ((key1 ^ key2) != 91)
            {
                return;
            }
            list.Add(item);
        }

        internal static void AddClickHandler<T0, T1>(T0 control, T1 handler, int key1, char key2) where T0 : Control where T1 : class
        {
            if ((key1 ^ key2) != 65)
            {
                return;
            }
            control.Click += (EventHandler)(object)handler;
        }
    }
}
