/*
 * Wraps a name with an active flag, wraps a helper record behind read-only properties, and
 * provides static methods that each perform one Windows Forms, regex, array, wait or string
 * operation. Each static method XORs two key arguments and compares the result with its own
 * constant. On a mismatch it does nothing, or returns null, false, 1 or the passed flag. The
 * static constructor runs Record.Initialize before any ControlHelper member is first used.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace Helpers
{
    public class TextSettings
    {
        internal static char[] Delimiters;

        private SettingsStore2.StateRecord fc;

        public string Name
        {
            get
            {
                return fc.Ⴈ;
            }
        }

        public bool IsActive
        {
            get
            {
                return fc.Ⴍ;
            }
            set
            {
                this.fc.Ⴍ = value;
            }
        }

        /// <summary>
        /// New instances start active; Name has no setter, so the name set here stays for the
        /// object's life.
        /// </summary>
        internal TextSettings(string name)
        {
            this.fc.Ⴍ = true;
            this.fc.Ⴈ = name;
        }
    }
    public class ControlHelper
    {
        private ResourceTypeD.IconHelper fd;

        public IntPtr Offset
        {
            get
            {
                return this.fd.Ⴈ;
            }
        }

        public string Label
        {
            get
            {
                return this.fd.Ⴓ;
            }
        }

        internal ControlHelper(ResourceTypeD.IconHelper helper)
        {
            this.fd = helper;
        }

        static ControlHelper()
        {
            Record.Initialize();
        }

        internal static void ArrangeControl<T0>(T0 control, char c1, char c2) where T0 : Control
        {
            // The XOR selects the action: 88 suspends layout, 89 brings the control to front, and
            // 90 hides it, while any other pair is ignored.
            switch ((c2 ^ c1) - 88)
            {
                case 0:
                    control.SuspendLayout();
                    break;

                case 1:
                    control.BringToFront();
                    break;

                case 2:
                    control.Hide();
                    break;
            }
        }

        /// <summary>
        /// Returns the process pointer size, 4 or 8, when c1 ^ c2 is 8, and otherwise returns 1.
        /// </summary>
        internal static int ComputeOffset(char c1, char c2)
        {
            if (((c1 ^ c2) - 8) == 0)
            {
                return IntPtr.Size;
            }

            return 1;
        }

        internal static object ReadValue<T0>(T0 array, int index, char c1, char c2) where T0 : class
        {
            if (((c1 ^ c2) - 8) == 0)
            {
                // The element comes back boxed, and the index must lie within the array's bounds.
                return (array as Array).GetValue(index);
            }

            return null;
        }

        internal static Group FindGroup<T0, T1>(T1 groups, T0 key, short num, char c)
            where T0 : class
            where T1 : GroupCollection
        {
            if (((c ^ num) - 3) == 0)
            {
                // The key is cast to string, so a non-string key throws InvalidCastException.
                return groups[(string)(object)key];
            }

            return null;
        }

        internal static void RemoveItem<T0>(T0 item, int index, char c)
            where T0 : ListViewItem
        {
            // The index is used only as part of the key and not as a position: the item is removed
            // when c ^ index equals 70.
            if (((c ^ index) - 70) == 0)
            {
                item.Remove();
            }
        }

        internal static bool Bootstrap<T0>(T0 handle, TimeSpan ts, bool val, char c1, char c2) where T0 : WaitHandle
        {
            if (((c2 ^ c1) - 30) == 0)
            {
                // When the key matches, this waits up to ts and returns whether the handle was
                // signaled; otherwise val is returned unchanged.
                return handle.WaitOne(ts, val);
            }

            return val;
        }

        internal static void SetToolBarAppearance<T0>(T0 toolBar, ToolBarAppearance barapr, int num1, short num2) where T0 : ToolBar
        {
            if (((num1 ^ num2) - 53) == 0)
            {
                toolBar.Appearance = barapr;
            }
        }

        internal static bool IsLetter(char character, int key1, int key2)
        {
            if ((key1 ^ key2) != 33)
            {
                return false;
            }
            return char.IsLetter(character);
        }

        internal static void SetText<TText, TControl>(TControl control, TText text, int key1, int key2) where TControl : Control
        {
            if ((key1 ^ key2) != 119)
            {
                return;
            }
            // The double cast requires text to be a string or null.
            control.Text = (string)(object)text;
        }

        internal static string TrimText<T>(T text, int key1, int key2) where T : class
        {
            if ((key1 ^ key2) != 36)
            {
                return null;
            }
            return ((string)(object)text).Trim();
        }
    }
}
