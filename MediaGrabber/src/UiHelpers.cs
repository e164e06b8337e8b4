/*
 * Wraps Windows Forms, process and text-reader calls, and maps a Severity value to a string
 * produced by other helper classes. Most wrappers ignore their key and salt arguments and forward
 * to one framework member. A few use those arguments to choose a branch. Several also rewrite
 * entries of the shared CharTable.Chars or ByteTable.Bytes arrays, so code reading those tables
 * sees values that depend on which helpers ran before.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Management;
namespace MediaGrabber
{
  public class UiHelpers
  {
    /// <summary>
    /// Runs OptionsPanel.RegisterResourceResolver once, before any member of this class is first
    /// used.
    /// </summary>
    static UiHelpers()
    {
      OptionsPanel.RegisterResourceResolver();
    }
    /// <summary>
    /// Each defined Severity returns the result of one DecodeString call with fixed arguments. The
    /// High case also changes CharTable.Chars[303] after decoding. Any other value throws, with a
    /// message built from the severity itself.
    /// </summary>
    public static string DecodeString(Severity severity)
    {
      switch (severity)
      {
        case Severity.None:
          return OptionsPanel2.DecodeString(2, 4, 129428758, 6L);
        case Severity.Low:
          return RegistrySettings.Entry.DecodeString(1996845969, '*', 5, typeof(IResourceSource));
        case Severity.Medium:
          return OptionsPanel2.DecodeString(20, 3, 129425760, 13L);
        case Severity.High:
          string s = RegistrySettings.Entry.DecodeString(1996845935, '´', 8, typeof(ControlHelpers.LargeLayoutBlock));
          CharTable.Chars[303] = (char)((CharTable.Chars[303] | (uint)CharTable.Chars[72]) & 247u);
          return s;
        case Severity.Critical:
          return OptionsPanel2.DecodeString(24, 3, 129428757, 4L);
        default:
          throw new Exception(LayoutPersistence.ConcatToString<object, object>(OptionsPanel2.DecodeString(18, 8, 129428740, 7L), severity, 504, 505));
      }
    }
    internal static void SetControlName<TName, TControl>(TControl control, TName name, short key, int salt) where TName: class where TControl: Control
    {
      // The name is cast to string, so passing any other reference type throws
      // InvalidCastException.
      control.Name = (string)(object) name;
    }
    internal static int AddListItem<TList, TItem>(TList list, TItem item, short key, int salt) where TList: ArrayList
    {
      return list.Add(item);
    }
    internal static string GetApplicationInfo(int kind, short key)
    {
      IComparable info = null;
      // The branch depends on key XOR kind minus 72. A result of 72 returns the startup path and
      // 73 returns the product name. Anything else leaves info null, so null is returned.
      switch ((key ^ kind) - 72)
      {
        case 0:
          info = Application.StartupPath;
          break;
        case 1:
          info = Application.ProductName;
          break;
      }
      CharTable.Chars[324] = (char)(CharTable.Chars[324] & kind & 138);
      return (string)(object)info;
    }
    internal static object GetListItem<TList>(TList list, int index, char key, int salt) where TList: ArrayList
    {
      CharTable.Chars[129] = (char)(CharTable.Chars[129] * index & 225);
      // The table entry changes before the read, so it is altered even when index is out of range
      // and the indexer throws.
      return ((System.Collections.ArrayList)list)[index];
    }
    internal static int GetSelectedIndex<TList>(TList list, int key, short salt) where TList: ListControl
    {
      return list.SelectedIndex;
    }
    internal static void SetVisibility<TControl>(TControl control, short key, short salt)
      where TControl: Control
    {
      // Salt XOR key of 104 hides the control, and 105 or 106 shows it. Any other value leaves
      // visibility unchanged. The ByteTable update below runs in every case.
      switch ((salt ^ key) - 104)
      {
        case 0:
          control.Hide();
          break;
        case 1:
        case 2:
          control.Show();
          break;
      }
      ByteTable.Bytes[309] = (byte)((ByteTable.Bytes[309] | (uint)ByteTable.Bytes[421]) & 115u);
    }
    internal static System.Drawing.Graphics GetGraphics<TArgs>(TArgs args, short key, short salt) where TArgs: PaintEventArgs
    {
      return args.Graphics;
    }
    internal static void SetTextAlignment<TBox>(TBox textBox, HorizontalAlignment alignment, int key, char salt) where TBox: TextBox
    {
      textBox.TextAlign = alignment;
    }
    internal static void CloseReader<TReader>(TReader reader, short key, int salt) where TReader: TextReader
    {
      reader.Close();
    }
    internal static Process StartProcess<TTarget>(TTarget target, char key, int salt) where TTarget: class
    {
      return Process.Start((string)(object) target);
    }
    internal static void SetAnchor<TControl>(TControl control, AnchorStyles anchor, char key, int salt) where TControl: Control
    {
      control.Anchor = anchor;
    }
    internal static int GetCheckIndex<TArgs>(TArgs args, int key, char salt) where TArgs: ItemCheckEventArgs
    {
      int index = args.Index;
      CharTable.Chars[135] = (char)((CharTable.Chars[135] ^ key) & 83);
      return index;
    }
  }
}
