/*
 * Drives the proxy web site end to end through the Browser helper and checks the outcome in the
 * database through Db. Most tests seed their own proxy, member or records under names made unique
 * by a GUID fragment, then log in, post forms, and compare alerts, script redirects, page markup
 * and table rows. The marquee tests cover the desktop and phone send pages, the phone list's
 * paging, and the balance checks. The remaining tests log in as the seeded top proxy agent01 to
 * use the flag, password-freeze and feedback pages, and check the game statistics lookup and the
 * test page. Because a Post is built on the page the Browser currently holds, most posts follow a
 * Get of the same page.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 跑马灯广告，手机版发送广告与广告记录，总代理的工具（授权、密码冻结、反馈、炸金花统计、测试页）
    /// </summary>
    [Collection("site")]
    public class MarqueeToolsTests
    {
        // 种子中的跑马灯单价（SystemSet MarqueePrice）
        private const long Price = 1000;
        /// <summary>
        /// Phone pages sit inside a master page, so ASP.NET prefixes their posted field names with
        /// this content-placeholder path; the fields are only bound when the prefix is present.
        /// </summary>
        private const string M = "ctl00$ContentPlaceHolder1$";

        /// <summary>
        /// Appends the first 8 hex digits of a new GUID, e.g. "t11p" + "3f2a9c1b". This keeps
        /// repeated runs against the same database from clashing on account or user names.
        /// </summary>
        private static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>新建一个总代理下的代理（密码 pw123456），返回其ID与账号</summary>
        private static int NewProxy(long score, out string account)
        {
            account = Unique("t11p");
            // Stores both passwords as md5 hashes, which the later logins with "pw123456" rely on.
            // The new proxy gets belongsAgent 1 and ProxyLevel 2, and the score is the balance
            // that the marquee tests spend.
            Db.Execute("insert into Proxy(account, password, bankPassword, belongsAgent, ProxyLevel, score) values ('" + account + "', md5('pw123456'), md5('bk123456'), 1, 2, " + score + ")");
            // The ID is read back by the account, which Unique makes distinct.
            return Convert.ToInt32(Db.Scalar("select ProxyID from Proxy where account = '" + account + "'"));
        }

        /// <summary>
        /// Creates a member under the given proxy with password "m123456" and returns its UserID,
        /// looked up again by the unique name.
        /// </summary>
        private static int NewMember(int proxyId, out string name)
        {
            name = Unique("t11m");
            Db.Execute("insert into Members(UserName, Password, belongsAgent) values ('" + name + "', md5('m123456'), " + proxyId + ")");
            return Convert.ToInt32(Db.Scalar("select UserID from Members where UserName = '" + name + "'"));
        }


        /// <summary>
        /// Counts data rows by their opening "&lt;tr&gt;&lt;td&gt;" markup, so header rows and rows
        /// rendered with other markup are not counted.
        /// </summary>
        private static int Rows(Browser browser)
        {
            return Regex.Matches(browser.Page, "<tr><td>").Count;
        }

        private static bool Checked(Browser browser, string id)
        {
            // Matches the exact attribute order in which an ASP.NET CheckBox renders when it is
            // ticked; an unticked box has no checked attribute, so the result is false.
            return Regex.IsMatch(browser.Page, "id=\"" + id + "\" type=\"checkbox\" name=\"" + id + "\" checked=\"checked\"");
        }

        [Fact]
        public void ProxySendsAPaidMarquee()
        {
            string account;
            // Balance 10000 covers the three sends below at 1000 each.
            int proxyId = NewProxy(10000, out account);
            Browser browser = Browser.LogIn("/Login.aspx", account, "pw123456");
            browser.Get("/SysRoot/MarqueeManager.aspx");
            // The unit price is shown with a thousands separator.
            Assert.Contains("<span id=\"txtSendPrice\">1,000</span>", browser.Page);

            string content = Unique("广告");
            // Three sends at the seeded price of 1000 cost 3000 in total.
            browser.Post("/SysRoot/MarqueeManager.aspx", "txtSendCounts", "3", "txtContent", content, "hdTextColor1", "f00", "btnSubmit", "发送");
            Assert.Equal(new[] { "广告发送成功。" }, browser.Alerts());
            Assert.Equal("/SysRoot/MarqueeManager.aspx", browser.ScriptRedirect());
            // 10000 − 3 × 1000 = 7000 remains.
            Assert.Equal(10000 - 3 * Price, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            // The message row stores count, unit price and total, here "3|1000|3000".
            Assert.Equal("3|" + Price + "|" + 3 * Price, Db.Scalar("select concat(SendCounts, '|', Price, '|', TotalPrice) from ProxyMarqueeMsg where createUserId = " + proxyId + " and Content = '" + content + "'"));
            // Exactly one operation-log row mentioning the marquee is written for the send.
            Assert.Equal(1L, Db.Long("select count(*) from OperateRecord where userId = " + proxyId + " and operateType = '其他操作' and operateContent like '%跑马灯%'"));
        }

        [Fact]
        public void MarqueeRefusesBadCountsLongTextAndAShortBalance()
        {
            string account;
            // A balance of 1500 is enough for one send but not for two.
            int proxyId = NewProxy(Price + 500, out account);
            Browser browser = Browser.LogIn("/Login.aspx", account, "pw123456");
            // An empty value, zero, a value above 15, a decimal and a non-number all get the same
            // alert, so only whole numbers 1 to 15 pass.
            foreach (string count in new[] { "", "0", "16", "1.5", "x" })
            {
                // Reloads the form before each attempt so the post carries fresh page fields
                // instead of the alert response.
                browser.Get("/SysRoot/MarqueeManager.aspx");
                browser.Post("/SysRoot/MarqueeManager.aspx", "txtSendCounts", count, "txtContent", "hello", "btnSubmit", "发送");
                Assert.Equal(new[] { "发送次数只能为1-15之间的数字！" }, browser.Alerts());
            }
            // A single space is treated like empty content, and 41 characters exceed the
            // 40-character limit.
            foreach (string content in new[] { " ", new string('字', 41) })
            {
                browser.Get("/SysRoot/MarqueeManager.aspx");
                browser.Post("/SysRoot/MarqueeManager.aspx", "txtSendCounts", "1", "txtContent", content, "btnSubmit", "发送");
                Assert.Equal(new[] { "消息内容填写错误，消息长度必须在1-40之间。" }, browser.Alerts());
            }
            // 价格 × 次数超过余额
            browser.Get("/SysRoot/MarqueeManager.aspx");
            // 2 × 1000 = 2000 exceeds the 1500 balance.
            browser.Post("/SysRoot/MarqueeManager.aspx", "txtSendCounts", "2", "txtContent", "hello", "btnSubmit", "发送");
            Assert.Equal(new[] { "您的余额不足，发送失败。" }, browser.Alerts());

            // 登录后余额已减少：页面按登录时的余额放行，存储过程不扣成负数
            Db.Execute("update Proxy set score = " + (Price - 1) + " where ProxyID = " + proxyId);
            browser.Get("/SysRoot/MarqueeManager.aspx");
            browser.Post("/SysRoot/MarqueeManager.aspx", "txtSendCounts", "1", "txtContent", "hello", "btnSubmit", "发送");
            // This alert text differs from the page's own balance alert, which tells the two
            // refusal paths apart.
            Assert.Equal(new[] { "发送失败：您的余额不足" }, browser.Alerts());
            // The balance stays at 999 and no message row is created.
            Assert.Equal(Price - 1, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(0L, Db.Long("select count(*) from ProxyMarqueeMsg where createUserId = " + proxyId));
        }

        [Fact]
        public void PhoneProxySendsAMarqueeAndPagesItsList()
        {
            string account, other;
            int proxyId = NewProxy(5000, out account);
            // This second proxy has no balance; it only owns one message that must not appear in
            // the first proxy's list.
            int otherId = NewProxy(0, out other);
            Browser browser = Browser.LogIn("/MLogin.aspx", account, "pw123456");
            browser.Get("/MSysRoot/MarqueeManager.aspx");
            // The phone page shows the same formatted price.
            Assert.Contains(">1,000</span>", browser.Page);

            string content = Unique("手机广告");
            browser.Post("/MSysRoot/MarqueeManager.aspx", M + "txtSendCounts", "2", M + "txtContent", content, M + "btnSubmit", "发送");
            Assert.Equal(new[] { "广告发送成功。" }, browser.Alerts());
            Assert.Equal("/MSysRoot/MarqueeManager.aspx", browser.ScriptRedirect());
            // 5000 − 2 × 1000 = 3000 remains.
            Assert.Equal(5000 - 2 * Price, Db.Long("select score from Proxy where ProxyID = " + proxyId));

            // 再有 11 条较早的广告、另一个代理的 1 条：每页 10 条，最新在前，只列自己的
            for (int i = 1; i <= 11; i++)
            {
                // The old rows are i hours older, so the new send sorts first. With 12 own rows
                // and 10 per page, page 1 holds the new row plus old1 to old9, and old10 and old11
                // fall to page 2.
                Db.Execute("insert into ProxyMarqueeMsg(Content, SendCounts, Price, TotalPrice, createUserId, createtime) values ('old" + i + "', 1, 1000, 1000, " + proxyId + ", now() - interval " + i + " hour)");
            }
            Db.Execute("insert into ProxyMarqueeMsg(Content, SendCounts, Price, TotalPrice, createUserId) values ('" + other + "', 1, 1000, 1000, " + otherId + ")");
            browser.Get("/MSysRoot/MarqueeList.aspx");
            Assert.Equal(10, Rows(browser));
            Assert.Contains("<td>" + content + "</td><td>2</td>", browser.Page);
            // Newest first: the new content appears before old1.
            Assert.True(browser.Page.IndexOf(content) < browser.Page.IndexOf("old1<"));
            Assert.DoesNotContain("old10<", browser.Page);
            Assert.DoesNotContain(other, browser.Page);

            // Takes the pager's postback target from its __doPostBack call, whose quote may be raw
            // or HTML-encoded as &#39;. The group captures the control name up to "anpDataPager".
            string target = Regex.Match(browser.Page, "__doPostBack\\((?:'|&#39;)([^'&]*anpDataPager)").Groups[1].Value;
            // The event argument is the page number to show.
            browser.Post("/MSysRoot/MarqueeList.aspx", "__EVENTTARGET", target, "__EVENTARGUMENT", "2");
            Assert.Equal(2, Rows(browser));
            Assert.Contains("old10<", browser.Page);
            Assert.Contains("old11<", browser.Page);
        }

        [Fact]
        public void PhoneMarqueeRefusesABadCountALongTextAndAShortBalance()
        {
            string account;
            // The balance equals exactly one send.
            int proxyId = NewProxy(Price, out account);
            Browser browser = Browser.LogIn("/MLogin.aspx", account, "pw123456");
            // The phone page demands a number greater than 0, so "2.0", empty, zero and negative
            // values are refused.
            foreach (string count in new[] { "0", "-1", "2.0", "" })
            {
                browser.Get("/MSysRoot/MarqueeManager.aspx");
                browser.Post("/MSysRoot/MarqueeManager.aspx", M + "txtSendCounts", count, M + "txtContent", "hello", M + "btnSubmit", "发送");
                Assert.Equal(new[] { "发送次数只能为大于0的数字！" }, browser.Alerts());
            }
            browser.Get("/MSysRoot/MarqueeManager.aspx");
            // 57 characters exceed the phone limit of 56.
            browser.Post("/MSysRoot/MarqueeManager.aspx", M + "txtSendCounts", "1", M + "txtContent", new string('字', 57), M + "btnSubmit", "发送");
            Assert.Equal(new[] { "消息内容填写错误，字符数必须在 1-56。" }, browser.Alerts());
            browser.Get("/MSysRoot/MarqueeManager.aspx");
            browser.Post("/MSysRoot/MarqueeManager.aspx", M + "txtSendCounts", "2", M + "txtContent", "hello", M + "btnSubmit", "发送");
            Assert.Equal(new[] { "您的余额不足，发送失败。" }, browser.Alerts());
            // 价格 × 次数超出 int 的范围
            browser.Get("/MSysRoot/MarqueeManager.aspx");
            // 4294967 × 1000 = 4,294,967,000, which is above Int32's maximum of 2,147,483,647 and
            // wraps to −296 in 32-bit arithmetic; the expected response is still the balance
            // refusal.
            browser.Post("/MSysRoot/MarqueeManager.aspx", M + "txtSendCounts", "4294967", M + "txtContent", "hello", M + "btnSubmit", "发送");
            Assert.Equal(new[] { "您的余额不足，发送失败。" }, browser.Alerts());
            // Neither refusal spent anything or wrote a message row.
            Assert.Equal(Price, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(0L, Db.Long("select count(*) from ProxyMarqueeMsg where createUserId = " + proxyId));
        }

        [Fact]
        public void MarqueeFormPostedAfterTheSiteRestartedChecksThePrice()
        {
            string account;
            // A balance of 999 is below one send's price.
            NewProxy(Price - 1, out account);
            Browser browser = Browser.LogIn("/Login.aspx", account, "pw123456");
            browser.Get("/SysRoot/MarqueeManager.aspx");
            // Keeps the markup of both forms from before the restart so they can be posted later.
            string desktop = browser.Page;
            browser.Get("/MSysRoot/MarqueeManager.aspx");
            string phone = browser.Page;

            // 站点重启（Web.config 改动）：会话丢失，重新登录后在早先打开的页面上发送
            File.SetLastWriteTime(Path.Combine(SiteFixture.RepositoryRoot(), "ObteVel.QPProxyWeb/src/Web.config"), DateTime.Now);
            // Polls up to 20 times, 500 ms apart, until the phone home page redirects to the phone
            // login, which shows the old session has gone.
            for (int i = 0; i < 20 && browser.Url.AbsolutePath != "/MLogin.aspx"; i++)
            {
                Thread.Sleep(500);
                browser.Get("/MSysRoot/Index.aspx");
            }
            browser.Get("/Login.aspx");
            browser.Post("/Login.aspx", "txtUserName", account, "txtUserPassword", "pw123456", "btnLogin", "登录");

            // Restores the saved desktop form so the post uses its pre-restart fields.
            browser.Page = desktop;
            browser.Post("/SysRoot/MarqueeManager.aspx", "txtSendCounts", "1", "txtContent", "hello", "btnSubmit", "发送");
            // Even on the stale form the price is applied, and 1 × 1000 against 999 is refused.
            Assert.Equal(new[] { "您的余额不足，发送失败。" }, browser.Alerts());
            browser.Page = phone;
            browser.Post("/MSysRoot/MarqueeManager.aspx", M + "txtSendCounts", "1", M + "txtContent", "hello", M + "btnSubmit", "发送");
            Assert.Equal(new[] { "您的余额不足，发送失败。" }, browser.Alerts());
        }

        [Fact]
        public void PhoneMasterPageShowsTodaysMembersAndOrders()
        {
            string account, name;
            int proxyId = NewProxy(0, out account);
            // This member is registered now and counts as today's registration; the one inserted
            // next is two days old and does not count.
            int userId = NewMember(proxyId, out name);
            Db.Execute("insert into Members(UserName, belongsAgent, RegisterDate) values ('" + Unique("t11y") + "', " + proxyId + ", now() - interval 2 day)");
            // Three orders of type 200 (two with status 1, one with status 0) and one of type 201
            // with status 0.
            Db.Execute("insert into PayOrder(UserId, ProxyId, OrderType, OrderStatus) values (" + userId + ", " + proxyId + ", 200, 1), (" + userId + ", " + proxyId + ", 200, 0), "
                + "(" + userId + ", " + proxyId + ", 200, 1), (" + userId + ", " + proxyId + ", 201, 0)");
            Browser browser = Browser.LogIn("/MLogin.aspx", account, "pw123456");
            browser.Get("/MSysRoot/MarqueeList.aspx");
            // A 200 response shows the master page's counters render without error.
            Assert.Equal(System.Net.HttpStatusCode.OK, browser.Status);
            Assert.Contains("<span id=\"ctl00_spanMemberReg\">1</span>", browser.Page);
            // spanMemberRecharge counts the three type-200 orders and spanMemberWithdraw counts
            // the single type-201 order.
            Assert.Contains("<span id=\"ctl00_spanMemberRecharge\">3</span>", browser.Page);
            Assert.Contains("<span id=\"ctl00_spanMemberWithdraw\">1</span>", browser.Page);
            Assert.Contains("<span id=\"ctl00_lblOrder2\">2</span>", browser.Page);
            // 2 of the 3 type-200 orders have status 1: 2 / 3 = 66.67%. The type-201 order's 0 of
            // 1 gives 0%.
            Assert.Contains("<span id=\"ctl00_spanMemberOrder\">66.67%</span>", browser.Page);
            Assert.Contains("<span id=\"ctl00_spanMemberWithdrawOrder\">0%</span>", browser.Page);
        }

        [Fact]
        public void TopProxySetsAProxysFlags()
        {
            string account;
            int proxyId = NewProxy(0, out account);
            // agent01 is the seeded top proxy; the test does not create it.
            Browser browser = Browser.LogIn("/Login.aspx", "agent01", "agent123");
            browser.Get("/SysRoot/shouquan.aspx");
            browser.Post("/SysRoot/shouquan.aspx", "TextBox1", proxyId.ToString(), "Button1", "按ID查询");
            // "有效 查询" marks a proxy the lookup found.
            Assert.Contains("有效 查询", browser.Page);
            Assert.False(Checked(browser, "CheckBox1"));

            // CheckBox1 saves the proxy's kz flag, and CheckBox2 and CheckBox3 save ProxySwitch
            // rows 1 and 2. CheckBox3 is left out, so switch 2 becomes 0.
            browser.Post("/SysRoot/shouquan.aspx", "TextBox1", proxyId.ToString(), "CheckBox1", "on", "CheckBox2", "on", "Button2", "保存控制与开关");
            // ProxySwitch is read by SwitchID only, so the switches are shared rather than per
            // proxy.
            Assert.Equal("1|1|0", Db.Scalar("select concat(p.kz, '|', (select m_bool from ProxySwitch where SwitchID = 1), '|', (select m_bool from ProxySwitch where SwitchID = 2)) from Proxy p where p.ProxyID = " + proxyId));
            Assert.True(Checked(browser, "CheckBox1") && Checked(browser, "CheckBox2") && !Checked(browser, "CheckBox3"));

            // Each save posts the full set of ticked boxes, as a browser would submit them.
            browser.Post("/SysRoot/shouquan.aspx", "TextBox1", proxyId.ToString(), "CheckBox1", "on", "CheckBox2", "on", "CheckBox4", "on", "Button4", "保存授权");
            browser.Post("/SysRoot/shouquan.aspx", "TextBox1", proxyId.ToString(), "CheckBox1", "on", "CheckBox2", "on", "CheckBox4", "on", "CheckBox5", "on", "Button3", "保存冻结");
            // Button4 saved authority and Button3 saved freezeState, and both read back as 1.
            Assert.Equal("1|1", Db.Scalar("select concat(authority, '|', freezeState) from Proxy where ProxyID = " + proxyId));
            Assert.True(Checked(browser, "CheckBox4") && Checked(browser, "CheckBox5"));

            // 按账号查询读回同样的标志；开关1、2 关掉
            browser.Post("/SysRoot/shouquan.aspx", "TextBox1", account, "Button5", "按账号查询");
            Assert.Contains("有效 查询", browser.Page);
            Assert.True(Checked(browser, "CheckBox1") && Checked(browser, "CheckBox4") && Checked(browser, "CheckBox5"));
            // Only CheckBox1 is ticked, so switches 1 and 2 are turned off while kz stays on.
            browser.Post("/SysRoot/shouquan.aspx", "TextBox1", account, "CheckBox1", "on", "Button2", "保存控制与开关");
            Assert.Contains("有效 查询", browser.Page);
            Assert.Equal(0L, Db.Long("select sum(m_bool) from ProxySwitch where SwitchID in (1, 2)"));
        }

        [Fact]
        public void FlagsPageTellsAnUnknownOrBadProxyAndAdmitsOnlyTheTopProxy()
        {
            Browser browser = Browser.LogIn("/Login.aspx", "agent01", "agent123");
            browser.Get("/SysRoot/shouquan.aspx");
            // An unknown numeric ID shows "无效" in Label7.
            browser.Post("/SysRoot/shouquan.aspx", "TextBox1", "999999", "Button1", "按ID查询");
            Assert.Contains("id=\"Label7\">无效<", browser.Page);
            browser.Post("/SysRoot/shouquan.aspx", "TextBox1", Unique("none"), "Button5", "按账号查询");
            Assert.Contains("id=\"Label7\">无效<", browser.Page);
            // A non-numeric ID takes the error branch and shows a different message.
            browser.Post("/SysRoot/shouquan.aspx", "TextBox1", "abc", "Button1", "按ID查询");
            Assert.Contains("有错误---无效", browser.Page);

            string account;
            NewProxy(0, out account);
            // A level-2 proxy made by NewProxy is sent back to the login page by each page below,
            // so only the top proxy gets in.
            Browser sub = Browser.LogIn("/Login.aspx", account, "pw123456");
            foreach (string page in new[] { "/SysRoot/shouquan.aspx", "/SysRoot/mimadongjie.aspx", "/SysRoot/WebForm2.aspx" })
            {
                sub.Get(page);
                Assert.Equal("/Login.aspx", sub.Url.AbsolutePath);
            }
        }

        [Fact]
        public void TopProxySetsAndFreezesAProxysPassword()
        {
            string account;
            int proxyId = NewProxy(0, out account);
            Browser browser = Browser.LogIn("/Login.aspx", "agent01", "agent123");
            browser.Get("/SysRoot/mimadongjie.aspx");
            // Button1 sets the proxy's password to the text in TextBox2.
            browser.Post("/SysRoot/mimadongjie.aspx", "TextBox1", proxyId.ToString(), "TextBox2", "new654321", "Button1", "修改密码");
            Assert.Equal(new[] { "修改成功！" }, browser.Alerts());
            Assert.Equal(1L, Db.Long("select count(*) from Proxy where ProxyID = " + proxyId + " and password = md5('new654321')"));
            // A script redirect after logging in with the new password shows the login succeeded.
            Assert.NotNull(Browser.LogIn("/Login.aspx", account, "new654321").ScriptRedirect());

            browser.Post("/SysRoot/mimadongjie.aspx", "TextBox1", proxyId.ToString(), "TextBox2", "", "Button2", "冻结密码");
            Assert.Equal(new[] { "冻结成功！" }, browser.Alerts());
            // Freezing writes the literal "888888" instead of a hash, so the md5 of the earlier
            // password no longer matches.
            Assert.Equal("888888", Db.Scalar("select password from Proxy where ProxyID = " + proxyId));
            Assert.Equal(new[] { "账号或者密码错误，请重新输入!" }, Browser.LogIn("/Login.aspx", account, "new654321").Alerts());

            // A nonexistent proxy ID fails both the change and the freeze with their own alerts.
            browser.Post("/SysRoot/mimadongjie.aspx", "TextBox1", "999999", "TextBox2", "x123456", "Button1", "修改密码");
            Assert.Equal(new[] { "密码修改失败，请联系管理员！" }, browser.Alerts());
            browser.Post("/SysRoot/mimadongjie.aspx", "TextBox1", "999999", "TextBox2", "", "Button2", "冻结密码");
            Assert.Equal(new[] { "冻结失败！" }, browser.Alerts());
        }

        [Fact]
        public void TopProxyListsAndClosesFeedback()
        {
            string first = Unique("反馈"), second = Unique("反馈"), closed = Unique("反馈");
            // State 0 is open feedback and State 1 is closed; only the two open rows are listed.
            Db.Execute("insert into fankui(UserID, Content, State) values (10001, '" + first + "', 0), (10002, '" + second + "', 0), (10003, '" + closed + "', 1)");
            Browser browser = Browser.LogIn("/Login.aspx", "agent01", "agent123");
            browser.Get("/SysRoot/WebForm2.aspx");
            Assert.Contains("<td>" + first + "</td>", browser.Page);
            Assert.Contains("<td>" + second + "</td>", browser.Page);
            Assert.DoesNotContain(closed, browser.Page);

            browser.Post("/SysRoot/WebForm2.aspx", "Button1", "关闭全部反馈");
            Assert.Equal(0, Rows(browser));
            // Closing covers every open row in the table, not only the ones seeded here.
            Assert.Equal(0L, Db.Long("select count(*) from fankui where State = 0"));
            Assert.Equal(1L, Db.Long("select count(*) from fankui where Content = '" + first + "' and State = 1"));
            // A refresh still lists none of the closed rows.
            browser.Post("/SysRoot/WebForm2.aspx", "Button3", "刷新");
            Assert.DoesNotContain(first, browser.Page);
        }

        [Fact]
        public void ProxyLooksUpAMembersZjhGames()
        {
            string account, name, otherAccount, otherName;
            int proxyId = NewProxy(0, out account);
            int userId = NewMember(proxyId, out name);
            int otherUser = NewMember(NewProxy(0, out otherAccount), out otherName);
            // For the member, two kind-2 records (bet 100, change 90, revenue 10 and bet 200,
            // change −200, revenue 0) plus one kind-1 record. One kind-2 record belongs to another
            // proxy's member.
            Db.Execute("insert into GameRecord(UserID, KindID, BetScore, ChangeMoney, Revenue) values (" + userId + ", 2, 100, 90, 10), (" + userId + ", 2, 200, -200, 0), ("
                + userId + ", 1, 500, 500, 50), (" + otherUser + ", 2, 100, 100, 5)");
            Browser browser = Browser.LogIn("/Login.aspx", account, "pw123456");
            browser.Get("/SysRoot/zjh.aspx");
            browser.Post("/SysRoot/zjh.aspx", "TextBox1", userId.ToString(), "Button1", "查询");
            // The lookup returns one summary row covering only the kind-2 games.
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>" + userId + "</td><td>" + name + "</td><td>2</td>", browser.Page);
            // Bets 100 + 200 = 300, change 90 − 200 = −110, revenue 10 + 0 = 10; the kind-1 record
            // is excluded.
            Assert.Contains("<td>300</td><td>-110</td><td>10</td>", browser.Page);

            // A member of another proxy yields no row.
            browser.Post("/SysRoot/zjh.aspx", "TextBox1", otherUser.ToString(), "Button1", "查询");
            Assert.Equal(0, Rows(browser));
            browser.Post("/SysRoot/zjh.aspx", "TextBox1", "abc", "Button1", "查询");
            Assert.Equal(new[] { "用户ID输入错误！" }, browser.Alerts());

            // 测试页：空白页，无需登录
            var anonymous = new Browser();
            anonymous.Get("/SysRoot/test.aspx");
            Assert.Equal("/SysRoot/test.aspx", anonymous.Url.AbsolutePath);
            Assert.Contains("<form", anonymous.Page);
        }
    }
}
