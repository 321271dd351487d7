/*
 * Decrypts stored passwords: Base64 text is decoded, decrypted with AES under a fixed key and IV,
 * and read as UTF-8. Aes.Create uses CBC with PKCS7 padding by default. Invalid Base64 throws
 * FormatException, and bad padding throws CryptographicException.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Kingdee.BOS
{
    /// <summary>
    /// 解密配置中保存的加密密码
    /// </summary>
    public static class EnDeHelper
    {
        /// <summary>
        /// 16 ASCII bytes, which makes a 128-bit AES key. The IV below is also 16 bytes, one AES
        /// block.
        /// </summary>
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("KingdeeBOSSvnKey");

        private static readonly byte[] IV = Encoding.ASCII.GetBytes("KingdeeBOSSvn_IV");

        /// <summary>
        /// 解密Base64文本, 返回UTF-8文本; 空值返回""
        /// </summary>
        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(Key, IV))
            {
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }
}
