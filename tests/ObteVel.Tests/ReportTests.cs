/*
 * Checks the dividend and profit reports, the member and game statistics and the locked-score list
 * against a known proxy tree. Tree inserts the proxies, members and GameRecord rows straight into
 * the tables; each test signs in as the tree's root, and the assertions read table rows with Row
 * and totals with Span. The expected amounts are worked out from the games Tree seeds, and the
 * dividend tests also check balances and the bonus and operation records left behind. Some tests
 * build a second Tree, whose rows must not show up for the first root.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 代理分红与盈利报表、给下级代理发红利、会员输赢统计、分红明细、游戏记录、会员游戏锁分
    /// </summary>
    [Collection("site")]
    public class ReportTests
    {
        /// <summary>
        /// Read once from the local clock when the class loads, then posted as both ends of the
        /// date range to select today's games.
        /// </summary>
        private static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>
        /// The random 8-hex-digit suffix keeps accounts unique across tests and runs.
        /// </summary>
        private static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>建一个代理（登录密码 pass123），ratio 为分红比例</summary>
        private static int NewProxy(string account, int parent, int ratio, long score = 0)
        {
            // Every proxy here is created at ProxyLevel 2; only the share ratio and the balance
            // vary.
            Db.Execute("insert into Proxy(account, password, bankPassword, name, belongsAgent, ProxyLevel, score, assignProportion) values ('"
                       + account + "', md5('pass123'), md5('bank123'), '" + account + "', " + parent + ", 2, " + score + ", " + ratio + ")");
            return Convert.ToInt32(Db.Scalar("select ProxyID from Proxy where account = '" + account + "'"));
        }

        private static int NewMember(string name, int proxyId, long score = 0)
        {
            Db.Execute("insert into Members(UserName, NickName, belongsAgent, Score) values ('" + name + "', '" + name + "', " + proxyId + ", " + score + ")");
            return Convert.ToInt32(Db.Scalar("select UserID from Members where UserName = '" + name + "'"));
        }

        /// <summary>游戏服务器写的一局：change 会员输赢（税后），revenue 税收</summary>
        private static void Game(int userId, int kind, long change, long revenue, string time = "now()")
        {
            // ServerID appends 01 to the kind (kind 2 gives 201, which the game page shows as
            // 炸金花初级场), and the bet is always 100; time is inserted as raw SQL, so "now()" is
            // evaluated by the database.
            Db.Execute("insert into GameRecord(UserID, KindID, ServerID, BetScore, ChangeMoney, Revenue, RecordTime) values (" + userId + ", "
                       + kind + ", " + kind + "01, 100, " + change + ", " + revenue + ", " + time + ")");
        }

        private static string Account(int proxyId)
        {
            return Db.Scalar("select account from Proxy where ProxyID = " + proxyId).ToString();
        }

        private static Browser LogIn(string account)
        {
            return Browser.LogIn("/Login.aspx", account, "pass123");
        }

        /// <summary>首格为 first 的表格行的各格文字（没有这一行时为 null）</summary>
        private static string[] Row(string page, string first)
        {
            // Finds the first row whose first cell is exactly first, escaped for the regex;
            // Singleline lets .*? cross line breaks, and the lazy match stops at that row's own
            // </tr>.
            Match m = Regex.Match(page, "<tr>\\s*<td>" + Regex.Escape(first) + "</td>(.*?)</tr>", RegexOptions.Singleline);
            // Returns first followed by each later cell's text, with inner tags stripped and
            // whitespace collapsed; returns null when there is no such row, which the tests use to
            // show that a row is absent.
            return m.Success
                ? new[] { first }.Concat(Regex.Matches(m.Groups[1].Value, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                                         .Select(c => Regex.Replace(Regex.Replace(c.Groups[1].Value, "<[^>]+>", ""), "\\s+", " ").Trim())).ToArray()
                : null;
        }

        private static string Span(string page, string id)
        {
            // A missing span yields an empty string, because a failed match's group value is
            // empty.
            return Regex.Match(page, "<span id=\"" + id + "\">([^<]*)</span>").Groups[1].Value;
        }

        /// <summary>
        /// 代理树：root（分红 60%）下有 c1（30%，其下 g 10%）和 c2（20%）；各有一个会员，今天各玩一局（mR 游戏1，m1、mG 游戏2，m2 游戏3），
        /// m1 另有 2020 年的一局。今天：root 树会员输赢 -390、税收 19；c1 树 -250 / 15；c2 -40 / 4；g -50 / 5
        /// </summary>
        private class Tree
        {
            public int Root, C1, C2, G, MR, M1, MG, M2;

            public Tree(long rootScore = 1000, long c1Score = 100)
            {
                // Root sits under ProxyID 1 at 60% with 1000; C1 has 30% and 100; C2 has 20%; G,
                // under C1, has 10%.
                Root = NewProxy(Unique("rr"), 1, 60, rootScore);
                C1 = NewProxy(Unique("rc"), Root, 30, c1Score);
                C2 = NewProxy(Unique("rc"), Root, 20);
                G = NewProxy(Unique("rg"), C1, 10);
                MR = NewMember(Unique("mr"), Root);
                M1 = NewMember(Unique("m1"), C1);
                MG = NewMember(Unique("mg"), G);
                M2 = NewMember(Unique("m2"), C2);
                // Today's tax totals 10 + 5 + 4 = 19 across the tree; MR's game pays no tax.
                Game(MR, 1, -100, 0);
                Game(M1, 2, -200, 10);
                Game(MG, 2, -50, 5);
                Game(M2, 3, -40, 4);
                // An old game that only all-time reports include.
                Game(M1, 2, -1000, 0, "'2020-01-01 10:00:00'");
            }
        }

        [Fact]
        public void SendingADividendPaysTheSubProxysShareOfItsTreeSinceTheLastOne()
        {
            var tree = new Tree();
            string c1 = Account(tree.C1);
            Browser browser = LogIn(Account(tree.Root));
            browser.Get("/SysRoot/ProxyProfit.aspx");
            // Only direct sub proxies get a pickProxy link carrying their ratio; G, below C1, gets
            // none.
            Assert.Contains("javascript:pickProxy(" + tree.C1 + ", '" + c1 + "', 30)", browser.Page);
            Assert.DoesNotContain("javascript:pickProxy(" + tree.G + ",", browser.Page);

            // c1 树至今：会员输赢 -1250，分红 30% = 375
            browser.Post("/SysRoot/ProxyProfit.aspx", "hfSubProxyId", tree.C1.ToString(), "btnSendBonus", "发放红利");
            Assert.Equal(new[] { "红利发送成功！" }, browser.Alerts());
            Assert.Equal("/SysRoot/ProxyProfit.aspx", browser.ScriptRedirect());
            // Root pays 375, so 1000 → 625, and C1 goes 100 → 475.
            Assert.Equal(625L, Db.Long("select score from Proxy where ProxyID = " + tree.Root));
            Assert.Equal(475L, Db.Long("select score from Proxy where ProxyID = " + tree.C1));
            // The stored win/loss is positive (1250); SrcScore is C1's balance before payment
            // (100).
            Assert.Equal("1250,30,375,100", Db.Scalar("select concat_ws(',', WinLost, ProfitProportion, BonusScore, SrcScore) from ProxyBonusRecord where ProxyID = " + tree.C1));
            Assert.Equal(1L, Db.Long("select count(*) from OperateRecord where userId = " + tree.Root + " and operateType = '发红利' and beOperatePerson = '" + c1 + "'"));

            // 已结算的时段不再发；之后的新输赢再发
            browser.Get("/SysRoot/ProxyProfit.aspx");
            browser.Post("/SysRoot/ProxyProfit.aspx", "hfSubProxyId", tree.C1.ToString(), "btnSendBonus", "发放红利");
            // With no new games since the last payment, there is no alert and no money moves.
            Assert.Empty(browser.Alerts());
            Assert.Equal(625L, Db.Long("select score from Proxy where ProxyID = " + tree.Root));
            // 一分钟后：之前的局与发放都早一分钟
            Db.Execute("update GameRecord set RecordTime = RecordTime - interval 1 minute where UserID in (" + tree.M1 + "," + tree.MG + ")");
            Db.Execute("update ProxyBonusRecord set EndTime = EndTime - interval 1 minute, CreateTime = CreateTime - interval 1 minute where ProxyID = " + tree.C1);
            // This game at now() falls after the shifted settlement, so only it is owed: 200 × 30%
            // = 60, and root goes 625 → 565.
            Game(tree.MG, 2, -200, 20);
            browser.Post("/SysRoot/ProxyProfit.aspx", "hfSubProxyId", tree.C1.ToString(), "btnSendBonus", "发放红利");
            Assert.Equal(new[] { "红利发送成功！" }, browser.Alerts());
            Assert.Equal(565L, Db.Long("select score from Proxy where ProxyID = " + tree.Root));

            browser.Get("/SysRoot/SendBounsDetail.aspx?ProxyIdText=" + tree.C1);
            Assert.Contains("共2条", browser.Page);
            Assert.Equal(new[] { tree.C1.ToString(), c1 }, Row(browser.Page, tree.C1.ToString()).Take(2));
            Assert.Contains("<td>375</td>", browser.Page);
            Assert.Contains("<td>60</td>", browser.Page);
            browser.Post("/SysRoot/SendBounsDetail.aspx?ProxyIdText=" + tree.C1, "isSummaryChecked", "on", "btnQuery", "查询");
            Assert.Contains("共1条", browser.Page);
            // Summary row: 2 payments, 1250 + 200 = 1,450 of win/loss and 375 + 60 = 435 paid.
            Assert.Equal(new[] { tree.C1.ToString(), c1, "2", "1,450", "435" }, Row(browser.Page, tree.C1.ToString()).Take(5));
            browser.Post("/SysRoot/SendBounsDetail.aspx", "ProxyIdText", tree.C2.ToString(), "btnQuery", "查询");
            // C2 has never been paid.
            Assert.Contains("共0条", browser.Page);
        }

        [Fact]
        public void TheRatioEnteredForANewSubProxyDrivesItsDividendAndStaysWhenItIsEdited()
        {
            int root = NewProxy(Unique("rr"), 1, 60, 1000);
            string child = Unique("rc");
            Browser browser = LogIn(Account(root));
            browser.Get("/SysRoot/ProxyAdd.aspx");
            // Only account, password and share are posted; 25 is below root's 60.
            browser.Post("/SysRoot/ProxyAdd.aspx", "txtUserName", child, "txtPassword", "pass123", "txtAssignProportion", "25", "btnSubmit", "添加");
            Assert.Equal(new[] { "代理添加成功！" }, browser.Alerts());
            int childId = Convert.ToInt32(Db.Scalar("select ProxyID from Proxy where account = '" + child + "'"));
            Game(NewMember(Unique("m"), childId), 2, -400, 0);

            // 输赢 -400，分红 25% = 100
            browser.Get("/SysRoot/ProxyProfitDetail.aspx?HandleType=0");
            // Cells 9 and 10 of the detail row hold the ratio and the dividend: 400 × 25% = 100.
            Assert.Equal(new[] { "25%", "100" }, Row(browser.Page, childId.ToString()).Skip(8).Take(2));
            browser.Get("/SysRoot/ProxyProfit.aspx");
            Assert.Contains("javascript:pickProxy(" + childId + ", '" + child + "', 25)", browser.Page);
            browser.Post("/SysRoot/ProxyProfit.aspx", "hfSubProxyId", childId.ToString(), "btnSendBonus", "发放红利");
            Assert.Equal(new[] { "红利发送成功！" }, browser.Alerts());
            // Root goes 1000 → 900, and the child 0 → 100.
            Assert.Equal(900L, Db.Long("select score from Proxy where ProxyID = " + root));
            Assert.Equal(100L, Db.Long("select score from Proxy where ProxyID = " + childId));

            browser.Get("/SysRoot/ProxyEdit.aspx?pid=" + childId);
            browser.Post("/SysRoot/ProxyEdit.aspx?pid=" + childId, "txtRealName", "李四", "txtAssignProportion", "25", "btnSubmit", "保存");
            Assert.Equal(new[] { "代理信息修改成功！" }, browser.Alerts());
            browser.Get("/SysRoot/ProxyProfit.aspx");
            Assert.Contains("javascript:pickProxy(" + childId + ", '" + child + "', 25)", browser.Page);
        }

        [Fact]
        public void DividendIsRefusedWithoutAShareRatioOrEnoughBalanceOrToOthersThanDirectSubProxies()
        {
            var tree = new Tree(rootScore: 10);
            // Zeroing C2's ratio sets up the missing-ratio refusal.
            Db.Execute("update Proxy set assignProportion = 0 where ProxyID = " + tree.C2);
            Browser browser = LogIn(Account(tree.Root));
            browser.Get("/SysRoot/ProxyProfit.aspx");
            browser.Post("/SysRoot/ProxyProfit.aspx", "hfSubProxyId", tree.C2.ToString(), "btnSendBonus", "发放红利");
            Assert.Equal(new[] { "未设置用户的分红比例！" }, browser.Alerts());

            browser.Post("/SysRoot/ProxyProfit.aspx", "hfSubProxyId", tree.C1.ToString(), "btnSendBonus", "发放红利");
            // C1 is owed 375, far above root's 10.
            Assert.Equal(new[] { "你的余额不足，请稍后发放！" }, browser.Alerts());

            browser.Post("/SysRoot/ProxyProfit.aspx", "hfSubProxyId", tree.G.ToString(), "btnSendBonus", "发放红利");
            // G isn't a direct sub proxy, and the next post names no sub proxy at all; both return
            // without an alert.
            Assert.Empty(browser.Alerts());
            browser.Get("/SysRoot/ProxyProfit.aspx");
            browser.Post("/SysRoot/ProxyProfit.aspx", "btnSendBonus", "发放红利");
            Assert.Empty(browser.Alerts());
            Assert.Equal(10L, Db.Long("select score from Proxy where ProxyID = " + tree.Root));
            Assert.Equal(0L, Db.Long("select count(*) from ProxyBonusRecord where belongsAgent = " + tree.Root));
            // Called directly, the procedure returns 3 for the zero-ratio C2.
            Assert.Equal(3L, Db.Long("begin not atomic declare r int; call USP_SendProxyBonus(" + tree.C2 + ", " + tree.Root + ", '', r); select r; end"));
        }

        [Fact]
        public void ProfitReportsFollowTheBasisThePeriodAndTheTree()
        {
            var tree = new Tree();
            string root = Account(tree.Root), c1 = Account(tree.C1);
            Browser browser = LogIn(root);

            // 今天、按输赢：root 依据 371 分红 60% = 222；c1 依据 235 → 70；c2 36 → 7
            browser.Get("/SysRoot/ProxyProfit1.aspx");
            browser.Post("/SysRoot/ProxyProfit1.aspx", "txtBeginTime", Today, "txtEndTime", Today, "ddlHandleType", "0", "btnQuery", "查询");
            Assert.Contains("共3条", browser.Page);
            // Win/loss basis: 390 lost − 19 tax = 371, and 371 × 60% = 222.6 shows as 222, so
            // fractions are dropped; C1 gets (250 − 15) × 30% = 70.5 → 70.
            Assert.Equal(new[] { tree.Root.ToString(), root, "2", "-390", "19", "371", "19", "371", "60%", "222" }, Row(browser.Page, tree.Root.ToString()).Take(10));
            Assert.Equal("70", Row(browser.Page, tree.C1.ToString())[9]);
            // Only root and its two direct sub proxies are listed, so G has no row.
            Assert.Null(Row(browser.Page, tree.G.ToString()));
            browser.Post("/SysRoot/ProxyProfit1.aspx", "txtBeginTime", Today, "txtEndTime", Today, "ddlQueryType", "1", "txtKeyword", c1,
                         "ddlHandleType", "-1", "btnQuery", "查询");
            Assert.Contains("共1条", browser.Page);
            // Handle type -1 takes the win/loss without deducting tax: 250 × 30% = 75.
            Assert.Equal(new[] { "250", "30%", "75" }, Row(browser.Page, tree.C1.ToString()).Skip(7).Take(3));

            // 不限时段、按税收（默认）：含 2020 年那局
            browser.Get("/SysRoot/ProxyProfitByTax.aspx");
            // All time, the losses are 100 + 200 + 50 + 40 + 1000 = 1,390; the tax basis is 19,
            // and 19 × 60% = 11.4 → 11.
            Assert.Equal(new[] { "-1,390", "19", "1,371", "19", "19", "60%", "11" }, Row(browser.Page, tree.Root.ToString()).Skip(3).Take(7));
            // An id search also finds G, two levels down.
            browser.Post("/SysRoot/ProxyProfitByTax.aspx", "ddlQueryType", "1", "txtKeyword", tree.G.ToString(), "btnQuery", "查询");
            Assert.Contains("共1条", browser.Page);
            Assert.NotNull(Row(browser.Page, tree.G.ToString()));

            // 明细：直属下级各一行与本级汇总；截止日只给日期时含当日
            browser.Get("/SysRoot/ProxyProfitDetail.aspx?StartTime=" + Today + "&EndTime=" + Today + "&HandleType=0");
            Assert.NotNull(Row(browser.Page, tree.C1.ToString()));
            Assert.NotNull(Row(browser.Page, tree.C2.ToString()));
            Assert.Null(Row(browser.Page, tree.Root.ToString()));
            // For root today: basis 371, its 60% is 222, 371 − 222 = 149, the direct subs'
            // dividends are 70 + 7 = 77, and 222 − 77 = 145.
            Assert.Equal(new[] { "371", "222", "149", "77", "145" },
                         new[] { "spStatWinLost", "spRecNextProxy", "spStatParentProfit", "spParentTotalProfitWinLost2", "spCurrentProfit" }.Select(id => Span(browser.Page, id)));
            browser.Get("/SysRoot/ProxyProfitDetail.aspx?ProxyId=" + tree.C1 + "&HandleType=-1");
            Assert.NotNull(Row(browser.Page, tree.G.ToString()));
            // C1 over all time: a basis of 1,250, 30% = 375, and G's 10% of 50 = 5.
            Assert.Equal(new[] { "1,250", "375", "5" }, new[] { "spStatWinLost", "spRecNextProxy", "spParentTotalProfitWinLost2" }.Select(id => Span(browser.Page, id)));
        }

        [Fact]
        public void MemberStatisticsListMembersWhoPlayedInTheProxysTreeWithTotals()
        {
            var tree = new Tree();
            string m1 = Db.Scalar("select UserName from Members where UserID = " + tree.M1).ToString();
            Browser browser = LogIn(Account(tree.Root));

            browser.Get("/SysRoot/MemberWinLostScore.aspx");
            Assert.Contains("共4条", browser.Page);
            // M1 over all time: two bets of 100 make 200, -200 and -1000 make -1,200, and with 10
            // tax the last two cells are 1,190.
            Assert.Equal(new[] { tree.M1.ToString(), m1, Account(tree.C1), "2", "200", "-1,200", "10", "1,190", "1,190" }, Row(browser.Page, tree.M1.ToString()));
            // Today, searched by C1's id: M1 and MG, with M1's win/loss at only -200.
            browser.Post("/SysRoot/MemberWinLostScore.aspx", "txtBeginTime", Today, "txtEndTime", Today, "ddlQueryType", "1", "txtKeyword", tree.C1.ToString(), "btnQuery", "查询");
            Assert.Contains("共2条", browser.Page);
            Assert.NotNull(Row(browser.Page, tree.MG.ToString()));
            Assert.Equal("-200", Row(browser.Page, tree.M1.ToString())[5]);
            browser.Post("/SysRoot/MemberWinLostScore.aspx", "ddlQueryType", "0", "txtKeyword", Account(tree.C2), "ddlHandleType", "1", "btnQuery", "查询");
            Assert.Contains("共1条", browser.Page);
            // Handle type 1 puts the tax in the last cell: M2 paid 4.
            Assert.Equal("4", Row(browser.Page, tree.M2.ToString())[8]);
        }

        [Fact]
        public void GameRecordsOfTheTreeFilterPageAndTotal()
        {
            var tree = new Tree();
            var other = new Tree();
            string mg = Db.Scalar("select UserName from Members where UserID = " + tree.MG).ToString();
            Browser browser = LogIn(Account(tree.Root));
            browser.Get("/SysRoot/GameRecord.aspx");
            // Without a start date the old game is left out (4 rows), and no row comes from the
            // other tree.
            Assert.Contains("共4条", browser.Page);
            Assert.Equal(new[] { mg + "(" + tree.MG + ")", Account(tree.G), "炸金花", "炸金花初级场", "100", "-50", "5" }, Row(browser.Page, mg + "(" + tree.MG + ")").Take(7));
            Assert.DoesNotContain("(" + other.MG + ")", browser.Page);

            // From 2020 on, all 5 games count: -1,390 with 19 tax.
            browser.Post("/SysRoot/GameRecord.aspx", "txtBeginTime", "2020-01-01", "isStat", "on", "btnQuery", "查询");
            Assert.Contains("共5条", browser.Page);
            Assert.Equal("-1,390", Span(browser.Page, "totalChangeMoneySpan"));
            Assert.Equal("19", Span(browser.Page, "totalRevenueSpan"));

            // Game 2 within C1's tree covers M1's two games and MG's one: -200 − 1000 − 50 =
            // -1,250.
            browser.Post("/SysRoot/GameRecord.aspx", "ddlGames", "2", "ddlProxyQueryType", "1", "txtProxy", Account(tree.C1), "isStat", "on", "btnQuery", "查询");
            Assert.Contains("共3条", browser.Page);
            Assert.Equal("-1,250", Span(browser.Page, "totalChangeMoneySpan"));
            browser.Post("/SysRoot/GameRecord.aspx", "ddlGames", "", "txtProxy", "", "ddlQueryType", "1", "txtKeyword", mg, "btnQuery", "查询");
            Assert.Contains("共1条", browser.Page);
            // An id from the other tree finds nothing.
            browser.Post("/SysRoot/GameRecord.aspx", "ddlQueryType", "0", "txtKeyword", other.MG.ToString(), "btnQuery", "查询");
            Assert.Contains("共0条", browser.Page);

            // Eight more games for MR today make 12 rows.
            for (int i = 0; i < 8; i++)
            {
                Game(tree.MR, 1, i, 0);
            }
            browser.Post("/SysRoot/GameRecord.aspx", "txtKeyword", "", "txtBeginTime", Today, "btnQuery", "查询");
            Assert.Contains("共12条", browser.Page);
            browser.Post("/SysRoot/GameRecord.aspx", "__EVENTTARGET", "anpDataPager", "__EVENTARGUMENT", "2", "txtBeginTime", Today);
            // Page 2 holds the last 2 of the 12 rows, counted as rows whose first cell ends in
            // "(UserID)", so a page shows 10 rows.
            Assert.Equal(2, Regex.Matches(browser.Page, "<tr>\\s*<td>[^<]*\\(\\d+\\)</td>").Count);
        }

        [Fact]
        public void LockedGameScoreListsTheTreesMembersInGameRichestFirst()
        {
            var tree = new Tree();
            var other = new Tree();
            // MR gets 100, and M2 gets 100 plus the UserID gap, so M2 is richer as long as UserIDs
            // grow with insertion.
            Db.Execute("update Members set Score = UserID - " + tree.MR + " + 100 where UserID in (" + tree.MR + "," + tree.M2 + ")");
            // other.M1 belongs to the other tree and must not be listed.
            Db.Execute("insert into GameScoreLocker(UserID, KindID, ServerID, EnterIP) values (" + tree.MR + ", 1, 101, '10.0.0.1'), ("
                       + tree.M2 + ", 3, 301, '10.0.0.2'), (" + other.M1 + ", 2, 201, '10.0.0.3')");
            Browser browser = LogIn(Account(tree.Root));
            browser.Get("/SysRoot/MemberGameScoreLocker.aspx");
            Assert.Contains("共2条", browser.Page);
            Assert.Null(Row(browser.Page, other.M1.ToString()));
            string[] top = Row(browser.Page, tree.M2.ToString());
            // After id and name come the proxy account, 百人牛牛 as both the game and the room for
            // kind 3, the balance, 0 and the entry IP.
            Assert.Equal(new[] { Account(tree.C2), "百人牛牛", "百人牛牛", (tree.M2 - tree.MR + 100).ToString(), "0", "10.0.0.2" }, top.Skip(2).Take(6));
            // M2's row comes before MR's: richest first.
            Assert.True(browser.Page.IndexOf("<td>" + tree.M2 + "</td>", StringComparison.Ordinal) < browser.Page.IndexOf("<td>" + tree.MR + "</td>", StringComparison.Ordinal));
        }

        [Fact]
        public void SendBonusAndScorePublishPagesOpen()
        {
            // A new Browser that never signs in.
            var browser = new Browser();
            browser.Get("/SysRoot/SendBonus.aspx");
            Assert.Contains("<form", browser.Page);
            browser.Get("/SysRoot/ScorePublishAndReclaim.aspx");
            Assert.Contains("会员总税收", browser.Page);
        }
    }
}
