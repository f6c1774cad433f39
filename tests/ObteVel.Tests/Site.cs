/*
 * Test helpers for driving the site over HTTP as a desktop browser would. SiteFixture checks
 * whether the login page answers at BaseUrl and, if not, runs site.sh to start the site; it stops
 * the site on dispose only if it started it. Browser keeps cookies across requests and remembers
 * the last page, so a Get must come before a Post that sends back that page's hidden fields. Db
 * runs raw SQL on a new MySQL connection for each call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using MySqlConnector;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 站点：没有运行时用 site.sh 启动（测试结束后停止），测试经 HTTP 像浏览器一样使用它
    /// </summary>
    public class SiteFixture : IDisposable
    {
        public static readonly string BaseUrl = "http://localhost:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080");
        /// <summary>
        /// Lets Dispose leave a site alone if it was already running before the fixture was
        /// created.
        /// </summary>
        private readonly bool started;

        public SiteFixture()
        {
            if (!IsUp())
            {
                Run("start");
                started = true;
            }
        }

        public void Dispose()
        {
            if (started)
            {
                Run("stop");
            }
        }

        /// <summary>
        /// Any exception, such as a refused connection or the 10-second timeout, counts as down,
        /// and so does a non-2xx status.
        /// </summary>
        private static bool IsUp()
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    client.DefaultRequestHeaders.UserAgent.ParseAdd(Browser.UserAgent);
                    return client.GetAsync(BaseUrl + "/Login.aspx").Result.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>仓库根目录（site.sh 所在的目录）</summary>
        public static string RepositoryRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "site.sh")))
            {
                // BaseDirectory ends with '/', and GetDirectoryName on that would only drop the
                // slash. Trimming first makes each step climb one level, e.g. "/r/tests/bin/" goes
                // to "/r/tests".
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return dir;
        }

        private static void Run(string action)
        {
            var info = new ProcessStartInfo("bash", "site.sh " + action) { WorkingDirectory = RepositoryRoot(), UseShellExecute = false };
            using (Process process = Process.Start(info))
            {
                // Returns when the script exits or after 600000 ms (10 minutes), whichever comes
                // first.
                process.WaitForExit(600000);
            }
        }
    }

    /// <summary>
    /// Test classes marked [Collection("site")] share a single SiteFixture, so the site is checked
    /// and started once for all of them.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    /// <summary>
    /// 一个浏览器会话：带 Cookie，提交表单时带上页面的隐藏字段
    /// </summary>
    public class Browser
    {
        /// <summary>台式机浏览器的标识（登录页把手机浏览器送去手机登录页）</summary>
        public const string UserAgent = "Mozilla/5.0 (X11; Linux x86_64)";

        private readonly HttpClient client;

        public Browser(string host = null)
        {
            // The cookie container carries the session cookie from login into every later request.
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
            client.DefaultRequestHeaders.UserAgent.ParseAdd(UserAgent);
            if (host != null)
            {
                // Replaces the Host header while the connection still goes to BaseUrl.
                client.DefaultRequestHeaders.Host = host;
            }
        }

        /// <summary>在登录页用账号和密码登录，返回这个浏览器会话</summary>
        public static Browser LogIn(string page, string account, string password)
        {
            var browser = new Browser();
            // The Get fills Page with the login form, whose hidden fields the Post then sends
            // back.
            browser.Get(page);
            browser.Post(page, "txtUserName", account, "txtUserPassword", password, "btnLogin", "登录");
            return browser;
        }

        /// <summary>最后一次请求（跟随跳转后）的地址</summary>
        public Uri Url { get; private set; }

        /// <summary>当前页面；设为早先保存的页面时，Post 回发那个页面的表单</summary>
        public string Page { get; set; }

        public HttpStatusCode Status { get; private set; }

        public string Get(string path)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, SiteFixture.BaseUrl + path));
        }

        /// <summary>回发当前页面的表单：隐藏字段加上给出的字段</summary>
        public string Post(string path, params string[] fields)
        {
            // Only matches hidden inputs written in the exact order type, name, id, value, with
            // double quotes. A name that appears twice makes ToDictionary throw.
            var form = Regex.Matches(Page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            // fields are name/value pairs, and a given field overrides a hidden field with the
            // same name. An odd count throws IndexOutOfRangeException.
            for (int i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            return Send(new HttpRequestMessage(HttpMethod.Post, SiteFixture.BaseUrl + path) { Content = new FormUrlEncodedContent(form) });
        }

        /// <summary>页面弹出的消息</summary>
        public List<string> Alerts()
        {
            // Captures each double-quoted alert argument, including escaped characters, and
            // Regex.Unescape turns escapes such as \" and \n into the characters themselves.
            return Regex.Matches(Page, "alert\\(\"((?:[^\"\\\\]|\\\\.)*)\"\\)").Cast<Match>().Select(m => Regex.Unescape(m.Groups[1].Value)).ToList();
        }

        /// <summary>页面脚本要跳转到的地址</summary>
        public string ScriptRedirect()
        {
            Match m = Regex.Match(Page, "location\\.href=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        private string Send(HttpRequestMessage request)
        {
            // HttpClient follows redirects by default, so RequestMessage.RequestUri is the final
            // address after redirects.
            HttpResponseMessage response = client.SendAsync(request).Result;
            Status = response.StatusCode;
            Url = response.RequestMessage.RequestUri;
            // Each request replaces Page, so a Post uses the hidden fields of the newest page
            // unless Page is set back first.
            Page = response.Content.ReadAsStringAsync().Result;
            return Page;
        }
    }

    /// <summary>
    /// 站点数据库
    /// </summary>
    public static class Db
    {
        private static readonly string ConnectionString = "Server=127.0.0.1;Port=" + (Environment.GetEnvironmentVariable("DB_PORT") ?? "3307") + ";Database=obtevel;User ID=root;Password=;Character Set=utf8mb4";

        public static object Scalar(string sql)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                // Returns the first column of the first row, or null when there are no rows.
                return command.ExecuteScalar();
            }
        }

        public static long Long(string sql)
        {
            // A null result (no rows) becomes 0, while a DBNull value (SQL NULL) throws
            // InvalidCastException.
            return Convert.ToInt64(Scalar(sql));
        }

        public static int Execute(string sql)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                // Returns the number of affected rows.
                return command.ExecuteNonQuery();
            }
        }
    }
}
