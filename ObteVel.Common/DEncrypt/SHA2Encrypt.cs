/*
 * Hashes a string with SHA-256, SHA-384 or SHA-512 and returns the digest as Base64. Each method
 * turns the text into bytes with Encoding.Default, so for non-ASCII text the digest depends on the
 * platform's default encoding. The implementation class is chosen from the runtime's major
 * version. Any exception during encoding or hashing, including a null input, yields an empty
 * string.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace ObteVel.Common.DEncrypt
{
    public class SHA2Encrypt
    {
        /// <summary>
        /// 32位加密
        /// </summary>
        /// <param name="security"></param>
        /// <returns></returns>
        public static string SHA256Encrypt(string security)
        {
            SHA256 hash256;
            // Major version 4 picks the CNG-backed class, and any other major version uses the
            // CryptoServiceProvider class.
            if (Environment.Version.Major == 4)//.net4.0以上使用FIPS,否则将抛出异常
                hash256 = new SHA256Cng();
            else
                hash256 = new SHA256CryptoServiceProvider();//.net4.0以下原始加密方式
            try
            {
                // A null security makes GetBytes throw ArgumentNullException, which the catch
                // below turns into "".
                byte[] sha256bytes = hash256.ComputeHash(Encoding.Default.GetBytes(security));
                hash256.Clear();
                // The 32 digest bytes become a 44-character Base64 string.
                return Convert.ToBase64String(sha256bytes);
            }
            catch
            {
                // A real digest is never empty, so "" marks failure.
                return "";
            }
        }

        /// <summary>
        /// 48位加密 
        /// </summary>
        /// <param name="security"></param>
        /// <returns></returns>
        public static string SHA384Encrypt(string security)
        {

            SHA384 hash384;
            if (Environment.Version.Major == 4)//.net4.0以上使用FIPS,否则将抛出异常
                hash384 = new SHA384Cng();
            else
                hash384 = new SHA384CryptoServiceProvider();//.net4.0以下原始加密方式
            try
            {
                byte[] sha384bytes = hash384.ComputeHash(Encoding.Default.GetBytes(security));
                hash384.Clear();
                // The 48 digest bytes become 64 Base64 characters.
                return Convert.ToBase64String(sha384bytes);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 64位加密
        /// </summary>
        /// <param name="security"></param>
        /// <returns></returns>
        public static string SHA512Encrypt(string security)
        {

            SHA512 hash512;
            if (Environment.Version.Major == 4)//.net4.0以上使用FIPS,否则将抛出异常
                hash512 = new SHA512Cng();
            else
                hash512 = new SHA512CryptoServiceProvider();//.net4.0以下原始加密方式
            try
            {
                byte[] sha512bytes = hash512.ComputeHash(Encoding.Default.GetBytes(security));
                hash512.Clear();
                // The 64 digest bytes become 88 Base64 characters.
                return Convert.ToBase64String(sha512bytes);
            }
            catch
            {
                return "";
            }
        }
    }
}
