/*
 * Reformats JSON text into indented lines, one character at a time. FormatJson tracks the open
 * quote, so characters inside strings are copied unchanged. Outside strings, whitespace is
 * dropped, and commas and brackets start new lines indented by nesting depth through AppendIndent.
 */
using System.Text;

namespace Helpers
{
	internal static class JsonWriter
	{
		public static void AppendIndent(StringBuilder builder, int count)
		{
			while (count > 0)
			{
				builder.Append(Indent);
				count--;
			}
		}

		/// <summary>
		/// Counts the backslashes directly before index, and an odd run means the character there
		/// is escaped. For example, two backslashes before a quote give false, so that quote closes
		/// the string.
		/// </summary>
		public static bool IsEscaped(StringBuilder builder, int index)
		{
			bool result = false;
			while (index > 0)
			{
				if (builder[--index] == '\\')
				{
					result = !result;
				}
				else
				{
					break;
				}
			}
			return result;
		}

		public static string FormatJson(string json)
		{
			StringBuilder stringBuilder = new StringBuilder(json.Length * 2);
			// Holds the quote character that opened the current string, or null outside strings.
			char? c = null;
			int num = 0;
			for (int i = 0; i < json.Length; i++)
			{
				char c2 = json[i];
				switch (c2)
				{
				case '"':
				case '\'':
					stringBuilder.Append(c2);
					if (c != null)
					{
						if (c2 == c && !IsEscaped(stringBuilder, stringBuilder.Length - 1))
						{
							c = null;
						}
					}
					else
					{
						c = c2;
					}
					break;
				case ',':
					stringBuilder.Append(c2);
					if (c == null)
					{
						stringBuilder.AppendLine();
						AppendIndent(stringBuilder, num);
					}
					break;
				case ':':
					if (c == null)
					{
						stringBuilder.Append(MenuPresenter.ResolveString(8, typeof(SettingsStore), 571028326, json));
					}
					else
					{
						stringBuilder.Append(c2);
					}
					break;
				case '{':
				case '[':
					stringBuilder.Append(c2);
					if (c == null)
					{
						stringBuilder.AppendLine();
						AppendIndent(stringBuilder, ++num);
					}
					break;
				case '}':
				case ']':
					if (c == null)
					{
						stringBuilder.AppendLine();
						AppendIndent(stringBuilder, --num);
						stringBuilder.Append(c2);
					}
					else
					{
						stringBuilder.Append(c2);
					}
					break;
				default:
					// Outside strings, whitespace is dropped so that the inserted line breaks and
					// indents replace it.
					if (c != null || !char.IsWhiteSpace(c2))
					{
						stringBuilder.Append(c2);
					}
					break;
				}
			}
			return stringBuilder.ToString();
		}

		public static string Indent = "    ";
	}
}
