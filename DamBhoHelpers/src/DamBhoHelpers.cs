/*
 * Wraps conversion, marshalling, COM and encoding calls so that each one runs only when its two
 * key arguments XOR to a fixed constant. On a mismatch it returns a fallback such as null, a
 * default value, true or a number. StringDecoder rebuilds strings from a packed char table, using
 * a key that its static constructor derives from the executing assembly's public key token. It
 * stores each rebuilt string in an eight-slot cache. Callers must pass matching key pairs, and the
 * only shared state is StringDecoder's static fields.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

internal sealed class ValueConverters
{
    internal static string ToStringOrNull<T>(T value, char key1, char key2)
    {
        // Example: key1 'A' (65) with key2 21 gives 65 ^ 21 = 84, so the value's ToString runs.
        // Any other pair yields null.
        if ((key1 ^ key2) != 84)
        {
            return null;
        }
        return value.ToString();
    }

    internal static string ToUpperOrNull<T>(T value, short key1, int key2) where T : class
    {
        if ((key2 ^ key1) != 100)
        {
            return null;
        }
        // The double cast throws InvalidCastException at run time unless the value is actually a
        // string.
        return ((string)(object)value).ToUpper();
    }

    internal static Guid GetTypeGuid<T>(T type, char key1, short key2) where T : Type
    {
        if ((key2 ^ key1) != 81)
        {
            return default(Guid);
        }
        return type.GUID;
    }

    internal sealed class MarshalHelpers
    {
        internal static object PtrToStructure<T>(IntPtr pointer, T structureType, short key1, int key2) where T : Type
        {
            if ((key2 ^ key1) != 50)
            {
                return null;
            }
            return Marshal.PtrToStructure(pointer, (Type)structureType);
        }

        internal static string PtrToAnsiString(IntPtr pointer, short key1, char key2)
        {
            if ((key2 ^ key1) != 36)
            {
                return null;
            }
            return Marshal.PtrToStringAnsi(pointer);
        }

        internal static int ReleaseRef(IntPtr pointer, int key1, int key2)
        {
            if ((key1 ^ key2) != 15)
            {
                // On a mismatched pair the first key itself is returned instead of a reference
                // count.
                return key1;
            }
            return Marshal.Release(pointer);
        }

        internal static int ReleaseComObjectRef<T>(T comObject, char key1, int key2)
        {
            if ((key2 ^ key1) != 66)
            {
                // A mismatch returns 7 instead of the count reported by ReleaseComObject.
                return 7;
            }
            return Marshal.ReleaseComObject(comObject);
        }

        internal static string FormatGuid<T>(ref Guid guid, T format, short key1, char key2) where T : class
        {
            if ((key2 ^ key1) != 61)
            {
                return null;
            }
            return guid.ToString((string)(object)format);
        }

        internal sealed class StringHolder
        {
            internal string Text;

            internal StringHolder()
            {
            }
        }
    }
}

internal sealed class ComInteropHelpers
{
    internal static bool AreDifferent(IntPtr first, IntPtr second, char key1, short key2)
    {
        // A mismatch reports the pointers as different whatever their values.
        if ((key2 ^ key1) != 90)
        {
            return true;
        }
        return first != second;
    }

    internal static int TryQueryInterface(IntPtr unknown, ref Guid interfaceId, ref IntPtr result, int key1, char key2)
    {
        if ((key1 ^ key2) != 10)
        {
            // The mismatch result is key1, so callers cannot tell it apart from a returned HRESULT
            // by value alone.
            return key1;
        }
        return Marshal.QueryInterface(unknown, ref interfaceId, out result);
    }

    internal sealed class StringDecoder
    {
        /// <summary>
        /// One char per public key token byte, filled in by the static constructor and cycled
        /// through while decoding.
        /// </summary>
        private static readonly char[] Key;
        private static readonly char[] EncodedData;
        private static readonly string[] Cache;

        /// <summary>
        /// The two keys and 1173823785 XOR to the record's start offset in EncodedData. The
        /// record's first char is a mask for the header and every payload char. The reserved and
        /// instance arguments are never read. The cache index taken from the record must be below
        /// 8, or Cache indexing throws IndexOutOfRangeException.
        /// </summary>
        internal static string DecodeString(long reserved, int key1, int key2, StringDecoder instance)
        {
            int offset = key1 ^ 1173823785 ^ key2;
            char[] data = EncodedData;
            int cacheIndex = data[offset + 2] ^ data[offset];

            string cached = Cache[cacheIndex];
            if (cached != null)
            {
                return cached;
            }

            int position = offset;
            StringBuilder builder = new StringBuilder();
            char mask = data[position];
            int header = data[position + 1] ^ mask;
            position += 3;
            // The length packs the low five header bits with bits six and up shifted right by one.
            // Example: header 69 gives 69 & 31 = 5 and (69 & 65472) >> 1 = 32, so length 37. Bit
            // 32 is clear, so no extension char is read.
            int length = header & 31 | (header & 65472) >> 1;
            if ((header & 32) != 0)
            {
                // When bit 5 is set, the next char (unmasked) supplies 15 more low bits of the
                // length.
                length = length << 15 | data[position++] ^ mask;
            }

            int keyLength = Key.Length;
            for (int index = 1; index <= length; index++)
            {
                // Index 1 reads the last payload char, so text is stored reversed. The key char
                // depends on the absolute position plus 17, modulo the key length, so an empty
                // token would make the modulo throw DivideByZeroException.
                builder.Append((char)(mask ^ data[position + length - index] ^ Key[(index + position + 17) % keyLength]));
            }

            string result = builder.ToString();
            // Later calls that resolve to the same cache index return this stored string without
            // decoding again.
            Cache[cacheIndex] = result;
            return result;
        }

        internal static int IsSensitiveUrl<T>(T url, char key1, char key2) where T : class
        {
            if ((key2 ^ key1) != 50)
            {
                return 8;
            }
            // A mismatch returns 8 instead of the handler's result.
            return DamLinkHandler.LinkHandler.isSensitiveUrlBasicStatic((string)(object)url);
        }

        internal static bool EqualsOrEndsWith<T0, T1>(T1 text, T0 other, char key1, char key2) where T0 : class where T1 : class
        {
            // A selector of 0 compares with Equals, 1 tests EndsWith, and any other value returns
            // true. Example: 'a' (97) ^ 28 = 125 gives selector 0.
            int selector = (key1 ^ key2) - 125;
            if (selector == 0)
            {
                return ((string)(object)text).Equals((string)(object)other);
            }
            if (selector == 1)
            {
                return ((string)(object)text).EndsWith((string)(object)other);
            }
            return true;
        }

        internal static Encoding GetAsciiEncoding(int key1, char key2)
        {
            if ((key2 ^ key1) != 125)
            {
                return null;
            }
            return Encoding.ASCII;
        }

        internal static string GetEncodedString<T>(T encoding, byte[] bytes, int key1, short key2) where T : Encoding
        {
            if ((key2 ^ key1) != 35)
            {
                return null;
            }
            return encoding.GetString(bytes);
        }

        internal static IntPtr GetIUnknownPointer<T>(T value, char key1, short key2)
        {
            if ((key1 ^ key2) != 111)
            {
                return default(IntPtr);
            }
            // GetIUnknownForObject adds a COM reference that the caller must release, for example
            // through ReleaseRef.
            return Marshal.GetIUnknownForObject(value);
        }

        static StringDecoder()
        {
            EncodedData = new char[] { '垠', '垠', '垠', 'ᔼ', 'ᔽ', 'ᔽ', 'ᨂ', '鱄', '鰉', '鱆', '錨', '霻', '黭', '険', '霒', '鄹', '郺', '鈝', '錨', '霱', '黾', '険', '霎', '鄽', '郛', '鉘', '錹', '霽', '黋', '阻', '霘', '鄹', '郘', '鉑', '錴', '霩', '黥', '陟', '霠', '鄫', '郙', '鉒', '錩', '霰', '黯', '陏', '霠', '鄽', '郅', '鉜', '錭', '霪', '黬', '陴', '霯', '뒌', '듑', '뒏', '믷', '뿮', '똧', '뻽', '뿑', '맢', '렐', '몙', '믢', '뿮', '똧', '뺺', '뿨', '맹', '렽', '목', '믠', '뿳', '똥', '뺲', '뿚', '맱', '렲', '뫕', '믠', '뿹', '똶', '뺲', '뿆', '맵', '렓', '몐', '믱', '뿵', '똃', '뻳', '뿐', '맱', '렐', '몙', '민', '뿡', '똭', '뺗', '뿨', '맣', '렑', '몚', '믡', '뿸', '똧', '뺇', '뿨', '맵', '렍', '몔', '믥', '뿢', '똤', '뺼', '뿧', '並', '严', '丢', '䲜', '䐗', '䕷', '⠩', '⠥', '⠬', '∳', '⍉', '╰', '⓴', '☕', '❥', '⍼', '⪫', '∦', '⍉', '╰', '⒓', '之', '乊', '乍', '䁰', 'ⴗ', '\u2D9E', 'ⴐ', '✻', '♛', '\u2068', 'ↁ', '⌄', '≫', '♂', '⿹', '✺', '♊', '⁻', 'ↈ', '⌋', '≁', '☭', '⾫', '✭', '♜', '⁼', '↋', '⌜', '≋', '♑', '⾫', '✭', '♝', '\u2064', 'ↈ', '⌞', '≱', '♈', '⾅', '✦', '♀', '\u2062', '↗', '⌜', '≬', '♛', '⾭', '✦', '♊', '⁹', '↖', '⌛', '≊', '♑', '⾪', '✿', '♀', '\u206F', '↊', '⌇', '≞', '♑', '⾭', '✮', '♀', '⁸', '↋', '⌜', '≪', '♤', '⾔', '✔', '♪', '⁙', '↥', '⌹', '≝', '♋', '⾖', '✛' };

            byte[] token = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
            char[] key = new char[token.Length];
            for (int index = 0; index < token.Length; index++)
            {
                int value = token[index] & 255;
                // Each token byte b becomes b ^ (b << 4). Example: 18 ^ 288 = 306.
                key[index] = (char)(value ^ value << 4);
            }

            Key = key;
            // Eight slots match the upper bound on the cache index read from each record.
            Cache = new string[8];
        }
    }
}
