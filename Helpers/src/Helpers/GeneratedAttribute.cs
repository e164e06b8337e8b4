/*
 * Declares a marker attribute for classes, methods and assemblies, a holder for one dialog's
 * controls, and UiHelpers2, whose static methods mostly forward a single call to Windows Forms,
 * regex, DataSet, reflection-emit or Uri objects. Both static constructors call Record.Initialize
 * before their type is first used. Normalize is the one member that builds a value itself, joining
 * pieces resolved through other helper classes around its input.
 */
namespace Helpers
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Reflection.Emit;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Assembly)]
    public class GeneratedAttribute : Attribute
    {
        public GeneratedAttribute()
        {
        }

        static GeneratedAttribute()
        {
            Record.Initialize();
        }

        internal static void EmitOpCode<T0, T1>(T1 generator, OpCode opCode, T0 type, short key1, int key2) where T0 : Type where T1 : ILGenerator
        {
            // This overload writes the opcode followed by the metadata token of the given type
            // into the IL stream.
            generator.Emit(opCode, type);
        }

        internal sealed class DialogControls
        {
            internal FlatGroupBox LayoutManager;
            internal System.Windows.Forms.Label StatusLabel;
            internal ColumnHeader NameColumn;
            internal CheckBox ShowHiddenBox;
            internal CheckBox ExactMatchBox;
            internal CheckBox CaseSensitiveBox;
            internal ListView ResultsList;
            internal Container Components;
            internal TreePickerForm TooltipHelper;

            internal DialogControls()
            {
            }
        }
    }

    public static class UiHelpers2
    {
        static UiHelpers2()
        {
            Record.Initialize();
        }

        public static string Normalize(string value)
        {
            // A null value contributes string.Empty, so the result is just the two outer strings;
            // otherwise ConcatThree receives a decoded prefix, the value itself and a resolved
            // string.
            return ImageResources.DecryptString(4, 875229806, 'þ')
                + ((value == null) ? string.Empty : MenuPresenter.ConcatThree<string, string, string>(ProfileEditorForm.Decode(1869460234, 6L, 2, value), value, MenuPresenter.ResolveString(4, typeof(ArrayAndUiHelpers), 571028725, value), '\u033C', 858))
                + SymmetricEncryptor.GetCachedString(8, 13L, 231392325, 5);
        }

        internal static DialogResult ShowMessage<T0, T1, T2>(T1 owner, T2 text, T0 caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, char key1, char key2) where T0 : class where T1 : IWin32Window where T2 : class
        {
            // text and caption are converted with as, so an argument that is not a string reaches
            // MessageBox.Show as null rather than throwing.
            return MessageBox.Show(owner, text as string, caption as string, buttons, icon, defaultButton, options);
        }

        internal static Menu.MenuItemCollection GetMenuItems<T0>(T0 menu, int key1, char key2) where T0 : Menu
        {
            return menu.MenuItems;
        }

        internal static string ExtractResult<T0, T1>(T1 match, T0 replacement, short key1, int key2) where T0 : class where T1 : Match
        {
            // The cast through object throws InvalidCastException when the replacement is not a
            // string.
            return match.Result((string)(object)replacement);
        }

        internal static void ConfigureForm<T0>(T0 form, bool maximizeBox, int key1, short key2) where T0 : Form
        {
            form.MaximizeBox = maximizeBox;
        }

        internal static string GetSchemaText<T0>(T0 dataSet, int key1, int key2) where T0 : DataSet
        {
            return dataSet.GetXmlSchema();
        }

        internal static string ReadProductVersion<T0>(T0 control, int key1, char key2) where T0 : Control
        {
            return control.ProductVersion;
        }

        internal static bool AreUrisDifferent<T0, T1>(T0 first, T1 second, int key1, short key2) where T0 : Uri where T1 : Uri
        {
            // Uri's overloaded inequality operator compares by value, so two separately built Uri
            // objects for the same address count as not different.
            return first != second;
        }
    }
}
