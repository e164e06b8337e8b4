/*
 * Computes a hash of a file's contents or of a text string and returns it as a string built from
 * each hash byte, alongside thin generic wrappers over collection, list view, web request and
 * control members. ComputeFileHash picks a hash object by AlgorithmId, reads bytes according to
 * ReadMode, and uses AlgorithmName only to build the error for an unknown algorithm. The static
 * constructor runs Record.Initialize once before any member is first used.
 */
namespace Helpers
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;

    internal static partial class ObjectHelpers
    {
        public enum AlgorithmId
        {
            Md5,
            Sha1,
            Sha256
        }

        public enum ReadMode
        {
            File,
            Text
        }

        public static string AlgorithmName(AlgorithmId algorithm)
        {
            switch (algorithm)
            {
                case AlgorithmId.Md5:
                    return SettingsStore.DecodeString(2119982199, null, 6, 8);
                case AlgorithmId.Sha1:
                    return ProfileEditorForm.Decode(1869460127, 5L, 7, null);
                case AlgorithmId.Sha256:
                    return MenuPresenter.ResolveString(2, typeof(ObjectHelpers), 571028530, null);
                default:
                    // Reached for any value cast to AlgorithmId outside the three named members.
                    return ImageResources.DecryptString(1, 875230911, 'ê');
            }
        }

        public static string ComputeFileHash(AlgorithmId algorithm, ReadMode mode, string input)
        {
            ICryptoTransform hasher = null;
            if (algorithm == AlgorithmId.Md5)
            {
                hasher = EntryRegistry.CreateMd5(762, 736);
            }
            else if (algorithm == AlgorithmId.Sha1)
            {
                hasher = SymmetricEncryptor.CreateSha1('ƌ', 440);
            }
            else if (algorithm == AlgorithmId.Sha256)
            {
                hasher = OptionsHost.CreateSha256('̲', '̎');
            }
            else
            {
                // An out-of-range AlgorithmId stops here, before any file is opened or text
                // encoded; the message joins a decoded prefix with AlgorithmName's default string.
                throw new Exception(TextEventArgs.ConcatStrings<string, string>(ProfileEditorForm.Decode(1869460176, 11L, 5, input), AlgorithmName(algorithm), 922, 970));
            }

            Array hash = null;
            if (mode == ReadMode.File)
            {
                // FileShare.Read lets other readers open the file while it is hashed but blocks
                // writers, so the bytes cannot change mid-read.
                Stream stream = new FileStream(input, FileMode.Open, FileAccess.Read, FileShare.Read);
                hash = Record.ComputeHash<Stream, HashAlgorithm>((HashAlgorithm)(object)hasher, (FileStream)stream, 367, 328);
                FileDownloader.AsyncReadState.CloseStream<Stream>(stream as FileStream, 1009, 1023);
            }
            else if (mode == ReadMode.Text)
            {
                // Text mode hashes the input string itself, after turning it into bytes with the
                // encoding MainForm4 resolves; the same text under another encoding gives a
                // different hash.
                object data = PageLoader.GetEncodedBytes<Encoding, string>(MainForm4.ResolveEncoding(471, 439), input, 526, 'Ȏ');
                hash = EntryScanner.ComputeHashBytes<HashAlgorithm>((object)hasher as HashAlgorithm, (byte[])data, '6', '|');
            }
            else
            {
                throw new Exception(StringDecoder.LookupString(242927719, 2, typeof(DataLoadException), 5L));
            }

            StringBuilder builder = new StringBuilder();
            byte[] hashBytes = (byte[])(object)hash;
            for (int index = 0; index < hashBytes.Length; index++)
            {
                // Each byte is formatted with the same decoded format string and appended in hash
                // order, so the result length is the hash size times that format's per-byte width.
                builder.Append(hashBytes[index].ToString(ImageResources.DecryptString(6, 875229364, '³')));
            }
            return builder.ToString();
        }

        static ObjectHelpers()
        {
            Record.Initialize();
        }

        internal static bool ArrayListContains<TList, TItem>(TList list, TItem item, int check1, short check2) where TList : ArrayList
        {
            // ArrayList.Contains scans linearly and compares with Equals, so cost grows with list
            // length.
            return list.Contains(item);
        }

        internal static int GetItemIndex<TItem>(TItem item, char check1, char check2) where TItem : ListViewItem
        {
            // Index is -1 when the item belongs to no ListView.
            return item.Index;
        }

        internal static void SetItemImageIndex<TItem>(TItem item, int imageIndex, char check1, short check2) where TItem : ListViewItem
        {
            item.ImageIndex = imageIndex;
        }

        internal static long GetContentLength<TRequest>(TRequest request, short check1, short check2) where TRequest : WebRequest
        {
            return request.ContentLength;
        }

        internal static Control GetParentControl<TControl>(TControl control, int check1, char check2) where TControl : Control
        {
            return control.Parent;
        }

        internal static Padding GetMargin<TControl>(TControl control, int check1, short check2) where TControl : Control
        {
            return control.Margin;
        }

        internal static ICollection GetHashtableKeys<TTable>(TTable table, int check1, short check2) where TTable : Hashtable
        {
            return table.Keys;
        }
    }
}
