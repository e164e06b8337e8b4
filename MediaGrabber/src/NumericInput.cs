/*
 * Restricts keyboard entry on a control to digits and editing keys, and shows a message box when
 * any other character is typed. AttachDigitsOnly hooks OnKeyPress to a control's KeyPress event.
 * The remaining helpers each run their operation only when selector XOR key minus a fixed constant
 * is zero, and otherwise do nothing or return a fixed fallback.
 */
namespace MediaGrabber
{
    using System.Drawing;
    using System.Windows.Forms;

    public partial class NumericInput
    {
        // Tells the user why a key was refused.
        internal static void ShowMessage(Control control, string text)
        {
            // The caption is always IncorrectCharacterMessage, and text becomes the body.
            MessageBox.Show(control, text, IncorrectCharacterMessage);
        }

        public const string IncorrectCharacterMessage = "Incorrect character";
        public const string NotNumberMessage = "A number is the only valid character here.";

        /// <summary>
        /// Runs once, before any member of NumericInput is first used, so the resolver is
        /// registered before any message text is built.
        /// </summary>
        static NumericInput()
        {
            OptionsPanel.RegisterResourceResolver();
        }

        internal static void ConfigureTextBox<T0>(T0 textBox, bool value, int selector, char key) where T0 : TextBoxBase
        {
            // Selector XOR key chooses the property to set: 75 sets ReadOnly and 76 sets
            // Multiline. For example, a selector of 70 with key 'A' (65) gives 70^65=7, then
            // 7-75=-68, which matches no case, so nothing is set.
            switch ((selector ^ key) - 75)
            {
                case 0:
                    textBox.ReadOnly = value;
                    break;
                case 1:
                    textBox.Multiline = value;
                    break;
            }
        }

        private static void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;
            if (control == null)
            {
                return;
            }

            char keyChar = e.KeyChar;
            // Backspace and DEL are let through, so the user can still delete text.
            if (keyChar == '\b' || keyChar == (char)127)
            {
                return;
            }

            // The key is also accepted when ResourceLocator.IsDigitChar accepts it.
            if (ResourceLocator.IsDigitChar(keyChar, 456, 410))
            {
                return;
            }

            // Setting Handled stops the refused character from reaching the control's text.
            e.Handled = true;
            ShowMessage(control, OptionsPanel2.DecodeString(24, 5, 129427225, 12L));
        }

        public static void AttachDigitsOnly(Control control) => control.KeyPress += new KeyPressEventHandler(OnKeyPress);

        internal static string GetLabelText<T0>(T0 e, int selector, int key) where T0 : LabelEditEventArgs
        {
            if ((key ^ selector) - 17 != 0)
            {
                return null;
            }

            return e.Label;
        }

        internal static ContextMenu GetContextMenu<T0>(T0 control, short selector, char key) where T0 : Control
        {
            if ((selector ^ key) - 25 != 0)
            {
                return null;
            }

            return control.ContextMenu;
        }

        internal static Bitmap ToBitmap<T0>(T0 icon, char selector, int key) where T0 : class
        {
            if ((selector ^ key) - 110 != 0)
            {
                return null;
            }

            return ((Icon)(object)icon).ToBitmap();
        }

        internal static Point GetMousePosition(char selector, char key)
        {
            if ((key ^ selector) - 90 != 0)
            {
                return default(Point);
            }

            return Control.MousePosition;
        }

        internal static bool HandleDroppedLinks(string[] links, int selector, short key)
        {
            if ((key ^ selector) - 91 != 0)
            {
                return true;
            }

            // Links are forwarded only when key XOR selector is 91.
            return DamLinkHandler.LinkHandler.handleLinksStringArrayForMediaGrabber(links);
        }
    }
}
