/*
 * Encrypts and decrypts save text with AES in CBC mode. Both directions hash the key string with
 * SHA-256 to get a 32-byte key, so a key string of any length is accepted. Encrypt puts a fresh
 * 16-byte IV in front of the ciphertext, and Decrypt reads it back from there, so the two methods
 * only work as a pair with the same key string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.Tools.WorkWithFiles
{
    /// <summary>
    /// AES with a key made by SHA-256 of the key string; the random IV leads the Base64 output.
    /// </summary>
    public static class AES
    {
        public static string Encrypt(string plainText, string key)
        {
            using (var aes = Create(key))
            {
                aes.GenerateIV();
                // Uses the default PKCS7 padding. For example, a 5-byte text gives 16 cipher
                // bytes, 32 bytes with the IV, and 44 Base64 characters.
                var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
                var result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string cipherText, string key)
        {
            var data = Convert.FromBase64String(cipherText);
            using (var aes = Create(key))
            {
                var iv = new byte[16];
                Array.Copy(data, iv, iv.Length);
                var plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, iv.Length, data.Length - iv.Length), iv);
                return Encoding.UTF8.GetString(plain);
            }
        }

        private static Aes Create(string key)
        {
            var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            return aes;
        }
    }
}
