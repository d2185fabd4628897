/*
 * Encrypts text with DES using the built-in or a supplied key, with the same bytes serving as key
 * and IV, and returns Base64. SecurityUtil.DesDecrypt uses the matching derivation.
 */
using System.Security.Cryptography;
using System.Text;

namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// DES加密（CBC，向量与密钥相同，结果Base64）
    /// </summary>
    public static class DesUtils
    {
        /// <summary>
        /// 默认密钥（8位）
        /// </summary>
        private const string DefaultKey = "DALLALIN";

        public static string EncryptString(string text)
        {
            return EncryptString(text, DefaultKey);
        }

        public static string EncryptString(string text, string key)
        {
            using var des = DES.Create();
            // The key is space-padded or cut to 8 characters, so "abc" becomes "abc" plus five
            // spaces. Non-ASCII characters produce more than 8 bytes, which DES rejects.
            var keyBytes = Encoding.UTF8.GetBytes(key.PadRight(8).Substring(0, 8));
            des.Key = keyBytes;
            des.IV = keyBytes;
            using var encryptor = des.CreateEncryptor();
            var data = Encoding.UTF8.GetBytes(text ?? string.Empty);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
        }
    }
}
