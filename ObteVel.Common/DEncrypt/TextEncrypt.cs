/*
 * Hashes text one way with MD5 or SHA1 over its UTF-8 bytes, and renders each digest as lowercase
 * hex through one shared helper.
 */
using System.Security.Cryptography;
using System.Text;

namespace ObteVel.Common.DEncrypt
{
    /// <summary>
    /// 文本加密（不可逆的摘要）
    /// </summary>
    public sealed class TextEncrypt
    {
        private TextEncrypt()
        {
        }

        /// <summary>
        /// MD5加密密码：UTF-8字节的MD5，32位小写十六进制
        /// </summary>
        /// <param name="password">明文</param>
        /// <returns>32位小写十六进制串；明文为null时按空串处理</returns>
        public static string MD5EncryptPassword(string password)
        {
            using (MD5 md5 = MD5.Create())
            {
                // MD5 gives 16 bytes, so the result is always 32 characters; null and empty text
                // hash alike.
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)));
            }
        }

        /// <summary>
        /// 加密密钥串（用于发送跑马灯的验证Key）：UTF-8字节的SHA1，40位小写十六进制
        /// </summary>
        /// <param name="password">明文</param>
        /// <returns>40位小写十六进制串；明文为null时按空串处理</returns>
        public static string EncryptPassword(string password)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                // SHA1 gives 20 bytes, hence 40 characters.
                return ToHex(sha1.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)));
            }
        }

        private static string ToHex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                // x2 keeps a leading zero, so byte 0x0A gives "0a" and every byte adds exactly two
                // characters.
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
