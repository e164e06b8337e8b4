/*
 * Makes text boxes accept only digits, backspace and delete by filtering KeyPress, and passes
 * rejected keys to ShowMessage. Two nested types group dialog and server-setting controls as plain
 * fields. The generic internal methods each forward to one framework member or one static helper
 * and return its result directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Helpers
{
  public class InputHelpers
  {
    #region Constants
    /// <summary>
    /// Public constants are compiled into calling assemblies, so changing these text values needs
    /// those callers rebuilt.
    /// </summary>
    public const String IncorrectCharacterMessage = "Incorrect character";
    public const String NumericOnlyMessage = "A number is the only valid character here.";
    #endregion

    static InputHelpers()
    {
      Record.Initialize();
    }

    /// <summary>
    /// Groups dialog controls as plain fields; the constructor sets none of them, so each stays
    /// null until assigned.
    /// </summary>
    internal sealed class DialogControls
    {
      internal System.Windows.Forms.GroupBox Components2;
      internal System.Windows.Forms.TextBox DescriptionBox;
      internal System.Windows.Forms.Label DescriptionLabel;
      internal System.Windows.Forms.TextBox TitleBox;
      internal System.Windows.Forms.TextBox ValueBox;
      internal System.Windows.Forms.Label ValueLabel;
      internal System.Windows.Forms.TextBox NoteBox;
      internal System.Windows.Forms.Label NoteLabel;
      internal System.Windows.Forms.TextBox UrlBox;
      internal System.Windows.Forms.GroupBox ActionsGroup;
      internal System.Windows.Forms.Label StatusLabel;
      internal System.Windows.Forms.TextBox CommentBox;
      internal System.Windows.Forms.Button CancelButton;
      internal System.Windows.Forms.Button OkButton;
      internal System.Windows.Forms.GroupBox CredentialsGroup;
      internal System.Windows.Forms.TextBox UserBox;
      internal System.Windows.Forms.Button BrowseButton;
      internal System.Windows.Forms.CheckBox RememberCheck;
      internal System.ComponentModel.Container Components;
      internal System.Windows.Forms.TextBox PasswordBox;
      internal System.Windows.Forms.TextBox ServerBox;
      internal System.Windows.Forms.Button TestButton;

      internal DialogControls()
      {
      }
    }

    /// <summary>
    /// LayoutKind.Auto lets the runtime choose the order of these fields in memory.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct ServerControls
    {
      internal System.Windows.Forms.CheckBox EnableCheck;
      internal System.Windows.Forms.Label HostLabel;
      internal System.Windows.Forms.Label PortLabel;
      internal System.Windows.Forms.Label UserLabel;
      internal System.Windows.Forms.Label PasswordLabel;
      internal System.Windows.Forms.ComboBox ModeCombo;
      internal System.Windows.Forms.TextBox HostBox;
      internal System.Windows.Forms.TextBox PortBox;
      internal System.Windows.Forms.TextBox UserNameBox;
      internal System.Windows.Forms.TextBox PasswordValueBox;
    }

    public static void ShowMessage(Control control, String message)
    {
      return;
    }

    private static void OnKeyPress(Object sender, KeyPressEventArgs e)
    {
      // If the sender is not a Control, the handler returns without setting Handled, so the key
      // goes through.
      Control control = (sender as Control);
      if (control == null)
        return;

      // Allows 8 (backspace), 127 (delete) and any character char.IsDigit accepts, which includes
      // Unicode decimal digits beyond 0 to 9; a minus sign or a decimal point is rejected.
      if (e.KeyChar == 8 || e.KeyChar == 127 || char.IsDigit(e.KeyChar))
        return;

      // Setting Handled stops the TextBox from inserting the character, so typing "a" leaves the
      // text unchanged.
      e.Handled = true;
      InputHelpers.ShowMessage(control, SettingsStore.DecodeString(2119983051, null, 10, 0));
    }

    /// <summary>
    /// Set the textbox to allow only numeric entries...
    /// </summary>
    /// <param name="control">Targetted TextBox control</param>
    /// <returns>void</returns>
    public static void AttachKeyPressFilter(Control control)
    {
     // Each call adds another handler, so attaching twice makes a rejected key call ShowMessage
     // twice; pasted text is not filtered, since only KeyPress is handled.
     control.KeyPress += new KeyPressEventHandler(OnKeyPress);
   
    }

    internal static System.Drawing.Graphics GetGraphics<T>(T args, int seed, char check) where T : System.Windows.Forms.PaintEventArgs
    {
      return args.Graphics;
    }

    internal static void RotateImage<T>(T image, System.Drawing.RotateFlipType flipType, char check, short seed) where T : System.Drawing.Image
    {
      // RotateFlip changes the given image in place instead of returning a new one.
      image.RotateFlip(flipType);
    }

    internal static void SetFormLocation<T>(T form, System.Drawing.Point location, char check, short seed) where T : System.Windows.Forms.Form
    {
      form.Location = location;
    }

    internal static System.Net.ICredentials GetCredentials<T>(T request, int seed, char check) where T : System.Net.WebRequest
    {
      return request.Credentials;
    }

    internal static int IsSensitiveUrl<T>(T url, short seed, int check) where T : class
    {
      // The argument is cast to string through object; a non-string T throws InvalidCastException
      // before the helper is called.
      return DamLinkHandler.LinkHandler.isSensitiveUrlBasicStatic((string)(object)url);
    }

    internal static uint ParseUnsigned<T>(T text, char check, int seed) where T : class
    {
      // uint.Parse throws on null, on non-numeric text and on values outside 0 to 4294967295; "42"
      // gives 42, while "-1" throws OverflowException.
      return uint.Parse((string)(object)text);
    }

    internal static object InvokeMemberOn<TTarget, TBinder, TType, TName>(TType type, TName name, System.Reflection.BindingFlags flags, TBinder binder, TTarget target, object[] args, int seed, int check)
      where TBinder : System.Reflection.Binder
      where TType : System.Type
      where TName : class
    {
      // Type.InvokeMember wraps an exception thrown by the invoked member in a
      // TargetInvocationException.
      return type.InvokeMember((string)(object)name, flags, binder, target, args);
    }
  }

}
