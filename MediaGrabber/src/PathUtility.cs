/*
 * Splits URL or path strings into host and path parts, file names and extensions, and checks
 * extensions against two shared Hashtables. The static constructor fills both tables once, through
 * ToHashtable. IsKnownEntry and IsKnownKey read those tables, and both depend on GetFileExtension.
 * DecodeFileName strips the scheme and query, URL-decodes the last segment and passes it through
 * ReplaceInvalidFileChars.
 */
using System;
using System.Collections;
using System.Web;

namespace MediaGrabber {

    public partial class PathUtility {

        // The second list's entries are hidden strings the files do not hold, so it starts empty.
        internal static Hashtable BuildAliasList() {
            return ToHashtable(new string[0]);
        }

        /// <summary>
        /// Used as a set: keys are the strings from BuildKnownList and every value is null.
        /// IsKnownEntry looks extensions up here.
        /// </summary>
        internal static Hashtable KnownEntries;

        internal static Hashtable KnownAliases;

        /// <summary>
        /// Both tables are built once, on first use of the class, and every caller then shares the
        /// same instances.
        /// </summary>
        static PathUtility() {
            OptionsPanel.RegisterResourceResolver();
            KnownEntries = BuildKnownList();
            KnownAliases = BuildAliasList();
        }

        internal static Hashtable BuildKnownList() {
            string[] array = new string[] {
                OptionsPanel2.DecodeString(17, 1, 129425970, 9L),
                OptionsPanel2.DecodeString(14, 7, 129425970, 3L),
                OptionsPanel2.DecodeString(3, 8, 129425956, 13L),
                OptionsPanel2.DecodeString(13, 1, 129425957, 14L),
                OptionsPanel2.DecodeString(28, 8, 129426004, 10L),
                OptionsPanel2.DecodeString(15, 8, 129426014, 12L),
                OptionsPanel2.DecodeString(2, 7, 129425998, 2L),
                OptionsPanel2.DecodeString(11, 6, 129425989, 8L),
                OptionsPanel2.DecodeString(5, 1, 129425988, 13L),
                RegistrySettings.Entry.DecodeString(1996846954, 'c', 0, typeof(ControlHelpers.MediumLayoutBlock)),
                OptionsPanel2.DecodeString(24, 7, 129426043, 7L),
                RegistrySettings.Entry.DecodeString(1996846953, '\u000b', 6, typeof(Monitor2)),
                OptionsPanel2.DecodeString(8, 2, 129426036, 12L),
                RegistrySettings.Entry.DecodeString(1996846999, '\u0016', 2, typeof(AppLauncher.LimitBoxKey))
            };
            return ToHashtable(array);
        }

        /// <summary>
        /// Adds each string as a key with a null value, skipping any already present. A repeated
        /// entry is kept once rather than making the Hashtable throw on a duplicate key.
        /// </summary>
        internal static Hashtable ToHashtable(string[] A_0) {
            Hashtable hashtable = new Hashtable();
            foreach (string text in A_0) {
                if (!PageCache.HasKey<Hashtable, object>(hashtable, text, 'E', 't')) {
                    RegistrySettings.AddToTable<object, object, Hashtable>(hashtable, text, null, 302, 332);
                }
            }

            return hashtable;
        }

        public static bool IsKnownEntry(string A_0) {
            if (A_0 != null) {
                object obj = GetFileExtension(A_0);
                // Returns true when there is no extension or it matches the decoded value. Only
                // otherwise is the extension looked up in KnownEntries.
                return obj is string && !DialButton.TextMatches<string, string>((string)obj, OptionsPanel2.DecodeString(30, 5, 129427116, 9L), 752, 'ˊ')
                    ? PageCache.HasKey<Hashtable, object>(KnownEntries, obj as string, 'Ǜ', 'Ǫ') : true;
            } else {
                return false;
            }
        }

        public static bool IsKnownKey(string A_0) {
            if (A_0 != null) {
                IComparable comparable = GetFileExtension(A_0);
                // Unlike IsKnownEntry, a missing or matching extension gives false here, and the
                // lookup goes to KnownAliases instead.
                return !(comparable == null)
                    && !DialButton.TextMatches<string, string>((string)comparable, OptionsPanel2.DecodeString(21, 2, 129427115, 6L), 507, 'ǁ')
                    && KnownAliases.ContainsKey(comparable as string);
            } else {
                return false;
            }
        }

        public static string GetFirstSegment(string A_0) {
            A_0 = UrlCodec.TrimText<string>(A_0, new char[] { '/' }, 858, 821);
            int num = MediaToolbar.FindCharIndex<string>(A_0, ':', 'Ͼ', 'θ');
            num = (num == -1) ? 0 : num + 3;
            // If the start would fall at or past the end of the string, the search begins at 0
            // instead.
            int num2 = RegistryHelpers.IndexOfCharFrom<string>(A_0, '/', num < AppLauncher.GetLength<string>(A_0, 555, 563) ? num : 0, 184, 207);
            return ((num2 == -1) ? A_0 : A_0.Substring(0, num2));
        }

        public static bool HasSchemeBeforeQuery(string A_0) {
            int num = MediaToolbar.FindCharIndex<string>(A_0, ':', 'ϓ', 'Ε');
            int num2 = MediaToolbar.FindCharIndex<string>(A_0, '?', '`', '&');
            // True only when both characters exist and the colon comes first. For "a?b:c" the
            // result is false.
            return num != -1 && (num2 != -1 && num < num2);
        }

        public static string GetPathPart(string A_0) {
            int num = 0;
            if (A_0 != null) {
                A_0 = UrlCodec.TrimText<string>(A_0, new char[] { '/' }, 548, 587);
                num = MediaToolbar.FindCharIndex<string>(A_0, ':', 'Ā', 'ņ');
                num = (num == -1) ? 0 : num + 3;
                int num2 = RegistryHelpers.IndexOfCharFrom<string>(A_0, '/', num < AppLauncher.GetLength<string>(A_0, 574, 550) ? num : 0, 879, 792);
                return ((num2 == -1) ? A_0.Substring(num) : A_0.Substring(num, num2 - num));
            }

            return OptionsPanel2.DecodeString(17, 5, 129427116, 11L);
        }

        public static string ReplaceInvalidFileChars(string A_0, char A_1) {
            if (A_0 == null) {
                return null;
            }

            Array array = ConfirmDialog.ConvertToCharArray<string>(A_0, 216, 'ê');
            for (int i = 0; i < array.Length; i++) {
                char c = (char)array.GetValue(i);
                // These nine characters are replaced one for one, so the length never changes.
                if (c == '\\' || c == '/' || c == ':' || c == '*' || c == '?' || c == '"'
                    || c == '<' || c == '>' || c == '|') {
                    array.SetValue(A_1, i);
                }
            }

            return new string((char[])array);
        }

        public static string DecodeFileName(string A_0, char A_1) {
            if (A_0 == null) {
                return OptionsPanel2.DecodeString(9, 7, 129427118, 3L);
            }

            int num = MediaToolbar.FindCharIndex<string>(A_0, ':', 'Ƌ', 'Ǎ');
            if (num != -1) {
                // Drops the scheme and the "//" after it, so the host becomes part of the
                // remaining text.
                A_0 = ResourceLocator.SubstringFrom<string>(A_0, num + 3, 904, 961);
            }

            int num2 = ThreadSafeList.LastIndexOfChar<string>(A_0, '?', 230, 238);
            if (num2 != -1) {
                A_0 = DownloadQueue.Substring2<string>(A_0, 0, num2, 890, 'ͱ');
            }

            string text = DialButton.TrimText<string>(ResourceLocator.SubstringFrom<string>(A_0, ThreadSafeList.LastIndexOfChar<string>(A_0, A_1, 447, 439) + 1, 979, 922), 952, 961);
            if (text.Equals(OptionsPanel2.DecodeString(17, 1, 129427112, 12L))) {
                A_0 += OptionsPanel2.DecodeString(30, 8, 129426107, 3L);
                // When the segment matches the decoded value, the whole remaining path is used
                // instead, with '/' turned into '_'.
                text = A_0.Replace('/', '_');
            }

            // Decoding comes before the replacement, so an encoded slash or colon is still
            // replaced with '-'.
            return ReplaceInvalidFileChars(HttpUtility.UrlDecode(text), '-');
        }

        /// <summary>
        /// A_0 is returned unchanged if it contains '.', if A_1 is null, or if A_1 has no '/'. In
        /// all of those cases A_2 is left as the caller passed it.
        /// </summary>
        public static string CombineWithBase(string A_0, string A_1, ref string A_2) {
            if (A_0 == null) {
                return OptionsPanel2.DecodeString(4, 1, 129427112, 10L);
            }

            if (MediaToolbar.FindCharIndex<string>(A_0, '.', '\u009A', 'Ü') != -1) {
                return A_0;
            }

            if (A_1 == null) {
                return A_0;
            }

            int num = ThreadSafeList.LastIndexOfChar<string>(A_1, '/', 797, 789);
            if (num == -1) {
                return A_0;
            }

            // A_2 receives the last segment of A_1, which is also appended to the result.
            A_2 = ResourceLocator.SubstringFrom<string>(A_1, num + 1, 183, 254);
            return A_0 + OptionsPanel2.DecodeString(14, 8, 129425971, 15L) + A_2;
        }

        public static string GetRelativeSuffix(string A_0, string A_1) {
            if (A_0 == null) {
                return null;
            }

            if (MediaToolbar.FindCharIndex<string>(A_0, '.', '´', 'ò') != -1) {
                return null;
            }

            if (A_1 == null) {
                return null;
            }

            int num = ThreadSafeList.LastIndexOfChar<string>(A_1, '/', 911, 903);
            if (num == -1) {
                return null;
            }

            int num2 = ThreadSafeList.LastIndexOfChar<string>(A_1, '-', 538, 530);
            // Cuts after whichever of the last '/' or last '-' comes later. Both "a/b-c" and
            // "a-b/c" give "c".
            return A_1.Substring(((num < num2) ? num2 : num) + 1);
        }

        public static bool HasFileExtension(string A_0) {
            // The query is removed first, so a '.' inside it does not count. "a/b?x=1.2" gives
            // false.
            int num = ThreadSafeList.LastIndexOfChar<string>(A_0, '?', 948, 956);
            if (num != -1) {
                A_0 = DownloadQueue.Substring2<string>(A_0, 0, num, 68, 'O');
            }

            int num2 = ThreadSafeList.LastIndexOfChar<string>(A_0, '/', 249, 241);
            int num3 = A_0.LastIndexOf('.');
            return num2 < num3;
        }

        public static string GetFileExtension(string A_0) {
            int num = ThreadSafeList.LastIndexOfChar<string>(A_0, '?', 805, 813);
            if (num != -1) {
                A_0 = DownloadQueue.Substring2<string>(A_0, 0, num, 617, 'ɢ');
            }

            int num2 = ThreadSafeList.LastIndexOfChar<string>(A_0, '/', 606, 598);
            int num3 = ThreadSafeList.LastIndexOfChar<string>(A_0, '.', 282, 274);
            // Null when the last '/' follows the last '.'. "a/b.mp4?x" gives "mp4".
            return (num2 > num3) ? null : A_0.Substring(num3 + 1);
        }
    } // class
} // namespace
