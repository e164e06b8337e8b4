/*
 * Encrypts and decrypts strings with DES, RC2 or Rijndael, deriving a legal key and IV from a text
 * key on every call. Encrypt encodes the text as UTF-16, runs it through the algorithm and returns
 * Base64, and Decrypt reverses this, reading the plaintext back through a StreamReader. Both set
 * Key and IV on the one shared algorithm instance before creating a transform, so calls on the
 * same object share that state. The class also holds helpers gated on a key pair and a nested
 * holder for form controls.
 */
namespace App.Settings {
    using System;
    using System.Text;
    using System.IO;
    using System.Security.Cryptography;
    using System.Windows.Forms;

    public class SymmetricEncryptor : object {
        internal static string GetCachedString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);


        [Serializable] public enum SymmetricCryptographyProviderEnum : int
            {
                    DES = 0,
                    RC2 = 1,
                    Rijndael = 2
            }

        SymmetricAlgorithm algorithm;

        public SymmetricEncryptor(SymmetricEncryptor.SymmetricCryptographyProviderEnum provider)
        {
            // Any other enum value matches no case and leaves algorithm null.
            switch (provider)
            {
                case SymmetricCryptographyProviderEnum.DES:
                    algorithm = new DESCryptoServiceProvider();
                    break;
                case SymmetricCryptographyProviderEnum.RC2:
                    algorithm = new RC2CryptoServiceProvider();
                    break;
                case SymmetricCryptographyProviderEnum.Rijndael:
                    algorithm = new RijndaelManaged();
                    break;
            }

        }

        public SymmetricEncryptor(SymmetricAlgorithm algorithm) {
            this.algorithm = algorithm;
        }

        /// <summary>
        /// Picks the smallest size in the first LegalKeySizes range that holds the key's bits,
        /// capped at MaxSize, then pads with spaces to that many bytes. For Rijndael (128 to 256
        /// bits, step 64), a 20-character key is 160 bits, so 128 grows to 192 and the key is
        /// padded to 24 bytes.
        /// </summary>
        byte[] GetLegalKey(string key) {
            string paddedKey;
            int keySize;
            if (algorithm.LegalKeySizes.Length > 0) {
                keySize = algorithm.LegalKeySizes[0].MinSize;
                while (key.Length * 8 > keySize && keySize < algorithm.LegalKeySizes[0].MaxSize)
                    keySize += algorithm.LegalKeySizes[0].SkipSize;
                paddedKey = key.PadRight(keySize/8,' ');
            }
            else
                paddedKey = key;
            // ASCII gives one byte per character. A key longer than the maximum size keeps its
            // full length, because PadRight never truncates.
            return System.Text.Encoding.ASCII.GetBytes(paddedKey);
        }

        /// <summary>
        /// The IV is the key's leading bytes, truncated or zero-padded to one block. With
        /// Rijndael's 128-bit block, a 24-byte key gives its first 16 bytes.
        /// </summary>
        byte[] GetLegalIV(byte[] legalKey) {
            byte[] iv = (byte[])legalKey.Clone();
            Array.Resize(ref iv, algorithm.BlockSize / 8);
            return iv;
        }

        public string Encrypt(string source, string key) {
            byte[] input = Encoding.Unicode.GetBytes(source);
            MemoryStream stream = new MemoryStream();
            byte[] legalKey = GetLegalKey(key);
            algorithm.Key = legalKey;
            algorithm.IV = GetLegalIV(legalKey);
            ICryptoTransform encryptor = algorithm.CreateEncryptor();
            CryptoStream cryptoStream = new CryptoStream(stream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(input, 0, input.Length);
            cryptoStream.FlushFinalBlock();
            // GetBuffer can return more bytes than were written, so only stream.Length bytes go
            // into the Base64 text.
            byte[] output = stream.GetBuffer();
            return Convert.ToBase64String(output, 0, (int)stream.Length);
        }

        public string Decrypt(string source, string key) {
            byte[] input = Convert.FromBase64String(source);
            MemoryStream stream = new MemoryStream(input, 0, input.Length);

            byte[] legalKey = GetLegalKey(key);
            algorithm.Key = legalKey;
            algorithm.IV = GetLegalIV(legalKey);

            ICryptoTransform decryptor = algorithm.CreateDecryptor();
            CryptoStream cryptoStream = new CryptoStream(stream, decryptor, CryptoStreamMode.Read);

            StreamReader reader = new StreamReader(cryptoStream);

            return reader.ReadToEnd();
        }

        internal static string[] SplitText<T0>(T0 text, char[] separators, int key1, int key2) where T0 : class {
            if ((key1 ^ key2) != 49)
                return null;
            return ((string)(object)text).Split(separators);
        }

        internal sealed class FormControls {
            internal ComboBox ModeCombo;
            internal TextBox NameTextBox;
            internal Label TitleLabel;
            internal Label HelpLabel;
            internal TextBox ValueTextBox;
            internal CryptoWrapper Wrapper;
            internal Label StatusLabel;
            internal Label ErrorLabel;
            internal NumericUpDown LengthUpDown;

            internal FormControls() {
            }
        }

        internal static System.Security.Cryptography.SHA1 CreateSha1(int key1, int key2)
        {
            if ((key1 ^ key2) != 52)
            {
                return null;
            }
            return System.Security.Cryptography.SHA1.Create();
        }

        internal static System.Drawing.Icon GetWarningIcon(int key1, int key2)
        {
            if ((key1 ^ key2) != 76)
            {
                return null;
            }
            return System.Drawing.SystemIcons.Warning;
        }
    }

}
