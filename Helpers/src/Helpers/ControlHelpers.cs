/*
 * Builds rounded-rectangle regions for controls through a GDI call, and holds small static helpers
 * that pass straight through to list, list view, tree view, control and runtime members. The
 * region builder reads its left, top and right edges through helper calls in other classes and its
 * bottom from the control's client rectangle, then hands all four to CreateRoundRectRgn. The
 * static constructor runs Record.Initialize once, before any static member of the class is first
 * used.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Helpers;

namespace Helpers
{
    public class ControlHelpers
	{
        internal sealed class ContextState
		{
            internal FileTreePanel FirstValue;
            internal MainForm SecondValue;
		}

        internal sealed class BrushHolder
		{
            internal System.Drawing.Brush FillBrush = null;
		}

        static ControlHelpers()
        {
            Record.Initialize();
        }

        /// <summary>
        /// Creates a GDI region handle for a rectangle with rounded corners, where cx and cy are
        /// the width and height of the ellipse that shapes each corner.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Gdi32.dll")]
        public static extern System.IntPtr CreateRoundRectRgn
                                        (
                                            int x1, 
                                            int y1, 
                                            int x2, 
                                            int y2, 
                                            int cx, 
                                            int cy
                                        );

        /// <summary>
        /// Releases a Win32 icon handle and returns false if the release fails.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool DestroyIcon(System.IntPtr hIcon);

        /// <summary>
        /// Method : Form Change To Oval
        /// </summary>
        /// <param name="nameForm">Form name</param>
        /// <param name="pagesizeA">平滑角度越大則水平寬度越大</param>
        /// <param name="fGRGB">平滑角度越大則垂直寬度越大</param>
        /// <returns></returns>
        public static System.Drawing.Region CreateControlRegion(Control nameForm, int pagesizeA, int fGRGB)
        {
            // Left and top are read through helper methods in other classes, while right and
            // bottom are taken directly from rectangle properties.
            Rectangle leftBounds = PathHelper.GetClientBounds<Control>(nameForm, 265, '\u0171');
            int left = FileDownloader.AbortTransferException.GetRectangleLeft(ref leftBounds, 726, 711);
            Rectangle topBounds = PathHelper.GetClientBounds<Control>(nameForm, 893, '\u0305');
            int top = ShellFileHelper.GetRectangleTop(ref topBounds, 128, 226);
            Rectangle rightBounds = PathHelper.GetClientBounds<Control>(nameForm, 721, '\u02A9');
            int right = rightBounds.Right;
            Rectangle bottomBounds = nameForm.ClientRectangle;
            // pagesizeA and fGRGB become the corner ellipse width and height, so larger values
            // give wider and taller rounding, and FromHrgn wraps the GDI handle in a managed
            // Region.
            return System.Drawing.Region.FromHrgn(ControlHelpers.CreateRoundRectRgn(left, top, right, bottomBounds.Bottom, pagesizeA, fGRGB));
        }

        internal static int GetListCount<TList>(TList list, short check1, int check2) where TList : ArrayList
        {
            return list.Count;
        }

        internal static void EndListUpdate<TListView>(TListView myListView, int check1, short check2) where TListView : ListView
        {
            myListView.EndUpdate();
        }

        internal static string TrimEndText<TText>(TText text, char[] trimChars, int check1, short check2) where TText : class
        {
            // The argument is cast to string, so a non-string TText throws InvalidCastException at
            // run time.
            return ((string)(object)text).TrimEnd(trimChars);
        }

        internal static Version GetRuntimeVersion(char check1, short check2)
        {
            return Environment.Version;
        }

        internal static string GetProductVersion<TControl>(TControl control, char check1, short check2) where TControl : Control
        {
            return control.ProductVersion;
        }

        internal static void SetSelectedImageIndex<TTree>(TTree treeView, int imageIndex, int check1, short check2) where TTree : TreeView
        {
            treeView.SelectedImageIndex = imageIndex;
        }

        internal static int CompareOrIndexOf(string first, string second, int key1, int key2)
        {
            // Only when key1 XOR key2 equals 40 does the method compare the strings; for example
            // 45 and 5 give 40 and reach string.Compare, while any other pair returns 0 as if the
            // strings were equal.
            if ((key1 ^ key2) != 40)
            {
                return 0;
            }
            return string.Compare(first, second);
        }
    }
}
