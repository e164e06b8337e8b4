using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class ControlAccessor
    {
        /// <summary>
        /// Resolves relative against baseAddress.
        /// </summary>
        internal static string ResolveUrl(string baseAddress, string relative)
        {
            return new System.Uri(new System.Uri(baseAddress), relative).ToString();
        }

        internal static Control.ControlCollection GetValue(Control control, int key1, int key2)
        {
            if ((key1 ^ key2) != 38)
            {
                return null;
            }
            return control.Controls;
        }

        internal static bool IsItemEnabled<T0>(T0 menuItem, int key1, int key2) where T0 : MenuItem
        {
            if ((key1 ^ key2) != 106)
            {
                return false;
            }
            return menuItem.Enabled;
        }

        internal static void EmitCall<T0, T1>(T0 generator, OpCode opCode, T1 method, Type[] optionalParameterTypes, int key1, int key2) where T0 : ILGenerator where T1 : MethodInfo
        {
            if ((key1 ^ key2) != 36)
            {
                return;
            }
            generator.EmitCall(opCode, method, optionalParameterTypes);
        }

        internal static Match RegexMatch<T0, T1>(T1 regex, T0 input, char key1, int key2) where T0 : class where T1 : Regex
        {
            if ((key1 ^ key2) != 65)
            {
                return null;
            }
            return regex.Match((string)(object)input);
        }
    }
}
