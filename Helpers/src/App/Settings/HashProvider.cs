/*
 * Computes an MD5 digest of either a string or a file's contents and returns it as uppercase
 * hexadecimal. HashText and HashFile only choose the input kind and delegate to ComputeHash, which
 * hashes UTF-16 bytes for text.
 */
namespace App.Settings {
    using System;
    using System.Text;
    using System.IO;
    using System.Security.Cryptography;

    public class HashProvider {
        public enum HashInputKind : byte { Text = 0, File = 1 }

        public static string ComputeHash(HashInputKind kind, object value) {
            byte[] hash;
            MD5 md5 = new MD5CryptoServiceProvider();

            if (kind == HashInputKind.File) {
                // For File, value is a path opened read-only with read sharing, so other readers
                // can keep the file open while it is hashed.
                Stream stream = new FileStream((string)value, FileMode.Open, FileAccess.Read, FileShare.Read);
                hash = md5.ComputeHash(stream);
                stream.Close();
            }
            else if (kind == HashInputKind.Text)
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes((string)value));
            else
                throw new Exception(ExceptionMessages.LookupString(2L, 315539193, 5));

            StringBuilder builder = new StringBuilder();

            // Each byte becomes two uppercase hex digits, so the 16-byte MD5 digest yields a
            // 32-character string.
            for (int index = 0; index < hash.Length; index++)
                builder.Append(hash[index].ToString("X2"));

            return builder.ToString();
        }

        public static string HashText(string value) {
            return ComputeHash(HashInputKind.Text, value);
        }

        public static string HashFile(string value) {
            return ComputeHash(HashInputKind.File, value);
        }
    }

}
