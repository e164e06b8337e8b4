using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class BrowserScanner
    {
        internal static string ConcatStrings<T0, T1>(T0 first, T1 second, int key1, int key2) where T0 : class where T1 : class
        {
            if ((key1 ^ key2) != 118)
            {
                return null;
            }
            return string.Concat((string)(object)first, (string)(object)second);
        }

        internal static void EmitConstructorCall<T0, T1>(T1 generator, OpCode opCode, T0 constructor, char key1, int key2) where T0 : ConstructorInfo where T1 : ILGenerator
        {
            if ((key1 ^ key2) != 123)
            {
                return;
            }
            generator.Emit(opCode, constructor);
        }

        internal static Control.ControlCollection GetControls<T0>(T0 control, int key1, char key2) where T0 : Control
        {
            if ((key1 ^ key2) != 37)
            {
                return null;
            }
            return control.Controls;
        }

        internal static void SetTabStop<T0>(T0 control, bool tabStop, int key1, int key2) where T0 : Control
        {
            if ((key1 ^ key2) != 32)
            {
                return;
            }
            control.TabStop = tabStop;
        }
    }
}
