/*
 * Hashing and decryption helpers. ToMD5 returns the 32-character lowercase hex digest of the UTF-8
 * bytes, and DesDecrypt reverses DesUtils.EncryptString given the same key.
 */
using System.Security.Cryptography;
using System.Text;

namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 安全工具
    /// </summary>
    public static class SecurityUtil
    {
        /// <summary>
        /// MD5（UTF8，32位小写）
        /// </summary>
        public static string ToMD5(string str)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(str ?? string.Empty)));
        }

        /// <summary>
        /// DES解密（CBC，密钥取前8位，向量与密钥相同，密文Base64）
        /// </summary>
        public static string DesDecrypt(string key, string data)
        {
            using var des = DES.Create();
            // Uses the same derivation as DesUtils: the key is space-padded or cut to 8 characters
            // and reused as the IV. A wrong key usually fails the padding check with
            // CryptographicException.
            var keyBytes = Encoding.UTF8.GetBytes(key.PadRight(8).Substring(0, 8));
            des.Key = keyBytes;
            des.IV = keyBytes;
            using var decryptor = des.CreateDecryptor();
            var bytes = Convert.FromBase64String(data);
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
        }
    }
}
