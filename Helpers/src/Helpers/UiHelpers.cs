/*
 * Static helpers that each wrap one framework call on a form, a file dialog or a data table, plus
 * a launcher that discards any exception.
 */
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Helpers
{
public class UiHelpers
{
  /// <summary>
  /// Any exception from starting the given text is caught and dropped, so callers get no failure
  /// signal.
  /// </summary>
  public static void TryRun(string text)
  {
    try
    {
      DownloadsForm2.StartProcess<string>(text, 104, 75);
    }
    catch
    {
    }
  }

  /// <summary>
  /// Record.Initialize runs once, before the first use of any member of this class.
  /// </summary>
  static UiHelpers() => Record.Initialize();

  internal static NumberFormatInfo GetInvariantFormat(short key, char ch)
  {
    return NumberFormatInfo.InvariantInfo;
  }

  internal static void ApplyBorderStyle<T0>(
    T0 form,
    FormBorderStyle borderStyle,
    short key1,
    int key2)
    where T0 : Form
  {
    form.FormBorderStyle = borderStyle;
  }

  /// <summary>
  /// Only the table's XML schema is written, not its rows.
  /// </summary>
  internal static void WriteSchema<T0, T1>(T1 table, T0 writer, int key, char ch)
    where T0 : TextWriter
    where T1 : DataTable
  {
    table.WriteXmlSchema(writer);
  }

  internal static void ApplyPathCheck<T0>(
    T0 dialog,
    bool checkPathExists,
    int key,
    char ch)
    where T0 : FileDialog
  {
    dialog.CheckPathExists = checkPathExists;
  }
}
}
