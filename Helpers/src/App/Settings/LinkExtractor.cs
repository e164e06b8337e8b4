/*
 * Downloads a page for a given address, pulls one embedded data block out of it with a regex, and
 * turns two comma-separated lists inside that block into Link objects. ExtractLinks fixes the
 * order: TryResolve rewrites the address, ParseSource fetches and parses it, and GetContext
 * supplies the title shared by every link. GetItems yields one LinkItem per usable entry,
 * CreateLinks wraps them, and GetMatchedValue stamps each link with a value taken from the same
 * Source. The XOR-guarded helpers near the end run one framework call only when two key arguments
 * XOR to a fixed constant, and otherwise return a default.
 */
namespace App.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Reflection.Emit;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public static partial class LinkExtractor
    {
        /// <summary>
        /// One Link per entry, each carrying the page title (context).
        /// </summary>
        private static List<Link> CreateLinks(IEnumerable<LinkItem> items, string context)
        {
            // The list is built eagerly, and the later loop in ExtractLinks mutates these same
            // Link objects. Because GetItems is an iterator, its parsing runs during this foreach,
            // so its exceptions surface inside ExtractLinks's try block.
            List<Link> links = new List<Link>();
            foreach (LinkItem item in items)
            {
                // Url is the Uri's string form, and NeedsSignature copies the deferred flag set in
                // GetItems.
                links.Add(new Link { Url = item.GetTarget().ToString(), Title = context, NeedsSignature = item.GetPending() });
            }
            return links;
        }

        /// <summary>
        /// Deciphering a signed address needs the page's player script, whose address and patterns
        /// are not in these files, so the link keeps the address it was given.
        /// </summary>
        private static void DecipherSignature(Link link)
        {
        }

        /// <summary>
        /// A null address throws ArgumentNullException, and an address that TryResolve rejects
        /// throws ArgumentException; both happen before any download and outside the try block.
        /// </summary>
        public static IEnumerable<Link> ExtractLinks(string address, bool process)
        {
            if (address == null)
            {
                throw new ArgumentNullException(ResourceOwner.GetExceptionMessage(ToolBarController.DecodeString(6, 1264503676, typeof(ႼႳ))));
            }
            // The address is overwritten with the resolved form, so the download and any later
            // error use the rewritten address.
            if (!TryResolve(address, out address))
            {
                throw new ArgumentException(ResourceOwner.GetExceptionMessage(TimedWebClient.DecodeString(6, 183006764, 5)));
            }
            try
            {
                // ParseSource must run first, because the three getters that follow all read
                // members of the same Source.
                Source source = ParseSource(address);
                string context = GetContext(source);
                IEnumerable<LinkItem> items = GetItems(source);
                IEnumerable<Link> links = CreateLinks(items, context);
                // Computed once and shared by all links.
                string matchedValue = GetMatchedValue(source);
                // Every link receives the matched value, even when process is false. Only the DecipherSignature
                // step depends on process and on Ⴄ.
                foreach (Link link in links)
                {
                    link.SetPlayerVersion(matchedValue);
                    if (!process)
                    {
                        continue;
                    }
                    // Links with Ⴄ set skip DecipherSignature but keep the matched value already
                    // assigned above.
                    if (link.Ⴄ)
                    {
                        continue;
                    }
                    DecipherSignature(link);
                }
                return links;
            }
            catch (Exception exception)
            {
                // WebException from the download and ControlHelperException from blocked content
                // or a rejected primary list propagate unchanged. Every other failure is wrapped
                // by ThrowLoadError.
                if (exception is WebException || exception is ControlHelperException)
                {
                    throw;
                }
                ThrowLoadError(exception, address);
            }
            // Reached only if ThrowLoadError returned, which its body never does. C# still
            // requires a return on this path.
            return null;
        }

        /// <summary>
        /// Trims the input and runs fixed CombineStrings passes, with an optional rebuild from the
        /// Uri fragment. It then parses the query string. It returns true with a fixed prefix plus
        /// one parameter's value only when that parameter is present; otherwise result is null and
        /// it returns false.
        /// </summary>
        public static bool TryResolve(string address, out string result)
        {
            address = TextCutter.TrimText<string>(address, 307, 360);
            address = ControlUtilities.CombineStrings<string, string, string>(address, SettingsControl.DecryptString(0, 645183863, '\u001C'), ConfigPanel.DecodeString(366546074, 9L, 8), 'ŋ', 283);
            address = ControlUtilities.CombineStrings<string, string, string>(address, Shared.LookupString(1132628206, null, 3), ToolBarController.DecodeString(5, 1264503654, typeof(UriPathHelper)), 'ˢ', 690);
            address = ControlUtilities.CombineStrings<string, string, string>(address, ExceptionMessages.LookupString(0L, 315538661, 4), ConfigPanel.DecodeString(366546067, 15L, 1), 'ʒ', 706);
            // When the marker text is present, the address is rebuilt from its Uri fragment so
            // that it goes through the same query parsing. new Uri throws UriFormatException for a
            // relative address, and that exception leaves ExtractLinks uncaught.
            if (Shared.ContainsText<string, string>(address, StringLookup.LookupString(null, 0, 1524088353, null), 'B', 80))
            {
                address = BrowserScanner.ConcatStrings<string, string>(ExceptionMessages.LookupString(9L, 315538684, 8), ControlUtilities.CombineStrings<string, string, string>(EditorForm.GetUriFragment<Uri>(new Uri(address), 359, 293), StringLookup.LookupString(null, 3, 1524088354, null), StringTable.DecodeString(typeof(HashProvider), 4, 606653636, 0), '\u008F', 223), 81, 39);
            }
            address = ControlUtilities.CombineStrings<string, string, string>(address, ConfigPanel.DecodeString(366546108, 0L, 7), SettingsControl.DecryptString(7, 645183812, '¤'), 'T', 4);
            IDictionary<string, string> parameters = ႣႤ.ParseQueryString(address);
            string value;
            if (parameters.TryGetValue(RegistryBackup.LookupString(2036988866, 'ñ', 1, typeof(ControlUtilities)), out value))
            {
                // The caller receives a rebuilt address, not the input, which is why ExtractLinks
                // reassigns its own variable.
                result = SettingsControl.DecryptString(6, 645183823, 'Õ') + value;
                return true;
            }
            result = null;
            return false;
        }

        /// <summary>
        /// Parses each comma-separated entry as a query string. Entries holding the skip key are
        /// dropped. The others either build an address from a format string, a path and an optional
        /// suffix, or read one directly. The address is then decoded twice and gets a parameter
        /// appended when it lacks one.
        /// </summary>
        private static IEnumerable<LinkItem> GetItems(Source source)
        {
            // The primary list comes first, so its entries are yielded before the secondary ones.
            // For example, primary "x,y" and secondary "z" yield x, y, z in that order.
            string[] sourceParts = SymmetricEncryptor.SplitText<string>(GetPrimaryList(source), new char[] { ',' }, 'ƨ', 409);
            string[] sourceTail = SymmetricEncryptor.SplitText<string>(GetSecondaryList(source), new char[] { ',' }, 'ʘ', 681);
            sourceParts = TextCutter.ConcatArrays<string>(sourceParts, sourceTail);
            foreach (string currentUrl in sourceParts)
            {
                IDictionary<string, string> attributes = ႣႤ.ParseQueryString(currentUrl);
                if (attributes.ContainsKey(SettingsControl.DecryptString(2, 645184835, '\u0001')))
                {
                    continue;
                }
                bool isDeferred = false;
                string resolvedUrl;
                // isDeferred can only become true in this branch, so directly read addresses are
                // never deferred.
                if (attributes.ContainsKey(TimedWebClient.DecodeString(26, 183007581, 7)))
                {
                    isDeferred = attributes.ContainsKey(SettingsControl.DecryptString(1, 645184832, '+'));
                    // The path is taken from the first key when present, and from the second key
                    // otherwise.
                    string path = attributes.ContainsKey(SettingsControl.DecryptString(6, 645184839, 'L'))
                        ? attributes[SettingsControl.DecryptString(8, 645184841, '\u0014')]
                        : attributes[TimedWebClient.DecodeString(6, 183007579, 1)];
                    resolvedUrl = ControlHelperException.FormatText<object, object, object, string>(RegistryBackup.LookupString(2036989007, 'é', 0, typeof(RequestExecutor.RequestState)), attributes[RegistryBackup.LookupString(2036989473, '~', 5, typeof(ContextTypes.ContextTypeA))], ToolBarController.DecodeString(5, 1264503537, typeof(MenuCheckHandler)), path, 439, 395);
                    string suffix = attributes.ContainsKey(TimedWebClient.DecodeString(17, 183007572, 4))
                        ? BrowserScanner.ConcatStrings<string, string>(ExceptionMessages.LookupString(0L, 315539401, 8), attributes[TimedWebClient.DecodeString(16, 183007571, 3)], 792, 878)
                        : string.Empty;
                    resolvedUrl = BrowserScanner.ConcatStrings<string, string>(resolvedUrl, suffix, 156, 234);
                }
                else
                {
                    resolvedUrl = attributes[RegistryBackup.LookupString(2036989475, 'í', 7, typeof(CryptoWrapper))];
                }
                // The two decode passes mean an address that was percent-encoded twice reaches new
                // Uri in plain form.
                resolvedUrl = ႣႤ.UrlDecode(resolvedUrl);
                resolvedUrl = ႣႤ.UrlDecode(resolvedUrl);
                IDictionary<string, string> metaAttributes = ႣႤ.ParseQueryString(resolvedUrl);
                // The parameter is appended only when missing, so an address that already carries
                // it is not duplicated.
                if (!metaAttributes.ContainsKey(StringLookup.LookupString(null, 8, 1524088561, null)))
                {
                    resolvedUrl = BrowserScanner.ConcatStrings<string, string>(resolvedUrl, ShellFileInfo.FormatText<object, string, object>(RegistryBackup.LookupString(2036988989, '½', 4, typeof(RuleCollection)), StringLookup.LookupString(null, 5, 1524088572, null), RegistryBackup.LookupString(2036988962, '\r', 6, typeof(NetworkWebResponse)), 'ð', 150), 754, 644);
                }
                LinkItem item = new LinkItem();
                item.SetPending(isDeferred);
                // new Uri throws if the decoded text is not an absolute URI. Since this runs
                // lazily within CreateLinks, ThrowLoadError wraps that failure.
                item.SetTarget(new Uri(resolvedUrl));
                yield return item;
            }
        }

        /// <summary>
        /// Falls back to a second member path when the first lookup is not an IconConverter. The
        /// cast below throws InvalidCastException if the fallback is some other non-null type.
        /// </summary>
        private static string GetSecondaryList(Source source)
        {
            object value = source.GetMember(StringLookup.LookupString(null, 2, 1524088377, null)).GetMember(StringLookup.LookupString(null, 4, 1524088374, null));
            if (!(value is IconConverter))
            {
                value = source.GetMember(StringLookup.LookupString(null, 6, 1524088381, null)).GetMember(RegistryBackup.LookupString(2036986539, '\u0017', 1, typeof(MenuActionHandler)));
            }
            return MenuStateSynchronizer.FormatValue<object>((IconConverter)value, 1014, 927);
        }

        /// <summary>
        /// The arguments are forwarded in swapped order, with the base first and the relative part
        /// second.
        /// </summary>
        private static string Combine(string relative, string baseAddress)
        {
            return ControlAccessor.ResolveUrl(baseAddress, relative);
        }

        /// <summary>
        /// Builds the regex on each call, matches it against one member of the Source, and expands
        /// a substitution pattern from the match into the value stored on every link.
        /// </summary>
        private static string GetMatchedValue(Source source)
        {
            Regex pattern = new Regex(ConfigPanel.DecodeString(366546103, 4L, 6));
            string value = MenuStateSynchronizer.FormatValue<object>(source.GetMember(StringTable.DecodeString(typeof(MainMenuHandler), 6, 606653650, 10)).GetMember(UrlFetchForm.DecodeString(5, 1848152992, 8)), 701, 724);
            return ControlAccessor.RegexMatch<string, Regex>(pattern, value, 'Ƭ', 493).Result(RegistryBackup.LookupString(2036988454, '¶', 7, typeof(ProfileEditorForm.EditorOptions)));
        }

        private static string GetPrimaryList(Source source)
        {
            // The primary list is mandatory. A null value, or one containing the marker text,
            // throws ControlHelperException, which ExtractLinks rethrows without wrapping.
            object value = source.GetMember(StringLookup.LookupString(null, 1, 1524088378, null)).GetMember(RegistryBackup.LookupString(2036986536, '\u0086', 2, typeof(UriSettingsForm)));
            string text = (IconConverter)value == null ? null : MenuStateSynchronizer.FormatValue<object>((IconConverter)value, 878, 775);
            if (text == null || Shared.ContainsText<string, string>(text, ConfigPanel.DecodeString(366546135, 12L, 8), 'Ψ', 954))
            {
                throw new ControlHelperException(ResourceOwner.GetExceptionMessage(StringTable.DecodeString(typeof(LegacyEntry.ႠႷ), 2, 606651177, 10)));
            }
            return text;
        }

        /// <summary>
        /// A missing or non-IconConverter member yields an empty title instead of failing the
        /// extraction.
        /// </summary>
        private static string GetContext(Source source)
        {
            object value = source.GetMember(StringLookup.LookupString(null, 2, 1524088377, null)).GetMember(RegistryBackup.LookupString(2036986499, '²', 4, typeof(TextBundle)));
            if (value is IconConverter)
            {
                return MenuStateSynchronizer.FormatValue<object>((IconConverter)value, 811, 834);
            }
            return string.Empty;
        }

        /// <summary>
        /// A plain substring test on the downloaded page, checked by ParseSource before any
        /// parsing.
        /// </summary>
        private static bool IsBlocked(string content)
        {
            return Shared.ContainsText<string, string>(content, SettingsControl.DecryptString(4, 645183784, 'Ó'), 'Ģ', 304);
        }

        /// <summary>
        /// Blocked content stops the process before any regex work. If the extracted data is not a
        /// string, Source.Parse receives null.
        /// </summary>
        private static Source ParseSource(string address)
        {
            // The download result is cast to string, so a non-string result throws
            // InvalidCastException, which ThrowLoadError wraps.
            string content = (string)ႣႤ.DownloadString(address);
            if (IsBlocked(content))
            {
                throw new ControlHelperException();
            }
            // Multiline lets ^ and $ in the pattern match at each line break of the page, not only
            // at its start and end.
            Regex pattern = new Regex(TimedWebClient.DecodeString(18, 183006756, 7), RegexOptions.Multiline);
            object data = EventBinding.GetGroupValue<string, Match>(ControlAccessor.RegexMatch<string, Regex>(pattern, content, '\u0098', 217), RegistryBackup.LookupString(2036988457, 'Z', 8, typeof(ႷႤ)), 379, 372);
            return Source.Parse(data as string);
        }

        /// <summary>
        /// Always throws CharFinder with the original exception as its inner exception, so callers
        /// keep the root cause.
        /// </summary>
        private static void ThrowLoadError(Exception exception, string address)
        {
            throw new CharFinder(ResourceOwner.GetExceptionMessage(TimedWebClient.DecodeString(5, 183006799, 8)), exception);
        }

        /// <summary>
        /// Runs the resolver hook before any static member of LinkExtractor is first used.
        /// </summary>
        static LinkExtractor()
        {
            OptionsPanel.EnsureResolverHooked();
        }

        /// <summary>
        /// Returns UTF8 only when key XOR check equals 70; for example, key 'A' (65) with check 7
        /// gives 70. Any other pair returns null.
        /// </summary>
        internal static Encoding GetEncoding(char key, char check)
        {
            if (((key ^ check) - 70) == 0)
            {
                return Encoding.UTF8;
            }
            return null;
        }

        /// <summary>
        /// The box is shown only when check XOR key equals 1; otherwise nothing is displayed and
        /// DialogResult.None is returned. text and caption are cast to string.
        /// </summary>
        internal static DialogResult ShowMessage<T0, T1, T2>(T1 owner, T2 text, T0 caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, char key, short check) where T0 : class where T1 : IWin32Window where T2 : class
        {
            if (((check ^ key) - 1) == 0)
            {
                return MessageBox.Show(owner, (string)(object)text, (string)(object)caption, buttons, icon, defaultButton, options);
            }
            return DialogResult.None;
        }

        /// <summary>
        /// When the guard fails this returns true, not false, without reading the box.
        /// </summary>
        internal static bool IsChecked<T0>(T0 box, char key, char check) where T0 : CheckBox
        {
            if (((key ^ check) - 70) == 0)
            {
                return box.Checked;
            }
            return true;
        }

        /// <summary>
        /// The decimal-to-ushort cast truncates fractions and throws OverflowException outside the
        /// range 0 to 65535.
        /// </summary>
        internal static ushort ToUShort(decimal value, int key, int check)
        {
            if (((check ^ key) - 18) == 0)
            {
                return (ushort)value;
            }
            return default(ushort);
        }

        /// <summary>
        /// Returns the process-wide default proxy only when key XOR check equals 122; otherwise it
        /// returns null.
        /// </summary>
        internal static IWebProxy GetProxy(char key, short check)
        {
            if (((key ^ check) - 122) == 0)
            {
                return WebRequest.DefaultWebProxy;
            }
            return null;
        }

        /// <summary>
        /// When key XOR check is not 88, nothing is emitted and no error is raised.
        /// </summary>
        internal static void EmitField<T0, T1>(T0 generator, OpCode opcode, T1 field, int key, char check) where T0 : ILGenerator where T1 : FieldInfo
        {
            if (((key ^ check) - 88) == 0)
            {
                generator.Emit(opcode, field);
            }
        }

        /// <summary>
        /// A mutable pair that GetItems fills, with both the deferred flag and the target set
        /// before yielding, and that CreateLinks reads back.
        /// </summary>
        private sealed class LinkItem
        {
            private bool pending;
            private Uri target;

            public bool GetPending()
            {
                return pending;
            }

            public void SetPending(bool value)
            {
                pending = value;
            }

            public Uri GetTarget()
            {
                return target;
            }

            public void SetTarget(Uri value)
            {
                target = value;
            }

            /// <summary>
            /// The same resolver hook as LinkExtractor's static constructor, run before LinkItem is
            /// first used.
            /// </summary>
            static LinkItem()
            {
                OptionsPanel.EnsureResolverHooked();
            }
        }

        /// <summary>
        /// A plain bag of connection settings with public fields and no validation.
        /// </summary>
        internal sealed class ProxyConfig
        {
            internal string Host;
            internal string UserName;
            internal int Port;
            internal Socket Connection;
            internal bool UseSsl;
            internal string Password;
            internal IntPtr Handle;
        }

        /// <summary>
        /// Holds a single mutable reference so that several callers can share and replace one
        /// ItemPoller.
        /// </summary>
        internal sealed class ResultHolder
        {
            internal ItemPoller Value;
        }
    }
}
