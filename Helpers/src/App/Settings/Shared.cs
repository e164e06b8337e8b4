using System;
using Microsoft.Win32;

namespace App.Settings
{
    public partial class Shared
    {
        /// <summary>
        /// What ResolveValue reads: Primary a long, Secondary a DateTime.
        /// </summary>
        internal enum Channel
        {
            Primary,
            Secondary
        }

        /// <summary>
        /// Reads a stored DWORD flag: any value but 0 is true (BoolToInt writes 1 or 0).
        /// </summary>
        internal static bool IsNonZero(int value)
        {
            return value != 0;
        }

        internal static int BoolToInt(bool value)
        {
            return value ? 1 : 0;
        }

        /// <summary>
        /// Parses a stored text as a long (Primary) or a DateTime (Secondary); text that does not
        /// parse gives the fallback, as a long on the Primary channel.
        /// </summary>
        internal static object ResolveValue(string text, Channel channel, object fallback)
        {
            try
            {
                return channel == Channel.Primary ? long.Parse(text) : DateTime.Parse(text);
            }
            catch (FormatException)
            {
                return channel == Channel.Primary ? Convert.ToInt64(fallback) : fallback;
            }
        }

        /// <summary>
        /// Writes the value, or deletes it when the value is null.
        /// </summary>
        internal static void SetRegistryValue(RegistryKey key, string name, object value)
        {
            if (value != null)
            {
                key.SetValue(name, value);
            }
            else
            {
                key.DeleteValue(name, false);
            }
        }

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

        internal static System.Delegate CreateDelegate<T0, T1>(T1 method, T0 delegateType, int key1, int key2) where T0 : System.Type where T1 : System.Reflection.MethodInfo
        {
            if ((key1 ^ key2) != 28)
            {
                return null;
            }
            return method.CreateDelegate(delegateType);
        }
    }
}
