/*
 * xUnit tests drive the proxy, phone and operator login pages through Browser and check alert
 * texts, script redirects, final paths, status codes and rows read through Db. The "site"
 * collection keeps these tests from running in parallel with others in that collection, since they
 * share the site and its database. Each lockout test uses its own fresh Browser.
 */
using System;
using System.Net;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 代理、手机、操作员登录与退出，错误页与根页面
    /// </summary>
    [Collection("site")]
    public class LoginTests
    {
        [Fact]
        public void ProxyLogsInReachesTheHomeAndLogsOut()
        {
            // The OperateRecord count is taken before and after, so the check holds whatever
            // earlier runs left. A successful login must add exactly one row.
            object before = Db.Scalar("select count(*) from OperateRecord where userId = 1 and operateType = '登录'");
            Browser browser = Browser.LogIn("/Login.aspx", "agent01", "agent123");
            Assert.Equal("/HomePage.aspx", browser.ScriptRedirect());
            Assert.Equal(Convert.ToInt64(before) + 1, Convert.ToInt64(Db.Scalar("select count(*) from OperateRecord where userId = 1 and operateType = '登录'")));

            browser.Get("/HomePage.aspx");
            Assert.Contains("SysRoot/Top.aspx", browser.Page);
            browser.Get("/SysRoot/Top.aspx");
            Assert.EndsWith("/SysRoot/Top.aspx", browser.Url.AbsolutePath);

            // After logout, asking for a protected page ends on the login page.
            browser.Get("/LoginOut.aspx");
            browser.Get("/SysRoot/Top.aspx");
            Assert.Equal("/Login.aspx", browser.Url.AbsolutePath);
        }

        /// <summary>
        /// Four wrong passwords each bring the same alert and leave the login button on the page.
        /// The fifth brings the lock alert and removes the button.
        /// </summary>
        [Fact]
        public void FifthWrongPasswordLocksTheForm()
        {
            var browser = new Browser();
            browser.Get("/Login.aspx");
            for (int i = 1; i <= 4; i++)
            {
                browser.Post("/Login.aspx", "txtUserName", "agent01", "txtUserPassword", "wrong" + i, "btnLogin", "登录");
                Assert.Equal(new[] { "账号或者密码错误，请重新输入!" }, browser.Alerts());
                Assert.Contains("btnLogin", browser.Page);
            }
            browser.Post("/Login.aspx", "txtUserName", "agent01", "txtUserPassword", "wrong5", "btnLogin", "登录");
            Assert.Equal(new[] { "密码输入错误次数太多,请联系管理员解除登陆限制!" }, browser.Alerts());
            Assert.DoesNotContain("btnLogin", browser.Page);
        }

        /// <summary>
        /// This runs once for the desktop page and once for the phone page. Each Post follows a Get
        /// of the same page, and after five failures even the right password is refused with no
        /// redirect.
        /// </summary>
        [Theory]
        [InlineData("/Login.aspx")]
        [InlineData("/MLogin.aspx")]
        public void RightPasswordAfterTheLockIsStillRefused(string page)
        {
            var browser = new Browser();
            for (int i = 1; i <= 5; i++)
            {
                browser.Get(page);
                browser.Post(page, "txtUserName", "agent01", "txtUserPassword", "wrong" + i, "btnLogin", "登录");
            }
            browser.Get(page);
            browser.Post(page, "txtUserName", "agent01", "txtUserPassword", "agent123", "btnLogin", "登录");
            Assert.Equal(new[] { "密码输入错误次数太多,请联系管理员解除登陆限制!" }, browser.Alerts());
            Assert.Null(browser.ScriptRedirect());
        }

        [Fact]
        public void EmptyFieldIsRefused()
        {
            Browser browser = Browser.LogIn("/Login.aspx", "agent01", "");
            Assert.Equal(new[] { "用户名及密码不能为空!" }, browser.Alerts());
            Assert.Null(browser.ScriptRedirect());
        }

        [Fact]
        public void FrozenProxyIsNotLetIn()
        {
            // The account is frozen (freezeState 1). "insert ignore" lets the test run again
            // without failing on a duplicate account.
            Db.Execute("insert ignore into Proxy(account, password, belongsAgent, ProxyLevel, freezeState) values ('frozen01', md5('frozen123'), 1, 2, 1)");
            Browser browser = Browser.LogIn("/Login.aspx", "frozen01", "frozen123");
            Assert.Equal(new[] { "该账号未开通上网权限！" }, browser.Alerts());
            browser.Get("/SysRoot/Top.aspx");
            Assert.Equal("/Login.aspx", browser.Url.AbsolutePath);
        }

        [Fact]
        public void PhoneLogsInAndOut()
        {
            Browser browser = Browser.LogIn("/MLogin.aspx", "agent01", "agent123");
            Assert.Equal("/MSysRoot/Index.aspx", browser.ScriptRedirect());
            browser.Get("/MSysRoot/Index.aspx");
            Assert.Equal("/MSysRoot/Index.aspx", browser.Url.AbsolutePath);
            browser.Get("/MLoginOut.aspx");
            Assert.Equal("/MLogin.aspx", browser.Url.AbsolutePath);
            browser.Get("/MSysRoot/Index.aspx");
            Assert.Equal("/MLogin.aspx", browser.Url.AbsolutePath);
        }

        [Fact]
        public void OperatorLogsInAndOut()
        {
            // The failed LogIn is the first attempt, and the loop adds four more for five in all.
            // The same Browser is then refused even with the right password, while a new Browser
            // logs in.
            Browser wrong = Browser.LogIn("/OpLogin.aspx", "op01", "agent123");
            Assert.Equal(new[] { "用户名或密码错误" }, wrong.Alerts());
            for (int i = 2; i <= 5; i++)
            {
                wrong.Post("/OpLogin.aspx", "txtUserName", "op01", "txtUserPassword", "wrong" + i, "btnLogin", "登录");
            }
            Assert.Equal(new[] { "您连续5次输入错误超过，请稍候再登陆" }, wrong.Alerts());
            Assert.DoesNotContain("btnLogin", wrong.Page);
            wrong.Get("/OpLogin.aspx");
            wrong.Post("/OpLogin.aspx", "txtUserName", "op01", "txtUserPassword", "op123", "btnLogin", "登录");
            Assert.Equal(new[] { "您连续5次输入错误超过，请稍候再登陆" }, wrong.Alerts());

            Browser browser = Browser.LogIn("/OpLogin.aspx", "op01", "op123");
            // The operator redirect is relative, with no leading slash, unlike the proxy and phone
            // redirects.
            Assert.Equal("admin/index.aspx", browser.ScriptRedirect());
            browser.Get("/admin/index.aspx");
            Assert.Contains("OpRoot/main.aspx", browser.Page);
            browser.Get("/OpRoot/top.aspx");
            // The top frame shows the operator together with the agent it belongs to.
            Assert.Contains("op01（代理 agent01）", browser.Page);

            browser.Get("/OpLoginOut.aspx");
            browser.Get("/OpRoot/top.aspx");
            Assert.Equal("/OpLogin.aspx", browser.Url.AbsolutePath);
        }

        [Fact]
        public void ErrorAndRootPagesOpen()
        {
            // Both pages open without any login.
            var browser = new Browser();
            browser.Get("/ErrorPage.aspx");
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.Contains("id=\"backBtn\" href=\"Login.aspx\"", browser.Page);
            browser.Get("/Main.aspx");
            Assert.Contains("Login.aspx", browser.Page);
        }

        [Fact]
        public void UnlicensedDomainIsRefusedAtLogin()
        {
            // A Browser built with a host string outside the licensed domains gets 403 and the
            // refusal text on the login page.
            var browser = new Browser("shop.example.com:8080");
            browser.Get("/Login.aspx");
            Assert.Equal(HttpStatusCode.Forbidden, browser.Status);
            Assert.Contains("域名未授权", browser.Page);
        }
    }
}
