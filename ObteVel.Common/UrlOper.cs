/*
 * Static helpers for URL strings: Base64-wrapping a URL, appending or overwriting query
 * parameters, splitting a URL into its base and parameters, deriving domain and subdomain from a
 * host, and reading one parameter value. The methods share no state beyond the UTF-8 encoding.
 * Base64Decode relies on IsBase64 to decide whether to decode at all. The shorter GetQueryString
 * overloads delegate to the three-argument one. AddParam and the one-argument GetQueryString read
 * HttpContext.Current, so they need a current web request.
 */
using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Web;
using System.Text;

namespace ObteVel.Common
{
    /// <summary>
    /// 对Url进行各种操作的类（如截取特定字符串,获取查询字符串,获取查询参数，更新查询字符串的值等)
    /// </summary>
    public class UrlOper
    {
        static Encoding _utf8Encoding = Encoding.UTF8;

        /// <summary>
        /// Base64编码
        /// </summary>
        /// <param name="sourceUrl">需要编码的URL</param>
        public static string Base64Encode(string sourceUrl)
        {
            // The URL is percent-encoded before Base64, so the bytes are ASCII; Base64Decode
            // undoes the steps in reverse order.
            string encodedUrl = HttpUtility.UrlEncode(sourceUrl);
            encodedUrl = Convert.ToBase64String(_utf8Encoding.GetBytes(encodedUrl));
            return encodedUrl;
        }

        /// <summary>
        /// Base64解码
        /// </summary>
        public static string Base64Decode(string eStr)
        {
            // Input that fails the Base64 check is returned unchanged, so a plain URL passes
            // straight through.
            if (!IsBase64(eStr))
            {
                return eStr;
            }
            byte[] outputb = Convert.FromBase64String(eStr);
            string result = _utf8Encoding.GetString(outputb);
            result = HttpUtility.UrlDecode(result);
            return result;
        }


        /// <summary>
        /// 验证是否Base64字符串
        /// </summary>
        public static bool IsBase64(string eStr)
        {
            // Base64 length is always a multiple of 4, so "abc" is rejected without running the
            // regex; a null argument throws here.
            if (eStr.Length % 4 != 0)
            {
                return false;
            }
            if (!System.Text.RegularExpressions.Regex.IsMatch(eStr,
            "^[A-Za-z0-9\\+\\/]*={0,2}$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 增加参数
        /// </summary>
        /// <param name="url">Url</param>
        /// <param name="paramName">参数名称</param>
        /// <param name="value">值</param>
        public static string AddParam(string url, string paramName, string value)
        {
            // The Uri constructor needs an absolute URL and throws otherwise; it is used only to
            // see whether a query already exists.
            Uri uri = new Uri(url);
            // Only the value is encoded; paramName is appended as given.
            string encodeParamValue = HttpContext.Current.Server.UrlEncode(value);
            if (string.IsNullOrEmpty(uri.Query))
            {
                return url + "?" + paramName + "=" + encodeParamValue;
            }
            return url + "&" + paramName + "=" + encodeParamValue;
        }

        /// <summary>
        /// 更新链接参数
        /// </summary>
        public static string UpdateParam(string url, string paramName, string value)
        {
            string convertPara = paramName + "=";
            // Prefixing "&" and turning "?" into "&" lets one search find the name at the start,
            // after "?" or after "&", so "id=" will not match inside "xid=". For "a.aspx?id=5&p=2"
            // and "id", the match in "&a.aspx&id=5&p=2" is at 7, which is where "id" starts in the
            // original url.
            int startIndex = ("&" + url.Replace('?', '&')).IndexOf("&" + convertPara); // 参数名前须是开头、?或&
            if (startIndex == -1)
            {
                return url; // 链接中没有该参数
            }
            // Now points at the value: 7 + 3 = 10, the "5" in the example.
            startIndex += convertPara.Length;
            int endIndex = url.IndexOf('&', startIndex);
            if (endIndex != -1)
            {
                // Only the first occurrence is replaced, and the new value is inserted without
                // encoding.
                url = url.Remove(startIndex, endIndex - startIndex);
                url = url.Insert(startIndex, value);
            }
            else
            {
                // For the last parameter everything to the end of the string is replaced,
                // including any fragment.
                url = url.Remove(startIndex, url.Length - startIndex);
                url += value;
            }
            return url;
        }

        /// <summary>
        /// 获取域名
        /// </summary>
        public static void GetDomain(string fromUrl, out string domain, out string subDomain)
        {
            UriBuilder urlbuilder;
            string httpUrlForBuilder;

            domain = "";
            subDomain = "";

            try
            {
                if (fromUrl.IndexOf("://") > -1)
                {
                    // Without the scheme, UriBuilder treats the text as a host and supplies its
                    // default scheme.
                    fromUrl = fromUrl.Substring(fromUrl.IndexOf("://") + 3); // 去掉协议头，按主机名解析
                }
                urlbuilder = new UriBuilder(fromUrl);

                httpUrlForBuilder = urlbuilder.ToString();
                Uri httpUrl = new Uri(httpUrlForBuilder);

                if (httpUrl.IsFile || !httpUrl.IsWellFormedOriginalString())
                {
                    subDomain = domain = "localhost";
                    return;
                }

                // Authority keeps a non-default port, e.g. "example.com:8080".
                string str = httpUrl.Authority;
                string[] sArray = httpUrl.Authority.Split('.');
                // A two-label host such as "example.com" gets a leading dot so that cutting at the
                // first dot keeps it whole; "news.example.com" gives domain "example.com" and
                // subDomain "news.example.com". Only the first label is ever dropped.
                if (sArray.Length == 2)
                {
                    str = "." + str;
                }

                int beginIndex = str.IndexOf('.');
                domain = str.Substring(beginIndex + 1, str.Length - beginIndex - 1).Replace("www.", "");
                subDomain = str.Replace("www.", "");

                // A single-label host such as "server" maps to "localhost".
                if (sArray.Length < 2)
                {
                    domain = "localhost";
                    subDomain = "localhost";
                }
            }
            catch
            {
                // Any exception, including from a null fromUrl, yields "localhost" for both
                // outputs.
                subDomain = domain = "localhost";
            }
        }

        /// <summary>
        /// 得到URL中的相关属性
        /// </summary>
        /// <param name="url">URL</param>
        public static void ParseUrl(string url, out string baseUrl, out NameValueCollection nvc)
        {
            if (url == null)
            {
                throw new ArgumentNullException("url");
            }
            nvc = new NameValueCollection();
            baseUrl = "";

            if (url == "")
            {
                return;
            }
            int questionMarkIndex = url.IndexOf('?');

            if (questionMarkIndex == -1)
            {
                baseUrl = url;
                return;
            }
            baseUrl = url.Substring(0, questionMarkIndex);

            if (questionMarkIndex == url.Length - 1)
            {
                return;
            }

            string strParam = url.Substring(questionMarkIndex + 1);
            // Pairs need a non-empty name and value, so "a=&b=2" yields only b; a value may
            // contain "=", as in "x=a=b".
            Regex re = new Regex(@"(^|&|\?)+([^&]+?)=([^&]+?)(?=&|$)", RegexOptions.Compiled);
            MatchCollection mc = re.Matches(strParam);

            foreach (Match m in mc)
            {
                // Names are lowercased but values stay undecoded; a repeated name adds another
                // value under the same key.
                nvc.Add(m.Result("$2").ToLower(), m.Result("$3"));
            }
        }

        /// <summary>
        /// 获取制定Url参数字符串值
        /// </summary>
        /// <param name="strParaName">要获取的参数</param>
        /// <param name="strUrl">Url地址</param>
        public static string GetQueryString(string strParaName, string strUrl)
        {
            return GetQueryString(strParaName, strUrl, '&');
        }

        /// <summary>
        /// 获取Url参数字符串值
        /// </summary>
        /// <param name="strParaName">要获取的参数</param>
        public static string GetQueryString(string strParaName)
        {
            // The query string keeps its leading "?", which the loop strips with TrimStart.
            return GetQueryString(strParaName, HttpContext.Current.Request.Url.Query, '&');
        }

        /// <summary>
        /// 获取制定Url参数字符串值
        /// </summary>
        /// <param name="strParaName">要获取的参数</param>
        /// <param name="strUrl">Url地址</param>
        /// <param name="splitChar">url中的分割符(一般为:&amp;)</param>
        public static string GetQueryString(string strParaName, string strUrl, char splitChar)
        {
            string[] strQueryArr = strUrl.Split(splitChar);

            for (int i = 0; i < strQueryArr.Length; i++)
            {
                // The name comparison is case-sensitive, and segments without "=" are skipped.
                if (strQueryArr[i].Split('=')[0].TrimStart('?') != strParaName || strQueryArr[i].IndexOf('=') < 0)
                {
                    continue;
                }
                // The first match wins and is decoded with code page 936, not the UTF-8 used by
                // the Base64 methods.
                return HttpUtility.UrlDecode(strQueryArr[i].Substring(strQueryArr[i].IndexOf('=') + 1), Encoding.GetEncoding(936));
            }
            return "";
        }
    }
}
