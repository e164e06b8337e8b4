using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Helpers
{
    public partial class FontHelper
    {
        public class ColorTypeRef
        {
        }

        /// <summary>Line count of a multi-line text box, as EM_GETLINECOUNT gives it.</summary>
        internal static int GetLineCount(IntPtr handle)
        {
            TextBoxBase box = (TextBoxBase)Control.FromHandle(handle);
            return box.GetLineFromCharIndex(box.TextLength) + 1;
        }

        public static class FontApplier
        {
            internal static void SetFont<TFont, TControl>(TControl control, TFont font, int key1, int key2) where TFont : class where TControl : Control
            {
                if ((key1 ^ key2) != 47)
                {
                    return;
                }
                control.Font = (Font)(object)font;
            }

            internal static void CreateDirectory(string folder)
            {
                Directory.CreateDirectory(folder);
            }

            /// <summary>Creates the folder a file path points into.</summary>
            internal static void EnsureFolder(string filePath)
            {
                string folder = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
            }

            /// <summary>Throws when the folder cannot be made; creates it when missing.</summary>
            internal static void CreateFolder(string folder)
            {
                Directory.CreateDirectory(folder);
            }
        }
    }
}
