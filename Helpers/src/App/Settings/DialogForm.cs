using System.Reflection.Emit;

namespace App.Settings
{
    public partial class DialogForm
    {
        internal static void EmitOpCode<T0>(T0 generator, OpCode opCode, int key1, int key2) where T0 : ILGenerator
        {
            if ((key1 ^ key2) != 65)
            {
                return;
            }
            generator.Emit(opCode);
        }
    }
}
