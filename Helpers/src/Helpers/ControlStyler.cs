/*
 * Walks WinForms control trees and switches buttons and group boxes to the system flat style. This
 * happens only when the OS major version is above 4 and a file built from the executable path and
 * a looked-up name exists. The static constructor runs Record.Initialize before any member is
 * used. Each remaining internal helper wraps one framework call behind a check that the XOR of two
 * extra arguments minus a constant is zero. When that check fails, getters return null, false or a
 * fixed float, and setters do nothing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;

namespace Helpers
{
    public class ControlStyler
	{
        protected static void ApplySystemFlatStyle(Control control)
        {
            // Any ButtonBase subclass matches here, such as CheckBox or RadioButton. The GroupBox
            // test compares the exact type, so classes derived from GroupBox keep their style.
            if (control is ButtonBase)
            {
                ((ButtonBase)control).FlatStyle = FlatStyle.System;
            }
            else if (control.GetType() == typeof(GroupBox))
            {
                ((GroupBox)control).FlatStyle = FlatStyle.System;
            }
        }


        /// <summary>
        /// Styles the parent before its children, and the recursion reaches controls nested at any
        /// depth inside panels or group boxes.
        /// </summary>
        protected static void ApplyFlatStyleRecursive(Control control)
        {
            ApplySystemFlatStyle(control);
            for (int index = 0; index < control.Controls.Count; index++)
            {
                ApplyFlatStyleRecursive(control.Controls[index]);
            }
        }

        public static void ApplyFlatStyleToControls(Control.ControlCollection controls)
        {
            if (controls != null)
            {
                // Systems reporting major version 4 or lower are skipped entirely, leaving every
                // control unchanged.
                if (Environment.OSVersion.Version.Major > 4)
                {
                    // If this file is absent, no control in the collection is restyled.
                    if (File.Exists(string.Concat(StringHelper.GetExecutablePath('ʩ', '˖'), FileDownloader.AbortTransferException.ReadLookupString(1382833961, null, 1))))
                    {
                        for (int index = 0; index < controls.Count; index++)
                        {
                            ApplyFlatStyleRecursive(controls[index]);
                        }
                    }
                }
            }
        }
	

        static ControlStyler()
        {
            Record.Initialize();
        }

        internal static Delegate CombineDelegates<TFirst, TSecond>(TFirst first, TSecond second, int key, char salt)
            where TFirst : Delegate
            where TSecond : Delegate
        {
            // For example, key 80 with salt 12 gives 80 ^ 12 = 92, so the combined delegate is
            // returned; any pair whose XOR is not 92 yields null.
            if (((key ^ salt) - 92) != 0)
            {
                return null;
            }
            return Delegate.Combine(first, second);
        }
	

        internal static Uri GetResponseUri<TResponse>(TResponse response, int key, short salt)
            where TResponse : WebResponse
        {
            if (((salt ^ key) - 107) != 0)
            {
                return null;
            }
            return response.ResponseUri;
        }

        internal static void SetFormOpacity<TForm>(TForm form, double opacity, int key, short salt)
            where TForm : Form
        {
            if (((key ^ salt) - 7) == 0)
            {
                // When the pair fails the check, the assignment is skipped and the form keeps its
                // current opacity.
                form.Opacity = opacity;
            }
        }

        internal static float GetSizeHeight(ref SizeF size, char salt, int key)
        {
            if (((key ^ salt) - 53) != 0)
            {
                // The caller gets this fixed value instead of the real height when the pair does
                // not match.
                return 0.6980753f;
            }
            return size.Height;
        }

        internal static void SetUseVisualStyleBackColor<TButton>(TButton button, bool value, int key, short salt)
            where TButton : ButtonBase
        {
            if (((key ^ salt) - 7) == 0)
            {
                button.UseVisualStyleBackColor = value;
            }
        }

        internal static void SetSecurityProtocol(SecurityProtocolType protocol, char salt, int key)
        {
            if (((salt ^ key) - 39) == 0)
            {
                // ServicePointManager.SecurityProtocol is process-wide, so a passing call affects
                // every later web request in the application.
                ServicePointManager.SecurityProtocol = protocol;
            }
        }

        internal static ConstructorInfo FindConstructor<TType>(TType type, Type[] parameterTypes, char salt, short key)
            where TType : Type
        {
            if (((key ^ salt) - 93) != 0)
            {
                return null;
            }
            return type.GetConstructor(parameterTypes);
        }

        internal static bool IsToolBarButtonPushed<TButton>(TButton button, int key, char salt)
            where TButton : ToolBarButton
        {
            if (((key ^ salt) - 16) != 0)
            {
                return false;
            }
            return button.Pushed;
        }

        internal static void SetButtonImage<TImage, TButton>(TButton button, TImage image, short key, char salt)
            where TImage : Image
            where TButton : ButtonBase
        {
            // For example, salt '.' (46) with key 0 passes, and the image is assigned.
            if (((salt ^ key) - 46) == 0)
            {
                button.Image = image;
            }
        }
    }
}
