/*
 * Decodes percent-encoded URL text into a string, and also holds small guarded accessors for
 * forms, images, icons, reflection, encodings and web requests. Decode walks the text once: %XX
 * escapes are collected as raw bytes in a MemoryStream, and those bytes are turned into characters
 * through the chosen encoding whenever a literal character or a %uXXXX escape comes next, or when
 * the text ends. Each accessor XORs its two trailing arguments, subtracts a constant and acts only
 * on the matching result, otherwise returning a fallback. The static constructor runs a resolver
 * registration before any member is first used.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace MediaGrabber
{
  public sealed class UrlCodec
  {
    public static string Decode(string text)
    {
      return Decode(text, null);
    }

    /// <summary>
    /// Turns the pending escape bytes into characters with the given encoding, using the stream's
    /// length as the count.
    /// </summary>
    private static char[] GetChars(MemoryStream stream, Encoding encoding)
    {
      return encoding.GetChars(Monitor2.ToBytes<MemoryStream>(stream, 816, 895), 0, (int)RegistrySettings.GetStreamLength<Stream>(stream, 171, 221));
    }

    public static string Decode(string text, Encoding encoding)
    {
      if (text == null)
        return null;
      // Text with neither '%' nor '+' is returned unchanged, so no builder or stream is allocated.
      if (MediaToolbar.FindCharIndex<string>(text, '%', 'ǵ', 'Ƴ') == -1
          && MediaToolbar.FindCharIndex<string>(text, '+', 'ʬ', '˪') == -1)
        return text;
      // A null encoding is replaced by a fixed code page, so every caller gets a working decoder.
      if (encoding == null)
        encoding = OptionsForm.GetEncoding(28591, 'ž', 345);

      StringBuilder builder = new StringBuilder();
      long length = AppLauncher.GetLength<string>(text, 910, 918);
      NumberStyles styles = NumberStyles.HexNumber;
      // Collects consecutive %XX bytes so a multi-byte sequence such as %C3%A9 is decoded as one
      // unit rather than byte by byte.
      MemoryStream bytes = new MemoryStream();

      for (int i = 0; i < length; i++)
      {
        // A '%' without at least two following characters is not an escape and is copied as-is,
        // e.g. a trailing "%4".
        if (OptionsPanel.GetCharAt<string>(text, i, 335, 263) == '%' && i + 2 < length)
        {
          // %uXXXX needs five more characters and yields one UTF-16 char directly, bypassing the
          // byte buffer.
          if (OptionsPanel.GetCharAt<string>(text, i + 1, 972, 900) == 'u' && i + 5 < length)
          {
            // Pending bytes are flushed first so output order matches input order.
            if (RegistrySettings.GetStreamLength<Stream>(bytes, 472, 430) > 0L)
            {
              builder.Append(GetChars(bytes, encoding));
              AppLauncher.SetStreamLength<Stream>(bytes, 0L, 637, 'Ƞ');
            }
            builder.Append((char)DialButton.ParseInt<string>(DownloadQueue.Substring2<string>(text, i + 2, 4, 199, 'Ì'), styles, 461, 432));
            i += 5;
          }
          else
          {
            // For "a%41+b", at i=1 the text "41" is read with HexNumber styles as byte 0x41 and
            // buffered, and i moves to 3 so the loop continues at the '+'.
            DialButton.WriteByteToStream<Stream>(bytes, (byte)DialButton.ParseInt<string>(DownloadQueue.Substring2<string>(text, i + 1, 2, 795, '\u0310'), styles, 39, 90), 798, '\u0357');
            i += 2;
          }
        }
        else
        {
          // A literal character ends any run of escaped bytes, so the run is decoded before the
          // character is appended.
          if (RegistrySettings.GetStreamLength<Stream>(bytes, 495, 409) > 0L)
          {
            builder.Append(GetChars(bytes, encoding));
            bytes.SetLength(0L);
          }
          // '+' stands for a space, as in form-encoded query strings.
          if (text[i] == '+')
            builder.Append(' ');
          else
            builder.Append(text[i]);
        }
      }

      // Escapes at the very end of the text are decoded here, since no later character triggers
      // the flush.
      if (bytes.Length > 0L)
        builder.Append(GetChars(bytes, encoding));
      return builder.ToString();
    }

    public UrlCodec()
    {
    }

    static UrlCodec()
    {
      OptionsPanel.RegisterResourceResolver();
    }

    /// <summary>
    /// With key 40 and salt 3, 40^3 is 43, giving case 0 and the height, 44 gives the width, and
    /// any other result echoes key back.
    /// </summary>
    internal static int SelectDimension(ref Size size, int key, int salt)
    {
      switch ((key ^ salt) - 43)
      {
        case 0:
          return size.Height;
        case 1:
          return size.Width;
        default:
          return key;
      }
    }

    internal static Icon GetErrorIcon(char key, int salt)
    {
      if ((salt ^ key) - 124 == 0)
        return SystemIcons.Error;
      return null;
    }

    internal static FieldInfo FindField<T0, T1>(T0 type, T1 name, BindingFlags flags, int key, int salt)
      where T0 : Type
      where T1 : class
    {
      if ((salt ^ key) - 100 != 0)
        return null;
      return type.GetField((string)(object)name, flags);
    }

    /// <summary>
    /// A result of 111 trims the end only, 112 trims both ends, and any other result yields null.
    /// </summary>
    internal static string TrimText<T0>(T0 text, char[] chars, short key, short salt) where T0 : class
    {
      switch ((key ^ salt) - 111)
      {
        case 0:
          return ((string)(object)text).TrimEnd(chars);
        case 1:
          return ((string)(object)text).Trim(chars);
        default:
          return null;
      }
    }

    /// <summary>
    /// Unlike most of these helpers, a mismatch returns true rather than a neutral value.
    /// </summary>
    internal static bool IsTopMost<T0>(T0 form, int key, char salt) where T0 : Form
    {
      if ((key ^ salt) - 1 == 0)
        return form.TopMost;
      return true;
    }

    internal static bool ObjectsEqual<T0, T1>(T1 first, T0 second, char key, char salt)
    {
      if ((key ^ salt) - 72 == 0)
        return first.Equals(second);
      return false;
    }

    /// <summary>
    /// A result of 100 reads TopMost, 101 reads ShowInTaskbar, and anything else gives false.
    /// </summary>
    internal static bool GetFormFlag<T0>(T0 form, short key, short salt) where T0 : Form
    {
      switch ((salt ^ key) - 100)
      {
        case 0:
          return form.TopMost;
        case 1:
          return form.ShowInTaskbar;
        default:
          return false;
      }
    }

    internal static Encoding GetEncodingByName<T0>(T0 name, char key, short salt) where T0 : class
    {
      if ((key ^ salt) - 89 == 0)
        return Encoding.GetEncoding((string)(object)name);
      return null;
    }

    internal static PixelFormat GetPixelFormat<T0>(T0 image, short key, char salt) where T0 : Image
    {
      if ((key ^ salt) - 57 == 0)
        return image.PixelFormat;
      return PixelFormat.Undefined;
    }

    internal static WebResponse FetchResponse<T0>(T0 request, char key, char salt) where T0 : WebRequest
    {
      if ((salt ^ key) - 101 == 0)
        return request.GetResponse();
      return null;
    }

    internal static void SetColumnWidth<T0>(T0 column, int width, char key, short salt) where T0 : ColumnHeader
    {
      if ((salt ^ key) - 96 == 0)
        column.Width = width;
    }

    /// <summary>
    /// The handler is attached only on a match, so a mismatch silently skips the subscription.
    /// </summary>
    internal static void RegisterExitHandler(EventHandler handler, int key, int salt)
    {
      if ((key ^ salt) - 70 == 0)
        Application.ApplicationExit += handler;
    }
  }
}
