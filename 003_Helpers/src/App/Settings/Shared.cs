namespace App.Settings
{
    public partial class Shared
    {
        internal static string LookupString(object key1, object key2, object key3) => Helpers.StringDecoder.LookupString(key1, key2, key3);

        /// <summary>
        /// Activates the form when key1 ^ key2 is 86 and closes it when it is 87; any other pair
        /// does nothing.
        /// </summary>
        internal static void CloseForm<T0>(T0 form, int key1, int key2) where T0 : System.Windows.Forms.Form
        {
            switch ((key1 ^ key2) - 86)
            {
                case 0:
                    form.Activate();
                    break;
                case 1:
                    form.Close();
                    break;
            }
        }

        internal static void ConfigureControl<T0>(T0 control, int tabIndex, int key1, int key2) where T0 : System.Windows.Forms.Control
        {
            if ((key1 ^ key2) != 127)
            {
                return;
            }
            control.TabIndex = tabIndex;
        }

        internal static bool ContainsText<T0, T1>(T0 text, T1 value, int key1, int key2) where T0 : class where T1 : class
        {
            if ((key1 ^ key2) != 18)
            {
                return false;
            }
            return ((string)(object)text).Contains((string)(object)value);
        }

        internal static System.Delegate ႥႣ<T0, T1>(T1 method, T0 delegateType, int key1, int key2) where T0 : System.Type where T1 : System.Reflection.MethodInfo
        {
            if ((key1 ^ key2) != 28)
            {
                return null;
            }
            return method.CreateDelegate(delegateType);
        }
    }
}
