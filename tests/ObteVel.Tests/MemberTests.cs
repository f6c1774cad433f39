/*
 * Exercises the proxy back office end to end through Browser against the site's database: the home
 * frames and summary, the member list, and adding and editing members. Each test seeds its own
 * proxies, members and game rows with raw SQL through the helpers below, logs in as a new proxy,
 * then checks HTML fragments of the served page or reads rows back through Db. Every account name
 * gets a random suffix from NewName, so the counts a test checks under its own proxy come only
 * from the rows it seeded. The "site" collection keeps xUnit from running these tests in parallel
 * with the rest of that collection.
 */
using System;
using System.Text.RegularExpressions;
using ObteVel.Common.DEncrypt;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 代理首页（框架、菜单、概况、推广链接、输赢排行、公告），会员列表，添加与编辑会员
    /// </summary>
    [Collection("site")]
    public class MemberTests
    {
        private static string NewName(string prefix)
        {
            // Appends the first seven hex digits of a new GUID, so NewName("p5") gives something
            // like "p53fa85f6"; the prefix only makes rows easier to tell apart in the database.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 7);
        }

        /// <summary>新建一个代理（agent01 的下级或给定上级的下级），返回其ID</summary>
        private static int NewProxy(string account, int parent = 1, long score = 0)
        {
            // The login password is the MD5 of pw123456, the one LogIn sends. assignProportion 50
            // is the share behind the -60 dividend in the home test, half of -120.
            Db.Execute("insert into Proxy(account, password, belongsAgent, ProxyLevel, score, assignProportion) values ('" + account +
                       "', md5('pw123456'), " + parent + ", 2, " + score + ", 50)");
            // Reads the new ID back by account, which works because NewName makes every account
            // unique; parent defaults to ID 1.
            return Convert.ToInt32(Db.Scalar("select ProxyID from Proxy where account = '" + account + "'"));
        }

        private static int NewMember(string name, int proxyId, long score = 0, int disabled = 0)
        {
            // InsureScore is fixed at 5. The home page adds it to Score (100 + 50 + 5 + 5 = 160),
            // while the member list totals leave it out (300 for a Score of 300). Passing disabled
            // 1 seeds a frozen member.
            Db.Execute("insert into Members(UserName, NickName, Password, belongsAgent, Score, InsureScore, Disabled) values ('" + name + "', '" + name +
                       "', md5('m123456'), " + proxyId + ", " + score + ", 5, " + disabled + ")");
            return Convert.ToInt32(Db.Scalar("select UserID from Members where UserName = '" + name + "'"));
        }

        /// <summary>
        /// time is spliced in as an SQL expression, not a quoted value, so callers pass now() or
        /// now() - interval 1 day; KindID is fixed at 1.
        /// </summary>
        private static void Game(int userId, long change, long revenue, string time = "now()")
        {
            Db.Execute("insert into GameRecord(UserID, KindID, ChangeMoney, Revenue, RecordTime) values (" + userId + ", 1, " + change + ", " + revenue + ", " + time + ")");
        }

        private static Browser LogIn(string account)
        {
            // Every proxy made by NewProxy shares this password.
            return Browser.LogIn("/Login.aspx", account, "pw123456");
        }

        private static int Rows(Browser browser)
        {
            // Counts links to MemberEdit.aspx?uid=, one per member row, so the result is the
            // number of rows on the current list page.
            return Regex.Matches(browser.Page, "MemberEdit\\.aspx\\?uid=").Count;
        }

        [Fact]
        public void HomeShowsFiguresRanksProfitNewsAndSpreadLink()
        {
            string account = NewName("p5");
            int proxy = NewProxy(account, 1, 1000);
            int sub = NewProxy(NewName("s5"), proxy, 300);
            int a = NewMember(NewName("a5"), proxy, 100);
            int b = NewMember(NewName("b5"), sub, 50);
            // Only a is online, giving 在线会员 1.
            Db.Execute("update Members set IsOnLine = 1 where UserID = " + a);
            // Both members play now, so both count as active in the last seven days: a wins 200
            // with revenue 10, and b loses 80 with revenue 4.
            Game(a, 200, 10);
            Game(b, -80, 4);
            string notice = NewName("公告");
            // A class-3 notice with a unique title, expected on Index.aspx.
            Db.Execute("insert into WapNews(N_Title, N_Class) values ('" + notice + "', 3)");

            Browser browser = LogIn(account);
            // Walks the frame chain: HomePage points at main.aspx, main loads Index.aspx, Left
            // links the member list, and Top must answer on its own path rather than redirect to
            // login.
            browser.Get("/HomePage.aspx");
            Assert.Contains("SysRoot/main.aspx", browser.Page);
            browser.Get("/SysRoot/main.aspx");
            Assert.Contains("src=\"Index.aspx\"", browser.Page);
            browser.Get("/SysRoot/Left.aspx");
            Assert.Contains("href=\"Members.aspx\"", browser.Page);
            browser.Get("/SysRoot/Top.aspx");
            Assert.Equal("/SysRoot/Top.aspx", browser.Url.AbsolutePath);

            browser.Get("/SysRoot/Index.aspx");
            Assert.Contains(notice, browser.Page);
            // The spread link carries the proxy ID encrypted with DESEncrypt.Encrypt, so the
            // expected text is built with the same call.
            Assert.Contains("Register.aspx?agent=" + DESEncrypt.Encrypt(proxy.ToString()), browser.Page);
            Assert.Contains("<td>我的余额</td><td>1,000</td>", browser.Page);
            // The count of 2 members includes b, who sits under the sub proxy, so the figures
            // cover the tree below the proxy. The 300 is the sub proxy's own score.
            Assert.Contains("<td>会员数</td><td>2</td>", browser.Page);
            Assert.Contains("<td>下级代理数</td><td>1</td>", browser.Page);
            Assert.Contains("<td>下级代理总分</td><td>300</td>", browser.Page);
            Assert.Contains("<td>活跃会员（近7日）</td><td>2</td>", browser.Page);
            Assert.Contains("<td>在线会员</td><td>1</td>", browser.Page);
            // 160 is the Scores 100 and 50 plus InsureScore 5 for each member.
            Assert.Contains("<td>会员总分</td><td>160</td>", browser.Page);
            // 会员税前输赢 120 + 14；代理输赢 -120；分红 50%
            Assert.Contains("<td>会员总输赢</td><td>134</td>", browser.Page);
            // -120 is the members' net 200 - 80 with the sign reversed, and the dividend -60 is
            // the 50 percent assignProportion of it.
            Assert.Contains("<td>代理总输赢</td><td>-120</td>", browser.Page);
            Assert.Contains("<td>我的分红</td><td>-60</td>", browser.Page);
            // The ranking lists a's ID as a row; the totals keep a's win of 200 and b's loss of
            // -80 apart by sign.
            Assert.Contains("<tr><td>" + a + "</td>", browser.Page);
            Assert.Contains("<span id=\"totalWinText\">200</span>", browser.Page);
            Assert.Contains("<span id=\"totalLostText\">-80</span>", browser.Page);
        }

        [Fact]
        public void RanksCountOnlyTheChosenDayAndTheProxysOwnTree()
        {
            string account = NewName("p5");
            int proxy = NewProxy(account);
            int mine = NewMember(NewName("a5"), proxy);
            // other sits under a proxy hanging off ID 1, outside this proxy's tree.
            int other = NewMember(NewName("o5"), NewProxy(NewName("q5")));
            // Yesterday mine nets 70 - 20 = 50. Today's 999 and other's 500 must not count for the
            // chosen day.
            Game(mine, 70, 0, "now() - interval 1 day");
            Game(mine, -20, 0, "now() - interval 1 day");
            Game(mine, 999, 0);
            Game(other, 500, 0, "now() - interval 1 day");

            Browser browser = LogIn(account);
            // day is yesterday by the local clock, formatted yyyy-MM-dd.
            browser.Get("/SysRoot/Index.aspx?day=" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
            Assert.Contains("Register.aspx?agent=", browser.Page);
            // 50 is mine's net for that day. No member in the tree is negative that day, so the
            // lost total is 0, and other's row is absent.
            Assert.Contains("<span id=\"totalWinText\">50</span>", browser.Page);
            Assert.Contains("<span id=\"totalLostText\">0</span>", browser.Page);
            Assert.DoesNotContain("<tr><td>" + other + "</td>", browser.Page);
        }

        [Fact]
        public void MemberListSearchesAndShowsTotals()
        {
            string account = NewName("p5");
            int proxy = NewProxy(account);
            string name = NewName("a5");
            int a = NewMember(name, proxy, 300);
            NewMember(NewName("b5"), proxy, 40);
            Game(a, -25, 3);
            // Two score changes by the proxy on a. Calculated 0 with +400 shows as up score, and
            // Calculated 1 with -100 shows as down score 100, as the totals below expect.
            Db.Execute("insert into ScoreChangeRecord(Operator, Target, ChangeScore, Calculated, Type) values (" + proxy + ", " + a + ", 400, 0, 0), (" +
                       proxy + ", " + a + ", -100, 1, 0)");

            Browser browser = LogIn(account);
            browser.Get("/SysRoot/Members.aspx");
            // Both direct members are listed on first load.
            Assert.Equal(2, Rows(browser));
            // ddlQueryType 1 searches by member name, and isStat on adds the totals spans for the
            // matched rows.
            browser.Post("/SysRoot/Members.aspx", "ddlQueryType", "1", "txtKeyword", name, "isStat", "on", "btnQuery", "查询");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("uid=" + a + "\"", browser.Page);
            // Totals for a alone: Score 300 without InsureScore, up 400, down 100, tax 3 from the
            // game's revenue, and win -25 from its ChangeMoney.
            Assert.Contains("<span id=\"totalScoreSpan\">300</span>", browser.Page);
            Assert.Contains("<span id=\"totalUpScoreSpan\">400</span>", browser.Page);
            Assert.Contains("<span id=\"totalDownScoreSpan\">100</span>", browser.Page);
            Assert.Contains("<span id=\"allTaxSpan\">3</span>", browser.Page);
            Assert.Contains("<span id=\"totalWinSpan\">-25</span>", browser.Page);

            // Type 0 with an empty keyword lists everyone again, and without isStat the totals are
            // not rendered.
            browser.Post("/SysRoot/Members.aspx", "ddlQueryType", "0", "txtKeyword", "", "btnQuery", "查询");
            Assert.Equal(2, Rows(browser));
            Assert.DoesNotContain("totalScoreSpan", browser.Page);
        }

        [Fact]
        public void MemberListFiltersBySubProxyAndLockStateAndFindsNothingForUnknownIds()
        {
            string account = NewName("p5");
            int proxy = NewProxy(account);
            string subAccount = NewName("s5");
            int sub = NewProxy(subAccount, proxy);
            // The seed is one active and one frozen direct member, one member under the sub proxy,
            // and one under ID 1 outside the tree.
            NewMember(NewName("a5"), proxy);
            int frozen = NewMember(NewName("f5"), proxy, 0, 1);
            int below = NewMember(NewName("b5"), sub);
            NewMember(NewName("o5"), 1);

            Browser browser = LogIn(account);
            browser.Get("/SysRoot/Members.aspx");
            // The default lock filter hides the frozen member, so the two rows are the active
            // direct member and the sub proxy's member.
            Assert.Equal(2, Rows(browser));
            // -1 lifts the lock filter (3 rows); 1 keeps only frozen members, whose Score total is
            // 0.
            browser.Post("/SysRoot/Members.aspx", "ddlLockType", "-1", "btnQuery", "查询");
            Assert.Equal(3, Rows(browser));
            browser.Post("/SysRoot/Members.aspx", "ddlLockType", "1", "isStat", "on", "btnQuery", "查询");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("uid=" + frozen + "\"", browser.Page);
            Assert.Contains("<span id=\"totalScoreSpan\">0</span>", browser.Page);

            // ddlProxyQueryType 1 looks the proxy up by account and 0 by ID; either way only the
            // sub proxy's member comes back.
            browser.Post("/SysRoot/Members.aspx", "ddlLockType", "-1", "ddlProxyQueryType", "1", "txtProxyId", subAccount, "btnQuery", "查询");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("uid=" + below + "\"", browser.Page);
            browser.Post("/SysRoot/Members.aspx", "ddlProxyQueryType", "0", "txtProxyId", sub.ToString(), "btnQuery", "查询");
            Assert.Equal(1, Rows(browser));
            // ID 1 is outside this proxy's tree, so nothing is listed even though a member belongs
            // to it; an unknown account also lists nothing.
            browser.Post("/SysRoot/Members.aspx", "ddlProxyQueryType", "0", "txtProxyId", "1", "btnQuery", "查询");
            Assert.Equal(0, Rows(browser));
            browser.Post("/SysRoot/Members.aspx", "ddlProxyQueryType", "1", "txtProxyId", "nobody", "btnQuery", "查询");
            Assert.Equal(0, Rows(browser));
            // Type 0 searches by member ID, and abc matches no ID.
            browser.Post("/SysRoot/Members.aspx", "txtProxyId", "", "ddlQueryType", "0", "txtKeyword", "abc", "btnQuery", "查询");
            Assert.Equal(0, Rows(browser));
        }

        [Fact]
        public void MemberListOpenedForASubProxyQueriesTheProxyIdTypedLater()
        {
            string account = NewName("p5");
            int proxy = NewProxy(account);
            int sub = NewProxy(NewName("s5"), proxy);
            int own = NewMember(NewName("a5"), proxy);
            NewMember(NewName("b5"), sub);

            Browser browser = LogIn(account);
            // requestProxyId opens the list on the sub proxy's members only.
            browser.Get("/SysRoot/Members.aspx?requestProxyId=" + sub);
            Assert.Equal(1, Rows(browser));
            // A proxy ID typed into the form takes over from the requestProxyId still in the URL,
            // so the proxy's own direct member is listed.
            browser.Post("/SysRoot/Members.aspx?requestProxyId=" + sub, "ddlProxyQueryType", "0", "txtProxyId", proxy.ToString(), "btnQuery", "查询");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("uid=" + own + "\"", browser.Page);
        }

        [Fact]
        public void MemberListSortsAndPages()
        {
            string account = NewName("p5");
            int proxy = NewProxy(account);
            for (int i = 1; i <= 12; i++)
            {
                // Scores run 10, 20 … 120, so 120 and 10 each pick out a single member of this
                // proxy.
                NewMember(NewName("a5"), proxy, i * 10);
            }
            int richest = Convert.ToInt32(Db.Scalar("select UserID from Members where belongsAgent = " + proxy + " and Score = 120"));
            int poorest = Convert.ToInt32(Db.Scalar("select UserID from Members where belongsAgent = " + proxy + " and Score = 10"));

            Browser browser = LogIn(account);
            // orderbytype 0 on Score sorts high to low. The page holds 10 of the 12 rows, the
            // first uid link is the 120 member, and the 10 member is left for page two.
            browser.Get("/SysRoot/Members.aspx?orderbyfield=Score&orderbytype=0");
            Assert.Equal(10, Rows(browser));
            Assert.Contains("共12条", browser.Page);
            Assert.Equal(richest.ToString(), Regex.Match(browser.Page, "uid=(\\d+)").Groups[1].Value);
            Assert.DoesNotContain("uid=" + poorest + "\"", browser.Page);

            // Paging is an ASP.NET postback: __EVENTTARGET names the pager and __EVENTARGUMENT the
            // page number. Page 2 holds the remaining 2 rows, among them the lowest score.
            browser.Post("/SysRoot/Members.aspx?orderbyfield=Score&orderbytype=0", "__EVENTTARGET", "anpDataPager", "__EVENTARGUMENT", "2");
            Assert.Equal(2, Rows(browser));
            Assert.Contains("uid=" + poorest + "\"", browser.Page);
        }

        [Fact]
        public void ProxyAddsAMemberAndMovesItToASubProxy()
        {
            string account = NewName("p5");
            int proxy = NewProxy(account);
            string subAccount = NewName("s5");
            int sub = NewProxy(subAccount, proxy);
            string name = NewName("m5");

            Browser browser = LogIn(account);
            browser.Get("/SysRoot/MemberAdd.aspx");
            // The form must store the member under the logged-in proxy with the MD5 of the
            // password, the real name and sex, and the proxy's account as RecommendUserName, all
            // of which the query below requires in one row.
            browser.Post("/SysRoot/MemberAdd.aspx", "txtUserName", name, "txtPassword", "abc123", "txtRealName", "张三", "sex", "1",
                         "txtPhone", "13900000000", "txtQQ", "12345", "btnSubmit", "添加");
            Assert.Equal(new[] { "会员添加成功！" }, browser.Alerts());
            Assert.Equal("/SysRoot/Members.aspx", browser.ScriptRedirect());
            int uid = Convert.ToInt32(Db.Scalar("select UserID from Members where UserName = '" + name + "' and belongsAgent = " + proxy +
                                                " and Password = md5('abc123') and RealName = '张三' and Sex = 1 and RecommendUserName = '" + account + "'"));
            browser.Get("/SysRoot/Members.aspx");
            Assert.Contains("uid=" + uid + "\"", browser.Page);

            // The edit form shows the member name and the owning proxy's account.
            browser.Get("/SysRoot/MemberEdit.aspx?uid=" + uid);
            Assert.Contains("value=\"" + name + "\"", browser.Page);
            Assert.Contains("value=\"" + account + "\"", browser.Page);
            // Posting the sub proxy's account in txtBelongsProxyId moves the member under it; the
            // new login and bank passwords are stored as MD5.
            browser.Post("/SysRoot/MemberEdit.aspx?uid=" + uid, "txtPassword", "new123", "txtBankPassword", "bank456", "txtRealName", "李四",
                         "txtPhone", "13700000000", "txtQQ", "54321", "txtBelongsProxyId", subAccount, "btnSubmit", "保存");
            Assert.Equal(new[] { "会员信息提交成功！" }, browser.Alerts());
            Assert.Equal("/SysRoot/Members.aspx", browser.ScriptRedirect());
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("select count(*) from Members where UserID = " + uid + " and belongsAgent = " + sub +
                " and Password = md5('new123') and BankPassword = md5('bank456') and RealName = '李四' and Phone = '13700000000' and QQ = '54321'")));
            browser.Get("/SysRoot/Members.aspx");
            // A search by the sub proxy's account now finds the moved member.
            browser.Post("/SysRoot/Members.aspx", "ddlProxyQueryType", "1", "txtProxyId", subAccount, "btnQuery", "查询");
            Assert.Contains("uid=" + uid + "\"", browser.Page);
        }

        [Fact]
        public void AddRefusesAnExistingAccountAnEmptyNameAndAFrozenProxy()
        {
            string account = NewName("p5");
            int proxy = NewProxy(account);
            string taken = NewName("t5");
            // taken belongs to a member under ID 1, another proxy, yet the name still counts as
            // existing.
            NewMember(taken, 1);

            Browser browser = LogIn(account);
            browser.Get("/SysRoot/MemberAdd.aspx");
            browser.Post("/SysRoot/MemberAdd.aspx", "txtUserName", taken, "txtPassword", "abc123", "btnSubmit", "添加");
            Assert.Equal(new[] { "会员账号已存在！" }, browser.Alerts());
            // An empty name fails with a general alert plus the field message, and no member is
            // created for this proxy.
            browser.Post("/SysRoot/MemberAdd.aspx", "txtUserName", "", "txtPassword", "abc123", "btnSubmit", "添加");
            Assert.Equal(new[] { "会员添加失败！" }, browser.Alerts());
            Assert.Contains("请输入会员账号", browser.Page);
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("select count(*) from Members where belongsAgent = " + proxy)));

            // The proxy is frozen after login, so the session stays and the refusal comes from the
            // add itself.
            Db.Execute("update Proxy set freezeState = 1 where ProxyID = " + proxy);
            browser.Post("/SysRoot/MemberAdd.aspx", "txtUserName", NewName("m5"), "txtPassword", "abc123", "btnSubmit", "添加");
            Assert.Equal(new[] { "会员添加失败！" }, browser.Alerts());
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("select count(*) from Members where belongsAgent = " + proxy)));
        }

        [Fact]
        public void EditRefusesOtherProxysMembersUnknownAndOutsideProxiesAndKeepsBlankPasswords()
        {
            string account = NewName("p5");
            int proxy = NewProxy(account);
            int sub = NewProxy(NewName("s5"), proxy);
            int mine = NewMember(NewName("a5"), proxy);
            int below = NewMember(NewName("b5"), sub);

            Browser browser = LogIn(account);
            // below belongs to the sub proxy, so it is not a direct member and the edit is
            // refused.
            browser.Get("/SysRoot/MemberEdit.aspx?uid=" + below);
            browser.Post("/SysRoot/MemberEdit.aspx?uid=" + below, "txtBelongsProxyId", "", "btnSubmit", "保存");
            Assert.Equal(new[] { "会员不存在或者不是直属会员！" }, browser.Alerts());

            browser.Get("/SysRoot/MemberEdit.aspx?uid=" + mine);
            // An unknown proxy account is refused; only the start of the alert is matched, since
            // more text may follow.
            browser.Post("/SysRoot/MemberEdit.aspx?uid=" + mine, "txtBelongsProxyId", "nobody", "btnSubmit", "保存");
            Assert.StartsWith("代理账号不存在！", browser.Alerts()[0]);
            // agent01 exists but is outside this proxy's tree, so the save fails and the member
            // stays with the proxy.
            browser.Post("/SysRoot/MemberEdit.aspx?uid=" + mine, "txtBelongsProxyId", "agent01", "btnSubmit", "保存");
            Assert.Equal(new[] { "数据库操作操作失败" }, browser.Alerts());
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("select count(*) from Members where UserID = " + mine + " and belongsAgent = " + proxy)));

            // Blank password fields keep the stored values: the password stays the MD5 of m123456
            // and the bank password stays empty, while the phone changes. Naming the proxy's own
            // account keeps the owner.
            browser.Post("/SysRoot/MemberEdit.aspx?uid=" + mine, "txtPassword", "", "txtBankPassword", "", "txtPhone", "13600000000",
                         "txtBelongsProxyId", account, "btnSubmit", "保存");
            Assert.Equal(new[] { "会员信息提交成功！" }, browser.Alerts());
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("select count(*) from Members where UserID = " + mine + " and belongsAgent = " + proxy +
                                                       " and Password = md5('m123456') and BankPassword = '' and Phone = '13600000000'")));
        }
    }
}
