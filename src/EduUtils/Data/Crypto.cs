/*
 * Encrypts UTF-8 text with AES in CBC mode under a 32-byte key hashed once from a fixed string,
 * and returns the result as Base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace EduUtils.Data
{
    public class Crypto
    {
        private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("EduUtils.Data.Crypto"));

        public string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), new byte[16]));
            }
        }
    }
}
