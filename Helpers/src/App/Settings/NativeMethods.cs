/*
 * Puts sort arrows on a ListView's column headers through Win32 SendMessage and offers thin
 * generic helpers, each forwarding to one framework call. SetSortArrow gets the list view's header
 * control, then for each column reads that header item's format flags, changes only the sort bits,
 * and writes the flags back.
 */
namespace App.Settings
{
    using System.Runtime.InteropServices;
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Management;
    using System.Text.RegularExpressions;
    using System.Reflection;

    public static class NativeMethods
    {
        public const int ListViewFirstMessage = 0x1000;
        /// <summary>
        /// 0x1000 | 0x1F gives 0x101F, the list-view message that returns the header control's
        /// handle.
        /// </summary>
        public const int ListViewGetHeader = ListViewFirstMessage | 0x1F;
        public const int HeaderFirstMessage = 0x1200;
        /// <summary>
        /// 0x1200 + 11 gives 0x120B, the Unicode get-item header message; the set-item message
        /// follows it at 0x120C.
        /// </summary>
        public const int HeaderGetItem = HeaderFirstMessage + 11;
        public const int HeaderSetItem = HeaderGetItem + 1;

        [DllImport("user32.dll", EntryPoint = "SendMessage", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SendMessage", SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, ref HeaderItem lParam);

        /// <summary>
        /// Sequential layout keeps the fields in the native HDITEM order, because the header
        /// control reads and writes this struct by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct HeaderItem
        {
			public HeaderItemMask Mask;	
			public int Width;
            [MarshalAs(UnmanagedType.LPTStr)]public string Text;	
			public IntPtr Bitmap;	
			public int TextMax;	
			public HeaderItemFormat Format;	
			public IntPtr LParam;
            public int ImageIndex;
            public int Order;
            public uint Type;
            public IntPtr Filter;
            public uint State;

            /// <summary>
            /// These bits select the down and up sort arrows that the header control draws.
            /// </summary>
            [Flags] public enum HeaderItemFormat : int { SortDown = 0x200, SortUp = 0x400, }

            /// <summary>
            /// With only this mask bit set, the get and set messages read and write just the format
            /// field.
            /// </summary>
            [Flags] public enum HeaderItemMask : int { Format = 0x4 }
        }

        public static void SetSortArrow(ListView listView, int column, SortOrder order)
        {
            var header = SendMessage(ConnectionForm.GetControlHandle<Control>(listView, 'W', 3), ListViewGetHeader, IntPtr.Zero, IntPtr.Zero);
            for(var index = 0; index <= listView.Columns.Count - 1; index++)
            {
                var position = new IntPtr(index);
                // Starting from default zeroes the text, bitmap and other fields that the mask
                // tells the control to ignore.
                var item = default(HeaderItem);
                item.Mask = HeaderItem.HeaderItemMask.Format;
                // The current flags are read first so that alignment and other format bits survive
                // the write back.
                SendMessage(header, HeaderGetItem, position, ref item);
                // With column 2 and Ascending, index 2 gets SortUp and loses SortDown, while
                // columns 0, 1 and 3 lose both arrows; None clears every column.
                if(order != SortOrder.None && index == column)
                {
                    switch(order)
                    {
                        case SortOrder.Ascending:
                            // The opposite bit is cleared so that one column never shows both
                            // arrows.
                            item.Format &= ~HeaderItem.HeaderItemFormat.SortDown;
                            item.Format |= HeaderItem.HeaderItemFormat.SortUp;
                            break;
                        case SortOrder.Descending:
                            item.Format &= ~HeaderItem.HeaderItemFormat.SortUp;
                            item.Format |= HeaderItem.HeaderItemFormat.SortDown;
                            break;
                    }
                }
                else
                {
                    item.Format &= ~(HeaderItem.HeaderItemFormat.SortDown | HeaderItem.HeaderItemFormat.SortUp);
                }
                SendMessage(header, HeaderSetItem, position, ref item);
            }
        }

        internal static string JoinValues<T>(T separator, string[] values, char key, int salt) where T : class
        {
            // The separator goes through object to become a string, so a non-string T throws
            // InvalidCastException at run time.
            return string.Join((string)(object)separator, values);
        }

        internal static void StopTimer<T>(T timer, int key, char salt) where T : System.Windows.Forms.Timer
        {
            timer.Stop();
        }

        internal static string[] GetResourceNames<T>(T assembly, int key, char salt) where T : System.Reflection.Assembly
        {
            return assembly.GetManifestResourceNames();
        }

        internal static bool MatchesPattern<T, T1>(T1 regex, T input, int key, char salt)
          where T : class
          where T1 : Regex
        {
            // The input is cast through object to a string, just as the separator is in
            // JoinValues.
            return regex.IsMatch((string)(object)input);
        }

        internal static void SetDragEffect<T>(T args, DragDropEffects effect, short key, char salt) where T : DragEventArgs
        {
            args.Effect = effect;
        }

        internal static void SetPickerFormat<T>(T picker, DateTimePickerFormat format, char key, short salt) where T : DateTimePicker
        {
            picker.Format = format;
        }

        internal static int GetImageIndex<T>(T button, int key, short salt) where T : ToolBarButton
        {
            return button.ImageIndex;
        }

        internal static void DisposeComponent<T>(T component, char key, int salt) where T : System.ComponentModel.Component
        {
            component.Dispose();
        }
    }
}
