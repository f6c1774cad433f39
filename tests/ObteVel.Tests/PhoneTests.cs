/*
 * Integration tests for the phone pages under /MSysRoot, run while logged in through /MLogin.aspx
 * as a freshly inserted proxy. Each test seeds proxies, members, game records, orders or log rows
 * directly with Db, reads figures from the rendered HTML through the Cell, Span and Rows regex
 * helpers, and cross-checks the database after posts. Form posts use M as the prefix of control
 * names inside the master page's content placeholder. The score helpers follow the page's two-step
 * flow: match the target first, then post the amount. Amounts entered in yuan become points at 100
 * per yuan, which is where every score figure below comes from.
 */
using System;
using System.Text.RegularExpressions;
using ObteVel.Common.DEncrypt;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 手机版：首页（概况、推广链接与二维码、排行、公告），会员、添加会员、会员上下分，下级代理、添加代理、代理上下分，
    /// 盈利统计与明细、游戏记录，充值提现订单、操作日志
    /// </summary>
    [Collection("site")]
    public class PhoneTests
    {
        /// <summary>
        /// Posted field names carry this prefix so they bind to the controls inside the content
        /// placeholder. The rendered ids use underscores instead, as Span shows.
        /// </summary>
        private const string M = "ctl00$ContentPlaceHolder1$";

        private static string Unique(string prefix)
        {
            // The prefix plus six hex characters; "t13n" and "t13p" therefore yield 10-character
            // names, a length the add forms accept.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        /// <summary>新建代理（登录密码 pw123456，分红比例 ratio%），返回其ID</summary>
        private static int NewProxy(int parent, long score, out string account, int ratio = 50)
        {
            account = Unique("t13p");
            // Level-2 proxy with login password pw123456 and bank password bk123456. Its dividend
            // ratio is stored in assignProportion, with 50 as the default.
            Db.Execute("insert into Proxy(account, password, bankPassword, belongsAgent, ProxyLevel, score, assignProportion) values ('"
                       + account + "', md5('pw123456'), md5('bk123456'), " + parent + ", 2, " + score + ", " + ratio + ")");
            return Convert.ToInt32(Db.Scalar("select ProxyID from Proxy where account = '" + account + "'"));
        }

        private static int NewMember(int proxyId, long score, out string name)
        {
            name = Unique("t13m");
            // NickName is written equal to UserName.
            Db.Execute("insert into Members(UserName, NickName, Password, belongsAgent, Score) values ('" + name + "', '" + name + "', md5('m123456'), "
                       + proxyId + ", " + score + ")");
            return Convert.ToInt32(Db.Scalar("select UserID from Members where UserName = '" + name + "'"));
        }

        /// <summary>游戏服务器写的一局：change 会员输赢（税后），revenue 税收</summary>
        private static void Game(int userId, int kind, long change, long revenue)
        {
            // Every game has BetScore 100, which is the bet column in the game record list. The
            // change and revenue values feed the win/loss and tax figures.
            Db.Execute("insert into GameRecord(UserID, KindID, BetScore, ChangeMoney, Revenue) values (" + userId + ", " + kind + ", 100, " + change + ", " + revenue + ")");
        }

        private static Browser LogIn(string account)
        {
            return Browser.LogIn("/MLogin.aspx", account, "pw123456");
        }

        /// <summary>标题格 label 之后一格的内容</summary>
        private static string Cell(Browser browser, string label)
        {
            // Matches a label cell followed directly by its value cell on the flattened page. A
            // failed match yields an empty string, so a missing label fails the comparison rather
            // than throwing.
            return Regex.Match(Flat(browser), "<td>" + Regex.Escape(label) + "</td><td>([^<]*)</td>").Groups[1].Value;
        }

        private static string Span(Browser browser, string id)
        {
            // Reads the text of a span by its rendered id, which is ctl00_ContentPlaceHolder1_
            // plus the control id. The result is empty when the span is absent.
            return Regex.Match(browser.Page, "<span id=\"ctl00_ContentPlaceHolder1_" + id + "\">([^<]*)</span>").Groups[1].Value;
        }

        /// <summary>页面去掉标签之间的空白</summary>
        private static string Flat(Browser browser)
        {
            // Removing whitespace between tags lets the cell-sequence patterns match however the
            // markup is indented.
            return Regex.Replace(browser.Page, ">\\s+<", "><");
        }

        private static int Rows(Browser browser)
        {
            // Runs on the raw page, so it counts only rows written literally as "<tr><td>". A row
            // with attributes or whitespace before its first cell is not counted.
            return Regex.Matches(browser.Page, "<tr><td>").Count;
        }

        [Fact]
        public void HomeShowsFiguresSpreadLinkWithItsQrCodeRanksAndNews()
        {
            string account, subAccount, a, b;
            int proxyId = NewProxy(1, 1000, out account);
            int subId = NewProxy(proxyId, 300, out subAccount);
            // allTax is set to 70 for the proxy and 20 for its sub proxy. Member A is direct and
            // online; member B belongs to the sub proxy.
            Db.Execute("update Proxy set allTax = 70 where ProxyID = " + proxyId);
            Db.Execute("update Proxy set allTax = 20 where ProxyID = " + subId);
            int userA = NewMember(proxyId, 0, out a);
            int userB = NewMember(subId, 0, out b);
            Db.Execute("update Members set IsOnLine = 1 where UserID = " + userA);
            Game(userA, 1, 100, 5);
            Game(userB, 1, -40, 4);
            string news = Unique("公告");
            Db.Execute("insert into WapNews(N_Title, N_Summary, N_Class) values ('t13', '" + news + "', 3)");

            Browser browser = LogIn(account);
            browser.Get("/MSysRoot/Index.aspx");
            // Member figures count direct members only, so they come from A: one member, water 5
            // from A's revenue. Personal profit is the proxy's own allTax of 70. Proxy figures
            // come from the sub proxy: balance 300, water 4 from B's revenue, and profit 20.
            Assert.Equal("1", Cell(browser, "会员数"));
            Assert.Equal("1", Cell(browser, "活跃会员"));
            Assert.Equal("1", Cell(browser, "在线会员"));
            Assert.Equal("5", Cell(browser, "会员总水位"));
            Assert.Equal("70", Cell(browser, "个人盈利"));
            Assert.Equal("1", Cell(browser, "代理数"));
            Assert.Equal("300", Cell(browser, "代理余额"));
            Assert.Equal("4", Cell(browser, "代理总水位"));
            Assert.Equal("20", Cell(browser, "代理总盈利"));
            // The ranking lists members of both levels with their win or loss. The win and loss
            // totals are 100 and -40.
            Assert.Contains("<td>" + userA + "</td><td>" + a + "</td><td>100</td>", Flat(browser));
            Assert.Contains("<td>" + userB + "</td><td>" + b + "</td><td>-40</td>", Flat(browser));
            Assert.Equal("100", Span(browser, "totalWinText"));
            Assert.Equal("-40", Span(browser, "totalLostText"));
            Assert.Contains(news, browser.Page);

            // The expected share link is the PCRegister setting followed by ?uid= and the proxy id
            // encrypted with the same DESEncrypt helper the tests reference.
            string link = Db.Scalar("select Value from SystemSet where Name = 'PCRegister'") + "?uid=" + DESEncrypt.Encrypt(proxyId.ToString());
            Assert.Contains("id=\"ctl00_ContentPlaceHolder1_txtShareLink\" type=\"text\" readonly=\"readonly\" value=\"" + link + "\"", browser.Page);
            // The QR image path is scraped from the img tag; an empty capture means the image was
            // not rendered.
            string image = Regex.Match(browser.Page, "<img src=\"(/images/QRCodeImg/[^\"]+\\.png)\" id=\"ctl00_ContentPlaceHolder1_minImg\"").Groups[1].Value;
            Assert.NotEqual("", image);
            browser.Get(image);
            Assert.Equal(System.Net.HttpStatusCode.OK, browser.Status);
            // A PNG file starts with byte 0x89 followed by the letters PNG, so characters 1 to 3
            // of the body spell PNG.
            Assert.Equal("PNG", browser.Page.Substring(1, 3));
        }

        [Fact]
        public void PhoneAddsAMemberAndFindsItInTheList()
        {
            string account;
            int proxyId = NewProxy(1, 0, out account);
            Browser browser = LogIn(account);
            string name = Unique("t13n");
            browser.Get("/MSysRoot/MemberAdd.aspx");
            // The radio value sexwoman is stored as Sex 1, and the adding proxy's account becomes
            // RecommendUserName.
            browser.Post("/MSysRoot/MemberAdd.aspx", M + "txtUserName", name, M + "txtPassword", "abc123", "sex", "sexwoman", M + "btnAdd", "添加");
            Assert.Equal(new[] { "会员添加成功！" }, browser.Alerts());
            Assert.Equal("/MSysRoot/Members.aspx", browser.ScriptRedirect());
            Assert.Equal(1L, Db.Long("select count(*) from Members where UserName = '" + name + "' and belongsAgent = " + proxyId
                                  + " and Password = md5('abc123') and Sex = 1 and RecommendUserName = '" + account + "'"));
            int userId = Convert.ToInt32(Db.Scalar("select UserID from Members where UserName = '" + name + "'"));

            // 列表：另有 11 个会员，每页 10 个；按账号、按ID查找
            for (int i = 0; i < 11; i++)
            {
                string other;
                NewMember(proxyId, 0, out other);
            }
            // Twelve members in all: 10 on the first page and 2 on page 2.
            browser.Get("/MSysRoot/Members.aspx");
            Assert.Equal(10, Rows(browser));
            // Scrapes the pager's postback target from its __doPostBack call. The quote there may
            // be raw or encoded as &#39;, so the capture stops at either a quote or an ampersand.
            string target = Regex.Match(browser.Page, "__doPostBack\\((?:'|&#39;)([^'&]*anpDataPager)").Groups[1].Value;
            browser.Post("/MSysRoot/Members.aspx", "__EVENTTARGET", target, "__EVENTARGUMENT", "2");
            Assert.Equal(2, Rows(browser));

            browser.Get("/MSysRoot/Members.aspx");
            // hiddenQueryType 1 searches by account and 0 by id. The row shows the id, the name
            // and the owning proxy's account, and links to the score page with uid set.
            browser.Post("/MSysRoot/Members.aspx", M + "hiddenQueryType", "1", M + "txtKeyword", name, M + "btnQuery", "搜索");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>" + userId + "</td><td>" + name + "</td><td>" + account + "</td>", Flat(browser));
            Assert.Contains("MemberUpDownScore.aspx?uid=" + userId, browser.Page);
            browser.Post("/MSysRoot/Members.aspx", M + "hiddenQueryType", "0", M + "txtKeyword", userId.ToString(), M + "btnQuery", "搜索");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>" + userId + "</td><td>" + name + "</td>", Flat(browser));
        }

        [Fact]
        public void MemberAddRefusesABadNameOrPasswordAndATakenAccount()
        {
            string account, taken;
            int proxyId = NewProxy(1, 0, out account);
            NewMember(proxyId, 0, out taken);
            Browser browser = LogIn(account);
            var cases = new[]
            {
                new[] { "t13ab", "abc123", "帐号填写有误！" },
                new[] { "t13abcdefgh", "abc123", "帐号填写有误！" },
                new[] { Unique("t13n"), "abcd", "密码填写有误！" },
                new[] { taken, "abc123", "会员账号已存在！" },
                new[] { account, "abc123", "会员账号已存在！" }
            };
            // The 5-character t13ab and the 11-character t13abcdefgh are refused while
            // 10-character names pass, and a 4-character password is refused. Both an existing
            // member name and the proxy's own account count as taken. Afterwards only the seeded
            // member belongs to the proxy.
            foreach (string[] c in cases)
            {
                browser.Get("/MSysRoot/MemberAdd.aspx");
                browser.Post("/MSysRoot/MemberAdd.aspx", M + "txtUserName", c[0], M + "txtPassword", c[1], "sex", "sexman", M + "btnAdd", "添加");
                Assert.Equal(new[] { c[2] }, browser.Alerts());
            }
            Assert.Equal(1L, Db.Long("select count(*) from Members where belongsAgent = " + proxyId));
        }

        /// <summary>会员上下分：先匹配会员，再上分或下分（金额为元，按兑换比例 100 换成分数）</summary>
        private static void MemberScore(Browser browser, string type, string key, string amount, string button)
        {
            browser.Get("/MSysRoot/MemberUpDownScore.aspx");
            // ddlValidateType 0 matches by member id and 1 by account, as the tests use them.
            browser.Post("/MSysRoot/MemberUpDownScore.aspx", M + "ddlValidateType", type, M + "txtUserId", key, M + "btnValidateMember", "匹配");
            // The amount post is skipped when no button is given or when matching raised an alert,
            // so the alert asserted afterwards is the matching error. The second post repeats the
            // type and key because it submits the same form.
            if (button != null && browser.Alerts().Count == 0)
            {
                browser.Post("/MSysRoot/MemberUpDownScore.aspx", M + "ddlValidateType", type, M + "txtUserId", key, M + "txtUserOperateNumber", amount,
                             M + button, button == "btnUserUpScore" ? "上分" : "下分");
            }
        }

        [Fact]
        public void PhoneMovesScoreUpAndDownForAMember()
        {
            string account, name;
            int proxyId = NewProxy(1, 10000, out account);
            int userId = NewMember(proxyId, 0, out name);
            Browser browser = LogIn(account);

            MemberScore(browser, "1", name, "", null);
            Assert.Contains("id=\"ctl00_ContentPlaceHolder1_spMemberAccount\">" + name + "</span>", browser.Page);
            Assert.Contains("id=\"ctl00_ContentPlaceHolder1_spMemberBelongsProxy\">" + account + "</span>", browser.Page);

            // Moving 30 yuan up takes 3000 points from the proxy (10000 → 7000) and gives them to
            // the member.
            MemberScore(browser, "0", userId.ToString(), "30", "btnUserUpScore");
            Assert.Equal(new[] { "上分操作成功!" }, browser.Alerts());
            Assert.Equal("/MSysRoot/MemberUpDownScore.aspx", browser.ScriptRedirect());
            Assert.Equal(7000L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(3000L, Db.Long("select Score from Members where UserID = " + userId));

            // Moving 10 yuan down returns 1000 points: the proxy goes to 8000 and the member to
            // 2000. Each move writes its own Type 0 record.
            MemberScore(browser, "1", name, "10", "btnUserDownScore");
            Assert.Equal(new[] { "下分操作成功!" }, browser.Alerts());
            Assert.Equal(8000L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(2000L, Db.Long("select Score from Members where UserID = " + userId));
            Assert.Equal(2L, Db.Long("select count(*) from ScoreChangeRecord where Type = 0 and Operator = " + proxyId + " and Target = " + userId));

            browser.Get("/MSysRoot/MemberUpDownScore.aspx");
            // The page shows the proxy's balance of 8,000 and 3,000 as the up score, which is the
            // 30 yuan moved up rather than the member's net 2000.
            Assert.Equal("8,000", Span(browser, "spGoldCoin"));
            Assert.Equal("3,000", Span(browser, "spUpScore"));
        }

        [Fact]
        public void MemberScoreRefusesOthersMembersBadKeysAndShortBalances()
        {
            string account, otherAccount, name, otherName;
            int proxyId = NewProxy(1, 1000, out account);
            int otherProxy = NewProxy(1, 0, out otherAccount);
            int userId = NewMember(proxyId, 500, out name);
            int otherUser = NewMember(otherProxy, 0, out otherName);
            Browser browser = LogIn(account);

            MemberScore(browser, "0", "", "", null);
            Assert.Equal(new[] { "请输入会员帐号或会员Id！" }, browser.Alerts());
            MemberScore(browser, "0", "abc", "", null);
            Assert.Equal(new[] { "请输入正确的会员Id！" }, browser.Alerts());
            MemberScore(browser, "0", "999999998", "", null);
            Assert.Equal(new[] { "亲，你输入的会员ID不存在！" }, browser.Alerts());
            // A member of another proxy, matched by account, is refused at the matching step, and
            // the up button is not rendered.
            MemberScore(browser, "1", otherName, "1", "btnUserUpScore");
            Assert.Equal(new[] { "该会员不是你的直属会员，您无权操作！" }, browser.Alerts());
            Assert.DoesNotContain("btnUserUpScore", browser.Page);

            // 代理余额 1000 分不够上 11 元（1100 分）；会员 500 分不够下 6 元
            MemberScore(browser, "0", userId.ToString(), "11", "btnUserUpScore");
            Assert.Equal(new[] { "上分失败：你的银行存款不够" }, browser.Alerts());
            MemberScore(browser, "0", userId.ToString(), "6", "btnUserDownScore");
            Assert.Equal(new[] { "下分失败：对方银行存款不够" }, browser.Alerts());
            Assert.Equal(1000L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(500L, Db.Long("select Score from Members where UserID = " + userId));
            Assert.Equal(0L, Db.Long("select Score from Members where UserID = " + otherUser));
        }

        [Fact]
        public void PhoneAddsASubProxyAndListsIt()
        {
            string account;
            int proxyId = NewProxy(1, 0, out account);
            Browser browser = LogIn(account);
            string sub = Unique("t13s");
            browser.Get("/MSysRoot/ProxyAdd.aspx");
            // Choosing YAuthority stores authority 1. The new proxy gets ProxyLevel 3, one below
            // its level-2 parent.
            browser.Post("/MSysRoot/ProxyAdd.aspx", M + "txtUserName", sub, M + "txtPassword", "abc123", M + "txtAssignProportion", "30",
                         "authority", "YAuthority", M + "btnAdd", "添加");
            Assert.Equal(new[] { "代理添加成功！" }, browser.Alerts());
            Assert.Equal("/MSysRoot/ProxyManage.aspx", browser.ScriptRedirect());
            Assert.Equal(1L, Db.Long("select count(*) from Proxy where account = '" + sub + "' and belongsAgent = " + proxyId
                                  + " and password = md5('abc123') and assignProportion = 30 and authority = 1 and ProxyLevel = 3"));
            int subId = Convert.ToInt32(Db.Scalar("select ProxyID from Proxy where account = '" + sub + "'"));

            browser.Get("/MSysRoot/ProxyManage.aspx");
            // The list row shows the id, the account, level 3 and the parent's account, with a
            // score link using pid.
            Assert.Contains("<td>" + subId + "</td><td>" + sub + "</td><td>3</td><td>" + account + "</td>", Flat(browser));
            Assert.Contains("ProxyUpDownScore.aspx?pid=" + subId, browser.Page);
        }

        [Fact]
        public void ProxyAddRefusesABadNameOrPasswordAHigherRatioAndATakenAccount()
        {
            string account;
            int proxyId = NewProxy(1, 0, out account);
            Browser browser = LogIn(account);
            var cases = new[]
            {
                new[] { "t13ab", "abc123", "10", "帐号填写有误！" },
                new[] { Unique("t13s"), "abcd", "10", "密码填写有误！" },
                new[] { Unique("t13s"), "abc123", "51", "下级分红比例不能大于自己的分红比例！" },
                new[] { "agent01", "abc123", "10", "代理账号已存在！" }
            };
            // Refused cases: a 5-character name, a 4-character password, and a ratio of 51 above
            // the proxy's own 50. The last case relies on an account agent01 already existing in
            // the database. No sub proxy is created by any of them.
            foreach (string[] c in cases)
            {
                browser.Get("/MSysRoot/ProxyAdd.aspx");
                browser.Post("/MSysRoot/ProxyAdd.aspx", M + "txtUserName", c[0], M + "txtPassword", c[1], M + "txtAssignProportion", c[2],
                             "authority", "NAuthority", M + "btnAdd", "添加");
                Assert.Equal(new[] { c[3] }, browser.Alerts());
            }
            Assert.Equal(0L, Db.Long("select count(*) from Proxy where belongsAgent = " + proxyId));
        }

        private static void ProxyScore(Browser browser, string type, string key, string amount, string button)
        {
            browser.Get("/MSysRoot/ProxyUpDownScore.aspx");
            browser.Post("/MSysRoot/ProxyUpDownScore.aspx", M + "ddlValidateType", type, M + "txtProxyId", key, M + "btnValidateProxy", "匹配");
            if (button != null && browser.Alerts().Count == 0)
            {
                // Same two-step flow as MemberScore, but against the proxy score page and its own
                // field names.
                browser.Post("/MSysRoot/ProxyUpDownScore.aspx", M + "ddlValidateType", type, M + "txtProxyId", key, M + "txtProxyOperateNumber", amount,
                             M + button, button == "btnProxyUpScore" ? "上分" : "下分");
            }
        }

        [Fact]
        public void PhoneMovesScoreToAndFromASubProxy()
        {
            string account, sub;
            int proxyId = NewProxy(1, 10000, out account);
            int subId = NewProxy(proxyId, 0, out sub);
            Browser browser = LogIn(account);

            // The pid query value pre-fills the proxy id field.
            browser.Get("/MSysRoot/ProxyUpDownScore.aspx?pid=" + subId);
            Assert.Contains("value=\"" + subId + "\"", browser.Page);
            // Moving 40 yuan up takes 4000 points from the proxy (10000 → 6000). Matching by
            // account, 15 yuan down then returns 1500: the proxy reaches 7500 and the sub proxy
            // 2500. Each move writes a Type 1 record.
            ProxyScore(browser, "0", subId.ToString(), "40", "btnProxyUpScore");
            Assert.Equal(new[] { "上分操作成功!" }, browser.Alerts());
            Assert.Equal("/MSysRoot/ProxyUpDownScore.aspx", browser.ScriptRedirect());
            Assert.Equal(6000L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(4000L, Db.Long("select score from Proxy where ProxyID = " + subId));

            ProxyScore(browser, "1", sub, "15", "btnProxyDownScore");
            Assert.Equal(new[] { "下分操作成功!" }, browser.Alerts());
            Assert.Equal(7500L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(2500L, Db.Long("select score from Proxy where ProxyID = " + subId));
            Assert.Equal(2L, Db.Long("select count(*) from ScoreChangeRecord where Type = 1 and Operator = " + proxyId + " and Target = " + subId));
        }

        [Fact]
        public void ProxyScoreRefusesItselfAnIndirectProxyAndShortBalances()
        {
            string account, sub, grand;
            int proxyId = NewProxy(1, 1000, out account);
            int subId = NewProxy(proxyId, 500, out sub);
            int grandId = NewProxy(subId, 0, out grand);
            Browser browser = LogIn(account);

            // The proxy's own id, an unmatched id, and a grandchild matched by account are each
            // refused with its own alert. Up 11 yuan (1100 > 1000) and down 6 yuan (600 > 500)
            // fail on balances, and no score changes.
            ProxyScore(browser, "0", proxyId.ToString(), "", null);
            Assert.Equal(new[] { "亲，别闹。这是你自己！" }, browser.Alerts());
            ProxyScore(browser, "0", "999999998", "", null);
            Assert.Equal(new[] { "亲，你输入的代理ID不存在！" }, browser.Alerts());
            ProxyScore(browser, "1", grand, "1", "btnProxyUpScore");
            Assert.Equal(new[] { "上分失败：只能给自己的直属代理上下分!" }, browser.Alerts());
            ProxyScore(browser, "0", subId.ToString(), "11", "btnProxyUpScore");
            Assert.Equal(new[] { "上分失败：你的余额不够" }, browser.Alerts());
            ProxyScore(browser, "0", subId.ToString(), "6", "btnProxyDownScore");
            Assert.Equal(new[] { "下分失败：对方余额不够" }, browser.Alerts());
            Assert.Equal(1000L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(500L, Db.Long("select score from Proxy where ProxyID = " + subId));
            Assert.Equal(0L, Db.Long("select score from Proxy where ProxyID = " + grandId));
        }

        [Fact]
        public void PhoneProfitReportsShowTheProxyItsSubProxiesAndMembers()
        {
            // 本代理（分红 50%）的会员 a 输 100、税 10，下级代理（分红 20%）的会员 b 输 40、税 4
            string account, sub, a, b;
            // Member A loses 100 and pays 10 tax; B, under the 20% sub proxy, loses 40 and pays 4
            // tax.
            int proxyId = NewProxy(1, 0, out account, 50);
            int subId = NewProxy(proxyId, 0, out sub, 20);
            int userA = NewMember(proxyId, 0, out a);
            int userB = NewMember(subId, 0, out b);
            Game(userA, 1, -100, 10);
            Game(userB, 2, -40, 4);
            Browser browser = LogIn(account);

            browser.Get("/MSysRoot/ProxyProfit.aspx");
            // Totals: win/loss -140 and tax 14. The proxy win/loss is 140 - 14 = 126, and the
            // dividend is 126 * 50% = 63. The sub proxy's dividend is (40 - 4) * 20% = 7.2, shown
            // as 7.
            Assert.Equal("-140", Cell(browser, "会员输赢"));
            Assert.Equal("14", Cell(browser, "会员税收"));
            Assert.Equal("126", Cell(browser, "代理输赢"));
            Assert.Equal("63", Cell(browser, "分红"));
            Assert.Contains("分红依据 126　本级分红 63", browser.Page);
            Assert.Contains("上级所得 63　下级分红 7", browser.Page);

            // Searching for the sub proxy by account shows its own figures: 36 win/loss and 7
            // dividend.
            browser.Post("/MSysRoot/ProxyProfit.aspx", M + "ddlQueryType", "1", M + "txtKeyword", sub, M + "ddlHandleType", "0", M + "btnQuery", "查询");
            Assert.Equal("36", Cell(browser, "代理输赢"));
            Assert.Equal("7", Cell(browser, "分红"));

            browser.Get("/MSysRoot/ProxyProfitDetail.aspx?SearchPorxyId=" + proxyId + "&handleType=0");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>" + subId + "</td><td>" + sub + "</td><td>36</td><td>4</td><td>36</td><td>20%</td><td>7</td>", Flat(browser));
            // The current profit is 63 - 7 = 56, the proxy's dividend less what goes to the sub
            // proxy.
            Assert.Equal("56", Span(browser, "spCurrentProfit"));

            browser.Get("/MSysRoot/MemberProfitDetail.aspx?ProxyId=" + proxyId + "&HandleType=0");
            Assert.Equal(2, Rows(browser));
            // Both members appear, each with their owning proxy's account. The totals repeat -140,
            // 14 and 63.
            Assert.Contains("<td>" + userA + "</td><td>" + a + "</td><td>" + account + "</td><td>1</td>", Flat(browser));
            Assert.Equal("-140", Span(browser, "spStatWinLost"));
            Assert.Equal("14", Span(browser, "spParentTotalProfitWinLost2"));
            Assert.Equal("63", Span(browser, "spStatParentProfit"));
        }

        [Fact]
        public void PhoneGameRecordsFilterByGameAndMember()
        {
            string account, a, b, other;
            int proxyId = NewProxy(1, 0, out account);
            int userA = NewMember(proxyId, 0, out a);
            int userB = NewMember(proxyId, 0, out b);
            int stranger = NewMember(1, 0, out other);
            Game(userA, 1, 10, 1);
            Game(userA, 2, -20, 0);
            Game(userB, 2, 30, 3);
            // The stranger belongs to proxy 1, so its game must not appear in this proxy's list.
            Game(stranger, 2, 50, 5);
            Browser browser = LogIn(account);

            browser.Get("/MSysRoot/GameRecord.aspx");
            Assert.Equal(3, Rows(browser));
            Assert.Contains("gameSelectClick(2,this)'>炸金花</a>", browser.Page);
            Assert.DoesNotContain(other, browser.Page);

            // hiddenGameId 2 keeps the two kind-2 games of this proxy's members. Adding an account
            // search for A then leaves A's single kind-2 game, with bet 100 and change -20.
            browser.Post("/MSysRoot/GameRecord.aspx", M + "hiddenGameId", "2", M + "btnQuery", "搜索");
            Assert.Equal(2, Rows(browser));
            Assert.Contains("<span id=\"ctl00_ContentPlaceHolder1_gameText\">炸金花</span>", browser.Page);
            browser.Post("/MSysRoot/GameRecord.aspx", M + "hiddenGameId", "2", M + "hiddenQueryType", "1", M + "txtKeyword", a, M + "btnQuery", "搜索");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>" + userA + "</td><td>" + a + "</td><td>炸金花</td><td>100</td><td>-20</td>", Flat(browser));
        }

        [Fact]
        public void PhoneListsPayOrdersByStatus()
        {
            string account, name, otherAccount, otherName;
            int proxyId = NewProxy(1, 0, out account);
            int userId = NewMember(proxyId, 0, out name);
            int otherProxy = NewProxy(1, 0, out otherAccount);
            int otherUser = NewMember(otherProxy, 0, out otherName);
            string pending = Unique("o13"), done = Unique("o13"), cancelled = Unique("o13"), foreign = Unique("o13");
            // Four orders: a pending recharge, a completed withdrawal and a cancelled recharge for
            // this proxy, plus a pending order of another proxy that must never be listed.
            Db.Execute("insert into PayOrder(OrderNo, UserId, ProxyId, OrderStatus, PayAmount, GameAmount, OrderType) values ('" + pending + "', "
                       + userId + ", " + proxyId + ", 0, 10, 1000, 200), ('" + done + "', " + userId + ", " + proxyId + ", 1, 20, 2000, 201), ('"
                       + cancelled + "', " + userId + ", " + proxyId + ", -1, 30, 3000, 200), ('" + foreign + "', " + otherUser + ", " + otherProxy + ", 0, 40, 4000, 200)");
            Browser browser = LogIn(account);

            browser.Get("/MSysRoot/Index.aspx");
            Assert.Contains("<a href=\"/MSysRoot/PayOrder.aspx\">", browser.Page);
            browser.Get("/MSysRoot/PayOrder.aspx");
            Assert.Equal(1, Rows(browser));
            // The default view lists pending orders. Each row shows GameAmount before PayAmount,
            // so 1000 points and then 10 yuan.
            Assert.Contains("<td>" + pending + "</td><td>" + name + "</td><td>充值</td><td>1,000</td><td>10</td><td>待处理</td>", Flat(browser));
            // hiddenQueryType 1 lists completed orders and -1 cancelled ones.
            browser.Post("/MSysRoot/PayOrder.aspx", M + "hiddenQueryType", "1", M + "btnQuery", "刷新");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>" + done + "</td><td>" + name + "</td><td>提现</td><td>2,000</td><td>20</td><td>完成</td>", Flat(browser));
            Assert.Contains("已完成订单", browser.Page);
            browser.Post("/MSysRoot/PayOrder.aspx", M + "hiddenQueryType", "-1", M + "btnQuery", "刷新");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>" + cancelled + "</td>", Flat(browser));
            Assert.DoesNotContain(foreign, browser.Page);
        }

        [Fact]
        public void PhoneOperationLogFiltersByType()
        {
            string account;
            int proxyId = NewProxy(1, 0, out account);
            // Two log rows belong to the proxy and one to proxy 1, which must stay hidden.
            Db.Execute("insert into OperateRecord(userId, operateType, operateContent, beOperatePerson) values (" + proxyId + ", '上分', 't13up', 'x'), ("
                       + proxyId + ", '添加会员', 't13add', 'y'), (1, '上分', 't13foreign', 'z')");
            Browser browser = LogIn(account);

            browser.Get("/MSysRoot/OperatorLog.aspx");
            Assert.Contains("<td>上分</td><td>t13up</td>", Flat(browser));
            Assert.Contains("<td>添加会员</td><td>t13add</td>", Flat(browser));
            // The login row is written by the LogIn call itself.
            Assert.Contains("<td>登录</td>", Flat(browser));
            Assert.DoesNotContain("t13foreign", browser.Page);

            // The option value for the add-member type is scraped from the dropdown. The post then
            // names the dropdown as __EVENTTARGET, as a change of the list would, and leaves one
            // row.
            string value = Regex.Match(browser.Page, "<option value=\"(\\d+)\">添加会员</option>").Groups[1].Value;
            browser.Post("/MSysRoot/OperatorLog.aspx", "__EVENTTARGET", M + "ddlQueryType", "__EVENTARGUMENT", "", M + "ddlQueryType", value);
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>添加会员</td><td>t13add</td>", Flat(browser));
        }
    }
}
