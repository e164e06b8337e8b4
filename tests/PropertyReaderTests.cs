using System;
using System.Reflection;
using System.Reflection.Emit;
using App.Reflection;
using Xunit;

public class PropertyReaderTests
{
    // Builds a type with read-only properties under the given names (C# cannot name one "0").
    static object MakeObject(params (string name, object value)[] properties)
    {
        var module = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Props"), AssemblyBuilderAccess.Run).DefineDynamicModule("Props");
        var type = module.DefineType("Bag", TypeAttributes.Public);
        foreach (var (name, value) in properties)
        {
            var getter = type.DefineMethod("get_" + name, MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig, typeof(object), Type.EmptyTypes);
            var il = getter.GetILGenerator();
            if (value is int number) { il.Emit(OpCodes.Ldc_I4, number); il.Emit(OpCodes.Box, typeof(int)); }
            else il.Emit(OpCodes.Ldstr, (string)value);
            il.Emit(OpCodes.Ret);
            type.DefineProperty(name, PropertyAttributes.None, typeof(object), Type.EmptyTypes).SetGetMethod(getter);
        }
        return Activator.CreateInstance(type.CreateType());
    }

    [Fact]
    public void ReadsCountThenNumberedProperties()
    {
        var target = MakeObject(("Count", 2), ("0", "a"), ("1", "b"));
        Assert.Equal(new object[] { "a", "b" }, PropertyReader.ReadPropertyValues(target, "Count"));
    }

    [Fact]
    public void MissingCountPropertyThrows()
    {
        Assert.ThrowsAny<MissingMethodException>(() => PropertyReader.ReadPropertyValues(MakeObject(("0", "a")), "Count"));
    }
}
