/*
 * Integration tests for pay orders that drive the running site through a logged-in Browser and
 * check the database through Db. The tests insert order rows directly, the way the game client
 * would. Each test creates fresh proxy, member and order rows tagged with a random suffix, logs in
 * as the proxy or its operator, and then calls the handling endpoints or posts to the order pages.
 * It then asserts on the returned code, the rendered table rows, and the stored scores, statuses
 * and records. Order rows store GameAmount as the yuan amount times 100, and every score figure
 * asserted below follows from that factor.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 充值提现订单的列表、合计、完成与取消（代理经 Member.ashx，操作员经 ProxyOp.ashx）
    /// 订单由游戏客户端提交：测试像游戏一样写入 PayOrder（提现订单提交时已从会员分数中扣下 GameAmount）
    /// </summary>
    [Collection("site")]
    public class PayOrderTests
    {
        /// <summary>
        /// Proxy-side order management page. The first test shows that a plain GET lists pending
        /// orders only: its two rows drop to zero once both orders are handled.
        /// </summary>
        private const string Manage = "/SysRoot/PayOrderManage.aspx";

        private static string Suffix()
        {
            // Eight hex characters of a new GUID. Lookups by account or order number read a single
            // scalar, so a fresh suffix keeps them from matching rows left by earlier runs.
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static int NewProxy(string account, long score)
        {
            // Level-2 proxy under proxy 1 with login password p123456 and bank password b123456,
            // both hashed by the database's md5(). Its id is read back by the account just
            // inserted.
            Db.Execute("insert into Proxy(account, password, bankPassword, belongsAgent, ProxyLevel, score) values ('"
                + account + "', md5('p123456'), md5('b123456'), 1, 2, " + score + ")");
            return Convert.ToInt32(Db.Scalar("select ProxyID from Proxy where account = '" + account + "'"));
        }

        private static int NewMember(string name, int proxyId, long score)
        {
            // Member under the given proxy with password m123456. Its UserID is returned by
            // looking up the name.
            Db.Execute("insert into Members(UserName, Password, belongsAgent, Score) values ('" + name + "', md5('m123456'), " + proxyId + ", " + score + ")");
            return Convert.ToInt32(Db.Scalar("select UserID from Members where UserName = '" + name + "'"));
        }

        /// <summary>游戏客户端提交的订单：type 200 充值，201 提现</summary>
        private static long NewOrder(string orderNo, int userId, int proxyId, int type, long rmb, int status = 0, int category = 0, string time = null)
        {
            // GameAmount is written as rmb * 100, so rmb 50 becomes 5000 points. Status 0 is
            // pending, category defaults to 0, and the time is the database's now() unless a
            // "yyyy-MM-dd HH:mm:ss" string is passed.
            Db.Execute("insert into PayOrder(OrderNo, UserId, ProxyId, OrderStatus, PayAmount, GameAmount, OrderType, orderCategory, OrderTime) values ('"
                + orderNo + "', " + userId + ", " + proxyId + ", " + status + ", " + rmb + ", " + rmb * 100 + ", " + type + ", " + category + ", "
                + (time == null ? "now()" : "'" + time + "'") + ")");
            return Db.Long("select OrderId from PayOrder where OrderNo = '" + orderNo + "'");
        }


        private static string Member(Browser browser, string query)
        {
            // Member.ashx serves the logged-in proxy and ProxyOp.ashx the logged-in operator. The
            // query carries the action and its parameters, and the raw response body is the result
            // code the tests compare.
            return browser.Get("/ProxyHandler/Member.ashx?action=" + query);
        }

        private static string ProxyOp(Browser browser, string query)
        {
            return browser.Get("/ProxyHandler/ProxyOp.ashx?action=" + query);
        }

        private static int Rows(Browser browser)
        {
            // Counts only rows rendered with exactly this class attribute, so header and pager
            // rows are not included.
            return Regex.Matches(browser.Page, "<tr class=\"item\">").Count;
        }

        [Fact]
        public void ProxyApprovesARechargeAndCancelsAWithdrawal()
        {
            string s = Suffix();
            int proxyId = NewProxy("po" + s, 100000);
            int userId = NewMember("pom" + s, proxyId, 700);
            long recharge = NewOrder("R" + s, userId, proxyId, 200, 50);
            long withdrawal = NewOrder("W" + s, userId, proxyId, 201, 3);
            Browser browser = Browser.LogIn("/Login.aspx", "po" + s, "p123456");

            browser.Get(Manage);
            Assert.Equal(2, Rows(browser));
            Assert.Contains("R" + s, browser.Page);
            Assert.Contains("pom" + s + "(" + userId + ")", browser.Page);
            Assert.Contains(proxyId + "(po" + s + ")", browser.Page);

            // Approving the 50-yuan recharge moves 5000 points: the proxy goes from 100000 to
            // 95000 and the member from 700 to 5700. The score change record keeps ChangeScore
            // 5000, SrcScore 700 (the member's score before the change) and Calculated 0.
            Assert.Equal("0", Member(browser, "ordermgr&orderid=" + recharge + "&bankpass=b123456"));
            Assert.Equal(95000L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(5700L, Db.Long("select Score from Members where UserID = " + userId));
            Assert.Equal("1:po" + s, Db.Scalar("select concat(OrderStatus, ':', HandlerUserAccount) from PayOrder where OrderId = " + recharge));
            Assert.Equal("0:5000:700", Db.Scalar("select concat(Calculated, ':', ChangeScore, ':', SrcScore) from ScoreChangeRecord where Type = 0 and Operator = " + proxyId));

            // Cancelling the 3-yuan withdrawal returns its 300 held points to the member (5700 +
            // 300 = 6000). It leaves the proxy untouched, sets status -1 and stores the unescaped
            // remark.
            Assert.Equal("0", Member(browser, "ordercancel&orderid=" + withdrawal + "&remark=" + Uri.EscapeDataString("卡号有误")));
            Assert.Equal(6000L, Db.Long("select Score from Members where UserID = " + userId));
            Assert.Equal(95000L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal("-1:卡号有误", Db.Scalar("select concat(OrderStatus, ':', CancelRemark) from PayOrder where OrderId = " + withdrawal));
            // Login entries are excluded, so exactly the two handling operations remain, in the
            // order they were written.
            Assert.Equal("订单处理,取消订单", Db.Scalar("select group_concat(operateType order by operateRId) from OperateRecord where userId = " + proxyId + " and operateType <> '登录'"));

            // With both orders handled, the default list is empty. Posting back the status radio
            // list on its second item (value 1) shows the completed recharge.
            browser.Get(Manage);
            Assert.Equal(0, Rows(browser));
            browser.Post(Manage, "__EVENTTARGET", "rblOrderStatus$1", "rblOrderStatus", "1");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("R" + s, browser.Page);
        }

        [Fact]
        public void OperatorApprovesAndCancelsWithItsOperatePassword()
        {
            string s = Suffix();
            int proxyId = NewProxy("oo" + s, 100000);
            int userId = NewMember("oom" + s, proxyId, 0);
            // The operator belongs to the proxy and has its own OperatePassword, separate from its
            // login password o123456.
            Db.Execute("insert into Operator(ProxyId, Account, Password, OperatePassword) values (" + proxyId + ", 'op" + s + "', md5('o123456'), md5('ob123456'))");
            long recharge = NewOrder("OR" + s, userId, proxyId, 200, 20);
            long cancelled = NewOrder("OC" + s, userId, proxyId, 200, 10);
            Browser browser = Browser.LogIn("/OpLogin.aspx", "op" + s, "o123456");

            browser.Get("/OpRoot/PayOrderManage.aspx");
            Assert.Equal("/OpRoot/PayOrderManage.aspx", browser.Url.AbsolutePath);
            Assert.Equal(2, Rows(browser));

            // The operator's login password is refused as the bank password: the code is -1 and
            // the order stays pending. Only OperatePassword lets the handling through.
            Assert.Equal("-1", ProxyOp(browser, "ordermgr&orderid=" + recharge + "&bankpass=o123456"));
            Assert.Equal(0L, Db.Long("select OrderStatus from PayOrder where OrderId = " + recharge));
            Assert.Equal("0", ProxyOp(browser, "ordermgr&orderid=" + recharge + "&bankpass=ob123456"));
            // Approval by the operator debits the owning proxy, 100000 - 20 * 100 = 98000.
            // HandlerUserAccount records the operator's account, not the proxy's.
            Assert.Equal(98000L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(2000L, Db.Long("select Score from Members where UserID = " + userId));
            Assert.Equal("1:op" + s, Db.Scalar("select concat(OrderStatus, ':', HandlerUserAccount) from PayOrder where OrderId = " + recharge));

            // Cancelling a recharge moves no score, so the member keeps 2000; only the status
            // becomes -1.
            Assert.Equal("0", ProxyOp(browser, "ordercancel&orderid=" + cancelled + "&remark=no"));
            Assert.Equal(2000L, Db.Long("select Score from Members where UserID = " + userId));
            Assert.Equal(-1L, Db.Long("select OrderStatus from PayOrder where OrderId = " + cancelled));
            // A non-numeric order id gives -1, the same code as a wrong password.
            Assert.Equal("-1", ProxyOp(browser, "ordermgr&orderid=x&bankpass=ob123456"));

            // The operator page also reads the status filter from the query string; -1 lists the
            // one cancelled order.
            browser.Get("/OpRoot/PayOrderManage.aspx?rblOrderStatus=-1");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("OC" + s, browser.Page);
        }

        [Fact]
        public void ApprovedWithdrawalGivesTheHeldScoreToTheProxy()
        {
            string s = Suffix();
            int proxyId = NewProxy("pw" + s, 1000);
            int userId = NewMember("pwm" + s, proxyId, 200);
            long withdrawal = NewOrder("PW" + s, userId, proxyId, 201, 8);
            Browser browser = Browser.LogIn("/Login.aspx", "pw" + s, "p123456");

            // The member's 800 points were already deducted when the order was placed, so approval
            // leaves the member at 200. The proxy gains them instead (1000 + 800 = 1800), the
            // member's totalDownScore records 800, and the score change record is written with
            // Calculated 2.
            Assert.Equal("0", Member(browser, "ordermgr&orderid=" + withdrawal + "&bankpass=b123456"));
            Assert.Equal(1800L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(200L, Db.Long("select Score from Members where UserID = " + userId));
            Assert.Equal(800L, Db.Long("select totalDownScore from Members where UserID = " + userId));
            Assert.Equal("2:800", Db.Scalar("select concat(Calculated, ':', ChangeScore) from ScoreChangeRecord where Type = 0 and Operator = " + proxyId));
        }

        [Fact]
        public void HandlingIsRefusedWithItsCodeAndMovesNothing()
        {
            string s = Suffix();
            int proxyId = NewProxy("pr" + s, 1000);
            int userId = NewMember("prm" + s, proxyId, 0);
            // The 11-yuan recharge needs 1100 points while the proxy holds 1000. The next two
            // orders are created already completed and already cancelled.
            long big = NewOrder("PB" + s, userId, proxyId, 200, 11);
            long done = NewOrder("PD" + s, userId, proxyId, 201, 2, 1);
            long cancelled = NewOrder("PC" + s, userId, proxyId, 201, 2, -1);
            // An order of a member under proxy 1 with ProxyId 1, so it does not belong to the
            // logged-in proxy.
            long others = NewOrder("PO" + s, NewMember("pro" + s, 1, 0), 1, 200, 1);
            Browser browser = Browser.LogIn("/Login.aspx", "pr" + s, "p123456");

            // Result codes: -1 for a wrong bank password or a non-numeric id; 2 when the recharge
            // exceeds the proxy's balance; 1 for an order already completed or cancelled, whether
            // approving or cancelling; 3 for another proxy's order and for an id 100000 past it.
            Assert.Equal("-1", Member(browser, "ordermgr&orderid=" + big + "&bankpass=wrong"));
            Assert.Equal("-1", Member(browser, "ordermgr&orderid=abc&bankpass=b123456"));
            Assert.Equal("2", Member(browser, "ordermgr&orderid=" + big + "&bankpass=b123456"));
            Assert.Equal("1", Member(browser, "ordermgr&orderid=" + done + "&bankpass=b123456"));
            Assert.Equal("1", Member(browser, "ordercancel&orderid=" + done));
            Assert.Equal("1", Member(browser, "ordercancel&orderid=" + cancelled));
            Assert.Equal("3", Member(browser, "ordermgr&orderid=" + others + "&bankpass=b123456"));
            Assert.Equal("3", Member(browser, "ordercancel&orderid=" + (others + 100000)));

            // None of the refusals changes a score or a status (0, 1, -1, 0 in id order), and none
            // writes an operation record other than the login.
            Assert.Equal(1000L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(0L, Db.Long("select Score from Members where UserID = " + userId));
            Assert.Equal("0,1,-1,0", Db.Scalar("select group_concat(OrderStatus order by OrderId) from PayOrder where OrderId in (" + big + "," + done + "," + cancelled + "," + others + ")"));
            Assert.Equal(0L, Db.Long("select count(*) from OperateRecord where userId = " + proxyId + " and operateType <> '登录'"));
        }

        /// <summary>回发订单查询页，带上页面显示的当天时间段</summary>
        private static void Query(Browser browser, params string[] fields)
        {
            // Today's date in the same format the page uses for its default range.
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            // A flat array of alternating names and values: the begin and end fields cover today
            // from 00:00:00 to 23:59:59 and are placed ahead of the caller's pairs.
            var all = new string[fields.Length + 4];
            all[0] = "txtBeginTime";
            all[1] = today + " 00:00:00";
            all[2] = "txtEndTime";
            all[3] = today + " 23:59:59";
            fields.CopyTo(all, 4);
            browser.Post("/SysRoot/PayOrders.aspx", all);
        }

        [Fact]
        public void PayOrdersAreSearchedPagedAndTotalled()
        {
            string s = Suffix();
            int proxyId = NewProxy("ps" + s, 0);
            int userId = NewMember("psm" + s, proxyId, 0);
            int otherId = NewMember("pso" + s, proxyId, 0);
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            for (int i = 0; i < 11; i++)
            {
                // Eleven recharges of 10 to 20 yuan today, at 10:00:00 to 10:00:10, all in
                // category 101. The expression i % 2 makes odd i completed (1) and even i pending
                // (0).
                NewOrder("S" + i + s, userId, proxyId, 200, 10 + i, i % 2, 101, today + " 10:00:" + i.ToString("00"));
            }
            // Two completed withdrawals in category 100, one for each member of the proxy, and a
            // 500-yuan recharge dated yesterday that today's default range leaves out.
            NewOrder("SW" + s, userId, proxyId, 201, 7, 1, 100, today + " 11:00:00");
            NewOrder("SO" + s, otherId, proxyId, 201, 9, 1, 100, today + " 11:00:00");
            NewOrder("SY" + s, userId, proxyId, 200, 500, 1, 101, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + " 11:00:00");
            // Only SW gets a handler account, so the handler filter below must narrow the list to
            // that one order.
            Db.Execute("update PayOrder set HandlerUserAccount = 'h" + s + "' where OrderNo = 'SW" + s + "'");
            Browser browser = Browser.LogIn("/Login.aspx", "ps" + s, "p123456");

            // Thirteen orders fall on today: 10 on the first page, and 3 on page 2 after a pager
            // postback with argument 2.
            browser.Get("/SysRoot/PayOrders.aspx");
            Assert.Equal(10, Rows(browser));
            Assert.Contains("SW" + s, browser.Page);
            Query(browser, "__EVENTTARGET", "anpDataPager", "__EVENTARGUMENT", "2");
            Assert.Equal(3, Rows(browser));

            browser.Get("/SysRoot/PayOrders.aspx");
            // Order type 200 plus a search by member name (query type 1) with isStat on gives the
            // 11 recharges, 10 of them on the page. The up total counts only completed orders.
            Query(browser, "drpOrderType", "200", "ddlQueryType", "1", "txtKeyword", "psm" + s, "isStat", "on", "btnQuery", "查询");
            Assert.Equal(10, Rows(browser));
            Assert.DoesNotContain("SW" + s, browser.Page);
            // 完成的充值：S1, S3, S5, S7, S9 共 11+13+15+17+19 = 75 元
            Assert.Contains("上分合计：<span id=\"totalUpScoreSpan\">7,500</span>（<span id=\"totalUpScoreSpanRMB\">75</span>元）", browser.Page);
            Assert.Contains("下分合计：<span id=\"totalDownScoreSpan\">0</span>", browser.Page);

            // Type 0 with category 100 and an empty keyword gives both members' withdrawals. The
            // down total is 7 + 9 = 16 yuan, shown as 1,600 points.
            Query(browser, "drpOrderType", "0", "drpOrderCategory", "100", "ddlQueryType", "0", "txtKeyword", "", "isStat", "on", "btnQuery", "查询");
            Assert.Equal(2, Rows(browser));
            Assert.Contains("下分合计：<span id=\"totalDownScoreSpan\">1,600</span>（<span id=\"totalDownScoreSpanRMB\">16</span>元）", browser.Page);
            // This post omits isStat, so the page renders no total spans at all.
            Query(browser, "drpOrderCategory", "0", "txtHandlerUserAccount", "h" + s, "btnQuery", "查询");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("SW" + s, browser.Page);
            Assert.DoesNotContain("totalUpScoreSpan", browser.Page);

            // A GET range covering yesterday (%20 is the space before 23:59:59) returns only the
            // order dated yesterday.
            browser.Get("/SysRoot/PayOrders.aspx?txtBeginTime=" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + "&txtEndTime=" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + "%2023:59:59");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("SY" + s, browser.Page);
        }
    }
}
