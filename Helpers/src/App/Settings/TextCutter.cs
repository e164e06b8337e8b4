using System.Drawing;
using System.Reflection.Emit;

namespace App.Settings
{
    public partial class TextCutter
    {
        // Types used only as keys of the hidden-string lookups.
        public partial class Range<T1, T2, T3>
        {
        }

        /// <summary>
        /// The first array followed by the second.
        /// </summary>
        internal static T[] ConcatArrays<T>(T[] first, T[] second)
        {
            return Helpers.ArrayAndUiHelpers.ConcatArrays(first, second);
        }

        internal static string TrimText<T0>(T0 text, int key1, int key2) where T0 : class
        {
            if ((key1 ^ key2) != 91)
            {
                return null;
            }
            return ((string)(object)text).Trim();
        }

        internal static Color GetGrayTextColor(int key1, int key2)
        {
            if ((key1 ^ key2) != 48)
            {
                return default(Color);
            }
            return SystemColors.GrayText;
        }

        internal static void EmitLocal<T0, T1>(T0 generator, OpCode opcode, T1 local, int key1, int key2) where T0 : ILGenerator where T1 : class
        {
            if ((key1 ^ key2) != 20)
            {
                return;
            }
            generator.Emit(opcode, (LocalBuilder)(object)local);
        }
    }
}
