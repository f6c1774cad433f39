/*
 * Sends one synchronous HTTP request and returns the full response body read as UTF-8, whatever
 * charset the server declares.
 */
using System.IO;
using System.Net;
using System.Text;

namespace ObteVel.Common
{
    /// <summary>
    /// HTTP请求工具
    /// </summary>
    public class HttpWebUtility
    {
        /// <summary>
        /// 以UTF-8编码发送HTTP请求并返回响应内容
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="contentType">请求的Content-Type</param>
        /// <param name="requestString">请求参数；GET时附加到地址的查询字符串，其他方法时作为请求正文</param>
        /// <param name="timeout">超时（毫秒）</param>
        /// <param name="method">请求方法，如 POST、GET</param>
        /// <returns>UTF-8解码的响应内容</returns>
        public static string WebRequestUTF8(string url, string contentType, string requestString, int timeout, string method)
        {
            // A null or empty method counts as GET, and the comparison ignores case, so "get" is
            // GET too.
            bool isGet = string.IsNullOrEmpty(method) || method.ToUpperInvariant() == "GET";
            if (isGet && !string.IsNullOrEmpty(requestString))
            {
                // "a.aspx?x=1" plus "y=2" becomes "a.aspx?x=1&y=2"; when there is no ?, one is
                // added before the parameters.
                url += (url.IndexOf('?') >= 0 ? "&" : "?") + requestString;
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = isGet ? "GET" : method.ToUpperInvariant();
            request.Timeout = timeout;
            // The same millisecond value bounds both getting the response and each read or write
            // on the stream.
            request.ReadWriteTimeout = timeout;

            if (!isGet)
            {
                byte[] data = Encoding.UTF8.GetBytes(requestString ?? string.Empty);
                request.ContentType = contentType;
                // Content length is set before the request stream is opened; a null body sends
                // zero bytes.
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }

            // GetResponse throws WebException for error status codes and timeouts, so callers get
            // an exception instead of an error page body.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
