/*
 * Checks the MivaNex domain licensing outside the web site: the root domain GetDomain takes from a
 * URL, the shape and domain dependence of the key from getLicenseKey, and which hosts DGLWebAuth
 * lets through.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using MivaNex;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 域名授权：根域名的取法，授权码的形式，未授权域名被拒绝
    /// </summary>
    public class MivaNexTests
    {
        [Fact]
        public void GetDomainKeepsTheRootDomain()
        {
            Assert.Equal("baidu.com", DGLUtility.GetDomain("http://www.baidu.com/##ssss"));
            Assert.Equal("example.com.cn", DGLUtility.GetDomain("http://a.b.example.com.cn/x"));
            Assert.Equal("localhost", DGLUtility.GetDomain("http://localhost:8080/Login.aspx"));
            // For an IP address only the last dot-separated part is expected, and text that is not
            // a URL gives an empty string.
            Assert.Equal("1", DGLUtility.GetDomain("http://127.0.0.1/Login.aspx"));
            Assert.Equal("", DGLUtility.GetDomain("not a url"));
        }

        [Fact]
        public void LicenseKeyIsFiveGroupsAndDependsOnTheDomain()
        {
            string first = new DGLCore { DomainName = "first.invalid" }.getLicenseKey();
            Assert.Matches(new Regex("^[0-9A-Za-z]{5}(-[0-9A-Za-z]{5}){4}$"), first);
            Assert.Equal(first, new DGLCore { DomainName = "first.invalid" }.getLicenseKey());
            Assert.NotEqual(first, new DGLCore { DomainName = "second.invalid" }.getLicenseKey());
        }

        [Theory]
        [InlineData("http://localhost/Login.aspx", 200)]
        [InlineData("http://shop.example.invalid/Login.aspx", 403)]
        public void UnlicensedDomainIsRefused(string url, int status)
        {
            // Output goes to a StringWriter so the status code can be read after the check.
            var response = new HttpResponse(new StringWriter());
            var context = new HttpContext(new HttpRequest("Login.aspx", url, ""), response);
            try
            {
                new DGLWebAuth(context);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Ending a System.Web response raises ThreadAbortException; ResetAbort cancels it
                // so the assert runs.
                System.Threading.Thread.ResetAbort();
            }
            Assert.Equal(status, response.StatusCode);
        }
    }
}
