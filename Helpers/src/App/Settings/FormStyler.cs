using System.Windows.Forms;

namespace App.Settings
{
    public partial class FormStyler
    {
        internal static void Apply(Control.ControlCollection controls)
        {
            ControlStyler.ApplyFlatStyleToControls(controls);
        }
    }
}
