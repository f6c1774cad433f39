/*
 * Keeps per-user values in a single HTTP cookie whose name comes from configuration, storing each
 * value as a URL-encoded subkey beside a companion subkey that holds its expiry time. Every write
 * reads the incoming request cookie, discards it if its signature fails, changes subkeys,
 * recomputes the signature over all subkeys and puts the cookie on the response. The browser keeps
 * the cookie for fifty years, so per-value expiry is enforced only when GetValue parses the
 * companion timestamp. The signature also mixes in the client address, user agent and
 * accept-language headers, so a request that differs in any of them fails validation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

using System.Configuration;

using System.Web.Security;

namespace ObteVel.Common.Cache
{
    /// <summary>
    /// ICache implementation that needs a live HttpContext for every member that touches cookies,
    /// since each one reads the request and writes the response.
    /// </summary>
    public class CookiesCache : ICache
    {
        /// <summary>
        /// Secret appended to the signed text; changing it makes every existing cookie fail
        /// IsvalidCookies.
        /// </summary>
        protected string ValidateKey;
        /// <summary>
        /// Subkey name under which the signature is stored; it is skipped when building the signed
        /// text so the signature never covers itself.
        /// </summary>
        protected string ValidateName;

        public CookiesCache()
        {
            ValidateKey = ConfigurationManager.AppSettings["CookiesValidateKey"]; // 签名密钥，部署时在配置文件中设置
            if (string.IsNullOrEmpty(ValidateKey))
            {
                ValidateKey = "zhGFebeLpLenDvcco"; // 未设置时沿用原来的密钥，已发出的Cookie仍能验证
            }
            ValidateName = "iZwpclDjXjsqsoKJ";
        }
        /// <summary>
        /// Cookie到期时间
        /// </summary>
        public DateTime CookiesExpire
        {
            get
            {
                int time;
                // A missing or non-numeric CookiesExpireTime setting falls back to 30 minutes, so
                // the result is always the current time plus a whole number of minutes.
                if (!int.TryParse(ConfigurationManager.AppSettings["CookiesExpireTime"], out time))
                {
                    time = 30; // 默认30分钟后到期
                }
                return DateTime.Now.AddMinutes(time);
            }
        }
        /// <summary>
        /// Both the request lookup and every new HttpCookie use this name, so changing the setting
        /// orphans cookies that were issued under the old name.
        /// </summary>
        protected string CookiesName
        {
            get
            {
                var name = ConfigurationManager.AppSettings["CookiesName"];
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }
                return "CookiesName";
            }
        }
        /// <summary>
        /// Cookie中的到期时间字符串
        /// </summary>
        public string ExpireTimeStr
        {
            // Suffix added to a key to name its expiry subkey, so key "uid" has its expiry under
            // "uid_ExpireTime".
            get { return "_ExpireTime"; }
        }


        /// <summary>
        /// 保存Cookies集合，默认保存最大时间50年，并用配置文件中默认的到期时间和值验证防止客户端篡改值
        /// </summary>
        /// <param name="dic">要保存的Cookies集合</param>
        public void Add(Dictionary<string, object> dic)
        {
            // A null timeout makes each entry use CookiesExpire, the configured default.
            Add(dic, null);
        }

        /// <summary>
        /// 保存Cookies集合，默认保存最大时间50年，并用指定的到期时间（减少值是为了纠正COOKIE不能即时失效的问题） 和值验证防止客户端篡改值
        /// </summary>
        /// <param name="dic">要保存的Cookies集合</param>
        /// <param name="timeout">自定义时间（单位：分钟）</param>
        public void Add(Dictionary<string, object> dic, int? timeout)
        {
            HttpCookie cookies = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookies == null || !IsvalidCookies(cookies)) // 验证失败的Cookie不沿用，以免其中被篡改的值被重新签名
            {
                cookies = new HttpCookie(CookiesName);
            }

            // The browser lifetime is set far ahead, while the real lifetime of each value is the
            // expiry subkey written below.
            cookies.Expires = DateTime.Now.AddYears(50); // 保存最大时间为50年

            foreach (var item in dic)
            {
                cookies.Values[item.Key] = HttpUtility.UrlEncode(item.Value.ToString()); // 用于验证的值
                // With timeout 20, the stored expiry is now plus 20 minutes, formatted as
                // yyyy-MM-dd HH:mm:ss and URL-encoded; GetValue decodes and parses it back.
                cookies.Values[item.Key + ExpireTimeStr] = timeout == null ? HttpUtility.UrlEncode(CookiesExpire.ToString("yyyy-MM-dd HH:mm:ss")) : HttpUtility.UrlEncode(DateTime.Now.AddMinutes(timeout.Value).ToString("yyyy-MM-dd HH:mm:ss")); // 到期时间
            }
            // 产生一个验证值，防止用户修改cookie中保存的值来冒充他人登录
            cookies.Values[ValidateName] = GetVerifyValue(cookies);

            // Only the response carries the change, so a later read in the same request still sees
            // the request cookie.
            HttpContext.Current.Response.Cookies.Add(cookies);
        }

        /// <summary>
        /// 保存一个Cookie属性，默认保存最大时间50年，并用配置文件中默认的到期时间和值验证防止客户端篡改值
        /// </summary>
        /// <param name="key">属性名</param>
        /// <param name="value">要保存的值</param>
        public void Add(string key, object value)
        {
            Add(key, value, null);
        }
        /// <summary>
        /// 保存一个Cookies集合，默认保存最大时间50年，并用指定的到期时间（减少值是为了纠正COOKIE不能即时失效的问题） 和值验证防止客户端篡改值
        /// </summary>
        /// <param name="key">属性名</param>
        /// <param name="value">属性值</param>
        /// <param name="timeout">到期时间（单位：分钟）</param>
        public void Add(string key, object value, int? timeout)
        {
            HttpCookie cookies = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookies == null || !IsvalidCookies(cookies)) // 验证失败的Cookie不沿用，以免其中被篡改的值被重新签名
            {
                cookies = new HttpCookie(CookiesName);
            }

            cookies.Expires = DateTime.Now.AddYears(50); // 保存最大时间为50年
            cookies.Values[key] = HttpUtility.UrlEncode(value.ToString()); // 用于验证的值
            cookies.Values[key + ExpireTimeStr] = timeout == null ? HttpUtility.UrlEncode(CookiesExpire.ToString("yyyy-MM-dd HH:mm:ss")) : HttpUtility.UrlEncode(DateTime.Now.AddMinutes(timeout.Value).ToString("yyyy-MM-dd HH:mm:ss")); // 到期时间
            // 产生一个验证值，防止用户修改cookie中保存的值来冒充他人登录
            cookies.Values[ValidateName] = GetVerifyValue(cookies);

            HttpContext.Current.Response.Cookies.Add(cookies);
        }

        /// <summary>
        /// 删除整个Cookie
        /// </summary>
        public void Delete()
        {
            // Needs no signature check, since the cookie is thrown away rather than re-signed.
            HttpCookie cookies = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookies == null)
            {
                return;
            }

            // A past expiry date makes the browser drop the cookie when this response arrives.
            cookies.Expires = DateTime.Now.AddYears(-1);
            HttpContext.Current.Response.Cookies.Add(cookies);
        }

        /// <summary>
        /// 删除Cookie中的某一属性
        /// </summary>
        /// <param name="key">属性名</param>
        public void Delete(string key)
        {
            // An invalid or absent cookie is left untouched, so the key is neither cleared nor
            // re-signed.
            HttpCookie cookies = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookies == null || !IsvalidCookies(cookies)) // 验证失败的Cookie不重新签名
            {
                return;
            }

            cookies.Expires = DateTime.Now.AddYears(50); // 保存的最大期限
            // The key and its expiry subkey are blanked rather than removed, so both names stay in
            // AllKeys and feed empty strings into the signature.
            cookies.Values[key] = "";
            cookies.Values[key + ExpireTimeStr] = "";
            cookies.Values[ValidateName] = GetVerifyValue(cookies);

            HttpContext.Current.Response.Cookies.Add(cookies);
        }

        /// <summary>
        /// 更新一个Cookies集合，包括：更新值，到期时间保持不变
        /// </summary>
        /// <param name="dic">要保存的Cookies</param>
        public void Update(Dictionary<string, object> dic)
        {
            HttpCookie cookies = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookies == null || !IsvalidCookies(cookies)) // 验证失败的Cookie不沿用，以免其中被篡改的值被重新签名
            {
                cookies = new HttpCookie(CookiesName);
            }

            cookies.Expires = DateTime.Now.AddYears(50); // 保存最大时间为50年
            // Expiry subkeys are left as they are, so a key that never went through Add has no
            // expiry and GetValue clears it on first read.
            foreach (var item in dic)
            {
                cookies.Values[item.Key] = HttpUtility.UrlEncode(item.Value.ToString()); // 用于验证的值
            }
            // 产生一个验证值，防止用户修改cookie中保存的值来冒充他人登录
            cookies.Values[ValidateName] = GetVerifyValue(cookies);

            HttpContext.Current.Response.Cookies.Add(cookies);
        }

        /// <summary>
        /// 更新Cookie属性的值，到期时间保持不变
        /// </summary>
        /// <param name="key">属性名</param>
        /// <param name="value">属性值</param>
        public void Update(string key, object value)
        {
            HttpCookie cookies = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookies == null || !IsvalidCookies(cookies)) // 验证失败的Cookie不沿用，以免其中被篡改的值被重新签名
            {
                cookies = new HttpCookie(CookiesName);
            }

            cookies.Expires = DateTime.Now.AddYears(50); // 保存最大时间为50年
            // As with the dictionary overload, no expiry subkey is written here.
            cookies.Values[key] = HttpUtility.UrlEncode(value.ToString()); // 用于验证的值
            cookies.Values[ValidateName] = GetVerifyValue(cookies);

            HttpContext.Current.Response.Cookies.Add(cookies);
        }

        /// <summary>
        /// 获取Cookie中指定的属性值
        /// </summary>
        /// <param name="key">要取的属性名</param>
        /// <returns>在到期时间内返回属性值；已过期、没有到期时间或验证失败时返回null</returns>
        public object GetValue(string key)
        {
            // Empty or null keys return null before the cookie is touched, so nothing is written
            // to the response.
            if (key == null || key == "") return null;

            HttpCookie cookies = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookies == null)
            {
                return null;
            }

            // 每取一次就重新设置到期时间
            cookies.Expires = DateTime.Now.AddYears(50);

            // 验证失败则让整个Cookie失效
            if (!IsvalidCookies(cookies))
            {
                // A failed signature, for example after the client's address or user agent
                // changed, expires the whole cookie instead of a single key.
                cookies.Expires = DateTime.Now.AddYears(-1);
                HttpContext.Current.Response.Cookies.Add(cookies);
                return null;
            }

            // 检查是否具有到期时间
            string expireValue = cookies.Values[key + ExpireTimeStr];
            // A key with no expiry subkey, or one blanked by Delete, takes the else branch and
            // reads as null.
            if (!string.IsNullOrEmpty(expireValue))
            {
                DateTime time;
                // An unparseable timestamp is handled the same as one that has passed: the value
                // is cleared and null is returned.
                if (DateTime.TryParse(HttpUtility.UrlDecode(expireValue), out time) && time > DateTime.Now)
                {
                    return HttpUtility.UrlDecode(cookies.Values[key]);
                }
                else
                {
                    // Clearing and re-signing here means an expired value reads as missing on
                    // later requests too, not only on this one.
                    cookies.Values[key] = "";

                    cookies.Values[key + ExpireTimeStr] = "";

                    cookies.Values[ValidateName] = GetVerifyValue(cookies);

                    HttpContext.Current.Response.Cookies.Add(cookies);

                    return null;
                }
            }
            else // 没有到期时间，清除该属性并返回null
            {
                cookies.Values[key] = "";

                cookies.Values[key + ExpireTimeStr] = "";

                cookies.Values[ValidateName] = GetVerifyValue(cookies);

                HttpContext.Current.Response.Cookies.Add(cookies);
                return null;
            }
        }


        /// <summary>
        /// Read-only indexer; it has the same side effects as GetValue, so reading can write an
        /// expired or cleared cookie to the response.
        /// </summary>
        public object this[string key]
        {
            get { return GetValue(key); }
        }


        /// <summary>
        /// 获取Cookie验证值，用于验证
        /// </summary>
        /// <param name="cookies">要设置验证值的Cookies</param>
        /// <returns>Cookie验证值</returns>
        private string GetVerifyValue(HttpCookie cookies)
        {
            StringBuilder BufferString = new StringBuilder();
            // The signature depends on the order of AllKeys; IsvalidCookies walks the keys in the
            // same way, so both methods build identical text for identical cookies.
            string[] keys = cookies.Values.AllKeys;
            for (int i = 0; i < keys.Length; i++)
            {
                string key = keys[i];
                if (key != ValidateName)
                {
                    // Values are appended already URL-encoded, exactly as stored, with no
                    // separator between them.
                    BufferString.Append(cookies.Values[key]);
                }
            }
            BufferString.Append(ValidateKey);
            // Binding the signature to the client address and headers means a cookie copied to a
            // different client fails validation.
            BufferString.Append(HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"]);
            BufferString.Append(HttpContext.Current.Request.ServerVariables["HTTP_USER_AGENT"]);
            BufferString.Append(HttpContext.Current.Request.ServerVariables["HTTP_ACCEPT_LANGUAGE"]);
            // The MD5 hex digest has 32 characters; lowercasing it and taking 16 characters from
            // index 8 gives the 16-character value stored under ValidateName.
            return FormsAuthentication.HashPasswordForStoringInConfigFile(BufferString.ToString(), "MD5").ToLower().Substring(8, 16);
        }


        /// <summary>
        /// 验证Cookies是否合法
        /// </summary>
        /// <param name="cookies">要验证的Cookies</param>
        /// <returns></returns>
        private bool IsvalidCookies(HttpCookie cookies)
        {
            // A cookie with no signature subkey yields null here, and null never equals the
            // computed value, so it fails.
            string verifyValue = cookies.Values[ValidateName];

            StringBuilder BufferString = new StringBuilder();

            // Must build exactly the same text as GetVerifyValue; any change to one method has to
            // be made to the other or every cookie stops validating.
            string[] keys = cookies.Values.AllKeys;

            for (int i = 0; i < keys.Length; i++)
            {
                string key = keys[i];
                if (key != ValidateName)
                {
                    BufferString.Append(cookies.Values[key]);
                }
            }

            BufferString.Append(ValidateKey);
            BufferString.Append(HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"]);
            BufferString.Append(HttpContext.Current.Request.ServerVariables["HTTP_USER_AGENT"]);
            BufferString.Append(HttpContext.Current.Request.ServerVariables["HTTP_ACCEPT_LANGUAGE"]);


            string expectedValue = FormsAuthentication.HashPasswordForStoringInConfigFile(BufferString.ToString(), "MD5").ToLower().Substring(8, 16);

            // An ordinal comparison of the stored value with the freshly computed one; any change
            // to a value, to the client address, to a header or to ValidateKey makes it false.
            return string.Equals(verifyValue, expectedValue);
        }
    }
}
