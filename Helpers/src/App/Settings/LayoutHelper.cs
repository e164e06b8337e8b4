using System;
using System.Reflection.Emit;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class LayoutHelper
    {
        // Each page and dialog passes its Controls; the program's pages do the same through
        // ControlStyler.ApplyFlatStyleToControls.
        internal static void Apply(Control.ControlCollection controls)
        {
            ControlStyler.ApplyFlatStyleToControls(controls);
        }

        internal static void ApplyLayout(Control.ControlCollection controls)
        {
            ControlStyler.ApplyFlatStyleToControls(controls);
        }

        internal static void ApplyStyle(Control.ControlCollection controls)
        {
            ControlStyler.ApplyFlatStyleToControls(controls);
        }

        internal static void ApplyFlatStyleToControls(Control.ControlCollection controls)
        {
            ControlStyler.ApplyFlatStyleToControls(controls);
        }

        internal static void SuspendLayout<T0>(T0 control, int key1, int key2) where T0 : Control
        {
            if ((key1 ^ key2) != 48)
            {
                return;
            }
            control.SuspendLayout();
        }

        internal static LocalBuilder DeclareLocal<T0, T1>(T0 generator, T1 type, int key1, int key2) where T0 : ILGenerator where T1 : Type
        {
            if ((key1 ^ key2) != 81)
            {
                return null;
            }
            return generator.DeclareLocal(type);
        }
    }
}
