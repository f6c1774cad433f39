/*
 * Turns text into uppercase hex DES ciphertext. The key string is read on every call, so a changed
 * DESKey takes effect at once and changes every value produced. Because the IV comes from the key,
 * equal texts always give equal output.
 */
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ObteVel.Common.DEncrypt
{
    /// <summary>
    /// DES加密（用于推广/注册链接中的代理ID）
    /// 密钥取appSettings["DESKey"]，未配置时用默认密钥；
    /// DES密钥与向量分别为密钥串UTF-8字节MD5的前8字节与后8字节（CBC，PKCS7）
    /// </summary>
    public sealed class DESEncrypt
    {
        private const string DefaultKey = "ObteVelProxy";

        private DESEncrypt()
        {
        }

        /// <summary>
        /// 用配置的密钥加密
        /// </summary>
        /// <param name="text">明文</param>
        /// <returns>大写十六进制密文（可直接放入查询字符串）</returns>
        public static string Encrypt(string text)
        {
            string key = ConfigurationManager.AppSettings["DESKey"];
            if (string.IsNullOrEmpty(key))
            {
                key = DefaultKey;
            }

            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                // MD5 yields 16 bytes, exactly enough for the 8-byte DES key and the 8-byte IV
                // copied below.
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            byte[] desKey = new byte[8];
            byte[] desIV = new byte[8];
            System.Array.Copy(hash, 0, desKey, 0, 8);
            System.Array.Copy(hash, 8, desIV, 0, 8);

            // Null becomes empty text, which still encrypts to one full padded block of 16 hex
            // characters.
            byte[] input = Encoding.UTF8.GetBytes(text ?? string.Empty);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.PKCS7;
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(desKey, desIV), CryptoStreamMode.Write))
                {
                    cs.Write(input, 0, input.Length);
                    // FlushFinalBlock writes the last PKCS7-padded block. n input bytes are padded
                    // up to the next multiple of 8, and a full block is added when n already is
                    // one, so 5 bytes give 8 and 8 bytes give 16.
                    cs.FlushFinalBlock();
                }

                StringBuilder sb = new StringBuilder();
                // ToArray still works after the CryptoStream has closed the MemoryStream; each
                // byte becomes two hex digits, so 16 bytes give 32 characters.
                foreach (byte b in ms.ToArray())
                {
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }
    }
}
