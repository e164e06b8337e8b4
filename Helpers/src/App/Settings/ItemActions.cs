using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace App.Settings
{
    /// <summary>
    /// The checksum actions of the download menu: the hash of a finished file, shown and copied
    /// as text.
    /// </summary>
    public partial class ItemActions
    {
        public enum ActionKind
        {
            Info,
            Url,
            SavePath,
            Start,
            Pause,
            Stop,
        }

        public enum TextFormat
        {
            Hex,
            Base64,
        }

        private static HashAlgorithm CreateAlgorithm(ActionKind kind)
        {
            switch (kind)
            {
                case ActionKind.Url: return SHA1.Create();
                case ActionKind.SavePath: return SHA256.Create();
                case ActionKind.Start: return SHA384.Create();
                case ActionKind.Pause: return SHA512.Create();
                case ActionKind.Stop: return RIPEMD160.Create();
                default: return MD5.Create();
            }
        }

        public static string GetTitle(ActionKind kind)
        {
            switch (kind)
            {
                case ActionKind.Url: return "SHA1";
                case ActionKind.SavePath: return "SHA256";
                case ActionKind.Start: return "SHA384";
                case ActionKind.Pause: return "SHA512";
                case ActionKind.Stop: return "RIPEMD160";
                default: return "MD5";
            }
        }

        public static string GetText(ActionKind kind, TextFormat format, string fileName)
        {
            byte[] hash;
            using (HashAlgorithm algorithm = CreateAlgorithm(kind))
            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                hash = algorithm.ComputeHash(stream);
            }
            if (format == TextFormat.Base64)
            {
                return Convert.ToBase64String(hash);
            }
            StringBuilder builder = new StringBuilder();
            foreach (byte value in hash)
            {
                builder.Append(value.ToString("X2"));
            }
            return builder.ToString();
        }
    }
}
