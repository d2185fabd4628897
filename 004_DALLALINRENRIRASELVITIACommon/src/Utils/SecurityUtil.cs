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
    }
}
