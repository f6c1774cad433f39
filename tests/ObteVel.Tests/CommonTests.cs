/*
 * Checks ObteVel.Common helpers against fixed expected results: the MD5 password digest, DES
 * encryption of a proxy id, whole and signed number checks, the numeric list filter, copying
 * members between model classes, the session-backed cache, URL parameter and host helpers,
 * script-string escaping for message boxes, and saving QR images. Each test stands alone. The
 * cache test installs a hand-built HttpContext with an in-process session and clears
 * HttpContext.Current in a finally block. The QR test works in a fresh temporary folder that it
 * deletes afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.SessionState;
using ObteVel.Common;
using ObteVel.Common.Cache;
using ObteVel.Common.DEncrypt;
using ObteVel.Model;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// ObteVel.Common 的规则：密码摘要、DES、页面校验、实体复制、会话缓存、链接参数、消息框、二维码
    /// </summary>
    public class CommonTests
    {
        [Fact]
        public void PasswordHashIsLowerHexMd5()
        {
            // The expected value is the lowercase hex MD5 digest of "123456". Bank tests elsewhere
            // depend on this lowercase form matching MySQL's md5().
            Assert.Equal("e14fcd72fc01736928c70c08a0328de5", TextEncrypt.MD5EncryptPassword("123456"));
            Assert.NotEqual(TextEncrypt.MD5EncryptPassword("123456"), TextEncrypt.MD5EncryptPassword("123457"));
        }

        [Fact]
        public void DesEncryptedProxyIdIsHexAndDecryptsBack()
        {
            string cipher = DESEncrypt.Encrypt("10086");
            // Only uppercase hex digits are allowed, so the cipher can be turned back into bytes
            // two characters at a time, as below.
            Assert.Matches("^[0-9A-F]+$", cipher);
            Assert.NotEqual(cipher, DESEncrypt.Encrypt("10087"));

            // The key and IV are rebuilt here without calling DESEncrypt: the first 8 bytes of the
            // MD5 digest of the phrase become the key and the last 8 the IV. The test therefore
            // fails if the key derivation changes, not only if a round trip breaks.
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("ObteVelProxy"));
            byte[] key = new byte[8], iv = new byte[8];
            Array.Copy(hash, 0, key, 0, 8);
            Array.Copy(hash, 8, iv, 0, 8);
            // Two hex characters give one byte, e.g. "A3" becomes 163, so a 32-character cipher
            // gives 16 bytes, which is two DES blocks.
            byte[] data = new byte[cipher.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Convert.ToByte(cipher.Substring(i * 2, 2), 16);
            }
            using (var des = new DESCryptoServiceProvider { Key = key, IV = iv })
            {
                // DESCryptoServiceProvider defaults to CBC with PKCS7 padding, so
                // TransformFinalBlock strips the padding and leaves exactly the UTF-8 bytes of
                // "10086".
                byte[] plain = des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
                Assert.Equal("10086", Encoding.UTF8.GetString(plain));
            }
        }

        [Fact]
        public void PageValidateAcceptsOnlyWholeNumbers()
        {
            Assert.True(PageValidate.IsNumber("0123"));
            // A sign is refused by IsNumber but accepted by IsNumberSign below. The
            // trailing-newline case requires the digits to run to the very end of the string.
            Assert.False(PageValidate.IsNumber("-1"));
            Assert.False(PageValidate.IsNumber("12a"));
            Assert.False(PageValidate.IsNumber("12\n"));
            Assert.False(PageValidate.IsNumber(""));
            Assert.True(PageValidate.IsNumberSign("-15"));
            Assert.True(PageValidate.IsNumberSign("+15"));
            Assert.False(PageValidate.IsNumberSign("1.5"));
            // A sign with no digits after it is refused, as is a decimal point.
            Assert.False(PageValidate.IsNumberSign("-"));
        }

        [Fact]
        public void SafeLongFilterKeepsOnlyNumbers()
        {
            // The input splits on ',' into "1", "2) or (1=1" and "3". The middle item is not a
            // whole number, so the default 0 takes its place, giving "1,0,3".
            Assert.Equal("1,0,3", PageValidate.SafeLongFilter("1,2) or (1=1,3", 0, ','));
            // Empty input yields just the default value rather than an empty string.
            Assert.Equal("0", PageValidate.SafeLongFilter("", 0, ','));
        }

        [Fact]
        public void AutoCopyCarriesEveryProxyMemberToTheOperator()
        {
            var proxy = new ProxyInfo { ProxyID = 7, account = "agent7", password = "x", score = 123456789012L, authority = true, ProxyLevel = 2 };
            ProxyOperator op = ClassAutoCopy<ProxyInfo, ProxyOperator>.AutoCopy(proxy);
            Assert.Equal(7, op.ProxyID);
            Assert.Equal("agent7", op.account);
            Assert.Equal(123456789012L, op.score);
            Assert.True(op.authority);
            Assert.Equal(2, op.ProxyLevel);
            // Lowercase account is copied, but the differently cased Account on the operator stays
            // null, so members are matched by their exact names.
            Assert.Null(op.Account);
        }

        [Fact]
        public void JalsarioCacheKeepsValuesInTheSession()
        {
            // The cache reads the session through HttpContext.Current, so a request context with
            // an in-process session container is built by hand and installed before any cache
            // call.
            var context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s1", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            try
            {
                var proxy = new ProxyInfo { ProxyID = 3 };
                JalsarioCache.Default.Save<SessionCache>("proxy", proxy);
                // Same, not Equal: the cache stores the object itself under the key in the
                // session, and the next assertion finds it there directly.
                Assert.Same(proxy, JalsarioCache.Default.Get<SessionCache>("proxy"));
                Assert.Same(proxy, context.Session["proxy"]);
                JalsarioCache.Default.Delete<SessionCache>("proxy");
                Assert.Null(JalsarioCache.Default.Get<SessionCache>("proxy"));
                // SessionCache.Add writes straight into the session as well, here with a null
                // third argument.
                new SessionCache().Add("count", 2, null);
                Assert.Equal(2, context.Session["count"]);
            }
            finally
            {
                // Resetting the static context keeps the hand-built session from leaking into
                // other tests on the same thread.
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void UrlHelpersFindTheNamedParameterAndTheHost()
        {
            // Input that is not valid Base64 comes back unchanged instead of throwing.
            Assert.Equal("中文ab", UrlOper.Base64Decode("中文ab"));
            Assert.Equal("7", UrlOper.GetQueryString("id", "uid=5&id=7"));
            // A leading '?' is skipped, and the '=' inside the value is kept, because only the
            // first '=' separates name from value.
            Assert.Equal("YWI=", UrlOper.GetQueryString("sign", "?sign=YWI="));
            // Only the parameter named exactly "a" is replaced. "ba" contains the name but is left
            // as 1.
            Assert.Equal("http://x/p?ba=1&a=9", UrlOper.UpdateParam("http://x/p?ba=1&a=2", "a", "9"));
            // A parameter that is absent is not appended; the URL comes back unchanged.
            Assert.Equal("http://x/p?b=2", UrlOper.UpdateParam("http://x/p?b=2", "a", "9"));
            string domain, subDomain;
            UrlOper.GetDomain("http://www.obtevel.com/a", out domain, out subDomain);
            Assert.Equal("obtevel.com", domain);
            Assert.Equal("obtevel.com", subDomain);
        }

        [Fact]
        public void MessageScriptKeepsPageLineBreaksAndShowsOtherBackslashes()
        {
            // JsString is private static, so it is reached through reflection with NonPublic and
            // Static flags.
            MethodInfo js = typeof(MessageBox).GetMethod("JsString", BindingFlags.NonPublic | BindingFlags.Static);
            // The C# literal holds a real backslash followed by n. It stays a single escape, so
            // the script shows a line break, and the result is wrapped in double quotes.
            Assert.Equal("\"比例不对！\\n\"", js.Invoke(null, new object[] { "比例不对！\\n" }));
            // Other backslashes are doubled, so the script shows the path "D:\plans\" as written.
            Assert.Equal("\"保存到 D:\\\\plans\\\\\"", js.Invoke(null, new object[] { "保存到 D:\\plans\\" }));
        }

        [Fact]
        public void QrCodeImageWithoutNameGoesIntoTheDayFolder()
        {
            // A fresh folder per run, ending in a separator, because the helper and the checks
            // below join folder and file name by plain concatenation.
            string folder = Path.Combine(Path.GetTempPath(), "qr" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            try
            {
                // With an empty name, the image goes into a subfolder named after today's date.
                // The returned name is relative to the folder, so folder + name is the full path.
                string name = QRCodeHelper.Create_CodeImages("http://localhost/Reg.aspx?uid=3", folder, 4, "");
                Assert.Single(Directory.GetFiles(folder + DateTime.Now.ToString("yyyy-MM-dd")));
                Assert.True(File.Exists(folder + name));
            }
            finally
            {
                // A recursive delete removes the day folder and the image with it.
                Directory.Delete(folder, true);
            }
        }
    }
}
