using System;
using System.Security.Cryptography;
using System.Text;

namespace Scanalyzer
{
    /// <summary>
    /// Decrypts the packed database (CEZ) and stored keys: AES-256-CBC with PKCS7 padding, the
    /// same as stubs/make-cez packs the database with.
    /// </summary>
    public static class EncryptDecrypter
    {
        private const string KeyHex = "5363616E616C797A65724D4346446174616261736550616B6B657232303236AA";
        private const string IVHex = "43455A46696C654D616E616765724956";

        private static byte[] Decrypt(byte[] data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = SupportFunctions.HexStringToByteArray(KeyHex);
                aes.IV = SupportFunctions.HexStringToByteArray(IVHex);
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform dec = aes.CreateDecryptor())
                {
                    return dec.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }

        /// <summary>
        /// Throws CryptographicException for data that is not of this cipher.
        /// </summary>
        public static byte[] DecryptFile(byte[] cezBytes)
        {
            return Decrypt(cezBytes);
        }

        /// <summary>
        /// The key's characters are its cipher bytes; the result is the plain key text.
        /// </summary>
        public static string DecryptKey(string key)
        {
            return Encoding.GetEncoding(28591).GetString(Decrypt(Encoding.GetEncoding(28591).GetBytes(key)));
        }
    }
}
