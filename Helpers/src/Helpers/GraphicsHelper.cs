/*
 * Rotates an icon a quarter turn by turning it into a bitmap, rotating that bitmap and building a
 * new icon from the bitmap's icon handle. The other methods are thin generic wrappers that each
 * forward one call to Monitor, Regex, TextReader, ComboBox, SizeF or reflection. The static
 * constructor calls Record.Initialize before the type is first used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace Helpers
{
    public class GraphicsHelper
    {
        public static Icon RotateIcon(Icon icon)
        {
            object bitmap = ResourceTypeD.IconHelper.ToBitmap<Icon>(icon, '͑', '\u0379');
            // Rotate90FlipNone asks for a 90 degree clockwise turn with no mirroring.
            InputHelpers.RotateImage<Image>(bitmap as Bitmap, RotateFlipType.Rotate90FlipNone, '̝', 846);
            IntPtr handle = MenuActionHandler.GetHicon<Bitmap>(bitmap as Bitmap, 'Ĩ', 'ĸ');
            // An icon from FromHandle does not own its handle, so it is cloned into an independent
            // copy before the handle is destroyed on the next line.
            Icon rotated = (Icon)Icon.FromHandle(handle).Clone();
            ControlHelpers.DestroyIcon(handle);
            return rotated;
        }

        static GraphicsHelper()
        {
            Record.Initialize();
        }

        internal static void ReleaseLock<T0>(T0 target, char key, short salt)
        {
            // Monitor.Exit throws SynchronizationLockException if the calling thread does not hold
            // the lock on target.
            Monitor.Exit(target);
        }

        internal static bool MatchesPattern<T0, T1>(T1 regex, T0 input, int key, char salt) where T0 : class where T1 : Regex
        {
            // The cast throws InvalidCastException unless input is a string or null.
            return regex.IsMatch((string)(object)input);
        }

        internal static Match FindMatch<T0, T1>(T1 regex, T0 input, char key, short salt) where T0 : class where T1 : Regex
        {
            return regex.Match((string)(object)input);
        }

        internal static string ReadFirstLine<T0>(T0 reader, char key, short salt) where T0 : TextReader
        {
            // Returns null once the reader is at the end of its input.
            return reader.ReadLine();
        }

        internal static void BeginComboUpdate<T0>(T0 comboBox, char key, int salt) where T0 : ComboBox
        {
            // Redrawing stays suspended until EndUpdate is called on the same combo box.
            comboBox.BeginUpdate();
        }

        internal static float GetWidth(ref SizeF size, char key, char salt)
        {
            return size.Width;
        }

        internal static object[] GetAttributes<T0, T1>(T0 member, T1 attributeType, bool inherit, int key, short salt) where T0 : MemberInfo where T1 : Type
        {
            // Returns an empty array when no attribute of the given type is present.
            return member.GetCustomAttributes(attributeType, inherit);
        }

        internal sealed class ContextHolder
        {
            internal MainForm Data;

            internal ContextHolder()
            {
            }
        }

        internal sealed class ListDialog
        {
            internal ColumnHeader NameColumn;

            internal Button OkButton;

            internal Button CancelButton;

            internal Container Components;

            internal EntryRegistry Options;

            internal TreePickerForm Items;

            internal ListDialog()
            {
            }
        }
    }
}
