/*
 * Maps each 5-bit group of a byte array, taking the low bits of each byte first, to a character
 * from a table loaded once in the static constructor, with no padding.
 */
using System.Text;

namespace Helpers
{
	public sealed class Base32Encoder
	{
		private static string alphabet;

		static Base32Encoder()
		{
			Record.Initialize();
			alphabet = SettingsStore.DecodeString(2119982706, null, 12, 2);
		}

		public Base32Encoder()
		{
		}

		public static string EncodeBase32(byte[] data)
		{
			StringBuilder builder = new StringBuilder();
			int position = 5;
			int offset = 0;
			byte index;
			while (offset < data.Length)
			{
				// Above 8 the group spans two bytes: top bits of this one plus low bits of the
				// next, or only the top bits on the last byte.
				if (position > 8)
				{
					index = (byte)(data[offset++] >> (position - 5));
					if (offset != data.Length)
					{
						index = (byte)((byte)(data[offset] << (16 - position)) >> 3 | index);
					}
					position -= 3;
				}
				else if (position == 8)
				{
					index = (byte)(data[offset++] >> 3);
					position -= 3;
				}
				else
				{
					index = (byte)((byte)(data[offset] << (8 - position)) >> 3);
					position += 5;
				}
				builder.Append(alphabet[index]);
			}
			return builder.ToString();
		}
	}
}
