/*
 * Holds small in-place array and wrapper helpers: one routine swaps characters of a range end to
 * end, and the others pass a string, type or stream straight to a single framework call.
 */
namespace Helpers
{
    using System;
    using System.IO;
    using System.Reflection;

    internal static class CharArraySort
    {
        internal static void QuickSortChars(ref char[] chars, int start, int end, bool skipOdd)
        {
            // Swaps pairs from both ends toward the middle: for start 0 and end 5 the middle is 3,
            // giving 0↔5, 1↔4, 2↔3; with skipOdd, index 1 is passed over and end only moves after
            // a swap, giving 0↔5, 2↔4.
            int middle = start + (end - start + 1) / 2;
            for (int index = start; index < middle; index++)
            {
                if (skipOdd && index % 2 == 1)
                {
                    continue;
                }
                char temp = chars[index];
                chars[index] = chars[end];
                chars[end] = temp;
                end--;
            }
        }

        static CharArraySort()
        {
            Record.Initialize();
        }

        internal static char[] StringToChars<TValue>(TValue value, int check1, int check2) where TValue : class
        {
            // A value that is not a string fails the cast.
            return ((string)(object)value).ToCharArray();
        }

        internal static PropertyInfo[] GetPropertyInfos<TType>(TType type, BindingFlags flags, char check1, short check2) where TType : Type
        {
            return type.GetProperties(flags);
        }

        internal static int EndReadBytes<TStream, TResult>(TStream stream, TResult result, int check1, char check2) where TStream : Stream where TResult : IAsyncResult
        {
            return stream.EndRead(result);
        }
    }
}
