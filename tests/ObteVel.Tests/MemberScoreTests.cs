/*
 * Tests member administration through the Member.ashx actions, whose plain response bodies
 * ("success", "fail", "0", "1" or empty) are compared directly, and score transfers on the
 * UpDownScore page. A transfer first validates the member by ID or account and then posts an
 * amount; each entered unit moves 100 points, so 10 becomes 1000. Each test creates its own proxy
 * with a GUID-suffixed account and checks balances, member flags and ScoreChangeRecord rows in the
 * database. The score and tax history pages are checked for their filtering, paging and sorting,
 * and for the redirect they make when parameters are missing or malformed.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 会员的解锁、冻结、游戏与房间控制（Member.ashx），会员上下分（UpDownScore），上下分与税收记录
    /// </summary>
    [Collection("site")]
    public class MemberScoreTests
    {
        private const string UpDownScore = "/SysRoot/UpDownScore.aspx";

        private static string Suffix()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// otherFields and otherValues are appended to the column and value lists, so each must
        /// start with a comma and they must match in count. Both default to empty.
        /// </summary>
        private static int NewProxy(string account, long score, string otherFields = "", string otherValues = "")
        {
            Db.Execute("insert into Proxy(account, password, bankPassword, belongsAgent, ProxyLevel, score" + otherFields + ") values ('"
                + account + "', md5('p123456'), md5('b123456'), 1, 2, " + score + otherValues + ")");
            return Convert.ToInt32(Db.Scalar("select ProxyID from Proxy where account = '" + account + "'"));
        }

        /// <summary>
        /// Creates a member with the given starting Score under a proxy; passing proxy 1 gives a
        /// member that the test's own proxy does not own.
        /// </summary>
        private static int NewMember(string name, int proxyId, long score)
        {
            Db.Execute("insert into Members(UserName, Password, belongsAgent, Score) values ('" + name + "', md5('m123456'), " + proxyId + ", " + score + ")");
            return Convert.ToInt32(Db.Scalar("select UserID from Members where UserName = '" + name + "'"));
        }

        private static Browser LogIn(string account)
        {
            // Uses the password that NewProxy hashes for every proxy.
            return Browser.LogIn("/Login.aspx", account, "p123456");
        }

        /// <summary>
        /// Loads the page fresh and then validates the member. Type "0" looks the member up by ID
        /// and "1" by account.
        /// </summary>
        private static void Validate(Browser browser, string member, string type = "0")
        {
            browser.Get(UpDownScore);
            browser.Post(UpDownScore, "ddlValidateType", type, "txtUserId", member, "btnValidateMember", "验证会员");
        }

        /// <summary>
        /// Posts without a fresh Get, so it relies on the page left by Validate or the previous
        /// Move, and it sends the validate fields again with the amount.
        /// </summary>
        private static void Move(Browser browser, int userId, string amount, bool up)
        {
            browser.Post(UpDownScore, "ddlValidateType", "0", "txtUserId", userId.ToString(), "txtUserOperateNumber", amount,
                up ? "btnUserUpScore" : "btnUserDownScore", up ? "上分" : "下分");
        }

        /// <summary>
        /// Returns the response body, which is the action's whole result.
        /// </summary>
        private static string Handler(Browser browser, string query)
        {
            return browser.Get("/ProxyHandler/Member.ashx?action=" + query);
        }

        private static int Rows(Browser browser)
        {
            // Counts only rows marked as item rows, so header and pager rows are excluded.
            return Regex.Matches(browser.Page, "<tr class=\"item\">").Count;
        }

        [Fact]
        public void ProxyUnlocksFreezesAndControlsAMember()
        {
            string s = Suffix();
            int proxyId = NewProxy("mk" + s, 0);
            int userId = NewMember("mkm" + s, proxyId, 0);
            // Locks the machine, sets a serial and sets kx to 7 so that each action has something
            // to undo.
            Db.Execute("update Members set LockMachine = 1, MachineSerial = 'PC-" + s + "', kx = 7 where UserID = " + userId);
            Browser browser = LogIn("mk" + s);

            // 会员列表（全部状态）每行的操作链接（游戏控制的链接由页面询问控制值后补在末尾）
            Func<string, string, string> follow = (text, tail) =>
            {
                browser.Get("/SysRoot/Members.aspx?ddlLockType=-1");
                string href = Regex.Match(browser.Page, "href=\"\\.\\./(ProxyHandler/Member\\.ashx\\?action=[^\"]*uid=" + userId + "(&amp;[^\"]*)?)\"[^>]*>" + text + "</a>").Groups[1].Value;
                // An empty href means no such link exists for this member.
                Assert.NotEqual("", href);
                return browser.Get("/" + WebUtility.HtmlDecode(href) + tail);
            };
            Assert.Equal("success", follow("解锁机器", ""));
            Assert.Equal(0L, Db.Long("select LockMachine from Members where UserID = " + userId));
            // Unlocking also clears the machine serial to an empty string.
            Assert.Equal("", Db.Scalar("select MachineSerial from Members where UserID = " + userId));
            Assert.Equal("success", follow("冻结", ""));
            Assert.Equal(1L, Db.Long("select Disabled from Members where UserID = " + userId));
            Assert.Equal("success", follow("解冻", ""));
            Assert.Equal(0L, Db.Long("select Disabled from Members where UserID = " + userId));
            // The tail "-30" completes the link's control value, which is stored as −30.
            Assert.Equal("success", follow("游戏控制", "-30"));
            Assert.Equal(-30L, Db.Long("select ControlValue from Members where UserID = " + userId));
            Assert.Equal("success", follow("kx清零", ""));
            Assert.Equal(0L, Db.Long("select kx from Members where UserID = " + userId));
            // The five actions above leave exactly four operation-log rows naming this member.
            Assert.Equal(4L, Db.Long("select count(*) from OperateRecord where userId = " + proxyId + " and beOperatePerson = 'mkm" + s + "'"));

            browser.Get("/SysRoot/Memberkz.aspx");
            Assert.Equal("/SysRoot/Memberkz.aspx", browser.Url.AbsolutePath);
            // The member control page opens for a plain proxy without a redirect.
            Assert.Contains("TextBox1", browser.Page);
        }

        [Fact]
        public void MemberActionsRefuseAnotherProxysMemberAndBadInput()
        {
            string s = Suffix();
            NewProxy("mr" + s, 0);
            // This member belongs to proxy 1, not to the logged-in proxy.
            int otherId = NewMember("mro" + s, 1, 0);
            Db.Execute("update Members set LockMachine = 1 where UserID = " + otherId);
            Browser browser = LogIn("mr" + s);

            Assert.Equal("fail", Handler(browser, "unlock&uid=" + otherId));
            Assert.Equal("fail", Handler(browser, "freezeuser&uid=" + otherId + "&op=0"));
            Assert.Equal("fail", Handler(browser, "gamecontrol&uid=" + otherId + "&controlvalue=50"));
            // A non-numeric uid, like a non-numeric control value, returns an empty body rather
            // than "fail".
            Assert.Equal("", Handler(browser, "freezeuser&uid=abc&op=0"));
            Assert.Equal("", Handler(browser, "gamecontrol&uid=" + otherId + "&controlvalue=x"));
            Assert.Equal(1L, Db.Long("select LockMachine from Members where UserID = " + otherId));
            // A sum of zero here means freezing and game control left the member as it was.
            Assert.Equal(0L, Db.Long("select Disabled + ControlValue from Members where UserID = " + otherId));
        }

        [Fact]
        public void MemberActionsNeedALogin()
        {
            string s = Suffix();
            int userId = NewMember("mn" + s, 1, 0);
            Db.Execute("update Members set LockMachine = 1 where UserID = " + userId);
            var browser = new Browser();
            Handler(browser, "unlock&uid=" + userId);
            // Without a session each action redirects to the login page and changes nothing.
            Assert.Equal("/Login.aspx", browser.Url.AbsolutePath);
            Handler(browser, "freezeuser&uid=" + userId + "&op=0");
            Assert.Equal("/Login.aspx", browser.Url.AbsolutePath);
            Assert.Equal(1L, Db.Long("select LockMachine from Members where UserID = " + userId));
            Assert.Equal(0L, Db.Long("select Disabled from Members where UserID = " + userId));
        }

        [Fact]
        public void RoomControlIsConfirmedFromTheGameServersTable()
        {
            string s = Suffix();
            NewProxy("rc" + s, 0);
            // A random room ID from 100000 to 899999 keeps reruns from colliding with earlier
            // rows.
            int roomId = 100000 + new Random().Next(800000);
            // 游戏服务器的房间及其当前控制（游戏服务器收到指令后写入，替身不写，测试按游戏服务器的做法写入）
            Db.Execute("insert into GameRoomInfo(ServerID, ServerName, KindID, DataBaseName) values (" + roomId + ", 'room" + s + "', 1, 'renvatrouserdb')");
            // The stored control row says room at level 3 with value 2000.
            Db.Execute("insert into Proxy_GameRoomControl(roomID, kindID, GameLevel, ControlVal) values (" + roomId + ", 1, 3, 2000)");
            Browser browser = LogIn("rc" + s);

            // "0" means the requested setting matches the stored row, "1" means it does not. A
            // room ID 1000000 higher has no row and also gives "1".
            Assert.Equal("0", Handler(browser, "gameroomlevelcontrol&roomId=" + roomId + "&gameLevel=3"));
            Assert.Equal("1", Handler(browser, "gameroomlevelcontrol&roomId=" + roomId + "&gameLevel=5"));
            Assert.Equal("0", Handler(browser, "gameroomcontrol&roomId=" + roomId + "&controlVal=2000"));
            Assert.Equal("1", Handler(browser, "gameroomcontrol&roomId=" + roomId + "&controlVal=-100"));
            Assert.Equal("1", Handler(browser, "gameroomcontrol&roomId=" + (roomId + 1000000) + "&controlVal=2000"));
        }

        [Fact]
        public void ProxyMovesScoreUpAndDownToAMember()
        {
            string s = Suffix();
            int proxyId = NewProxy("ud" + s, 100000);
            int userId = NewMember("udm" + s, proxyId, 0);
            Browser browser = LogIn("ud" + s);

            Validate(browser, userId.ToString());
            Assert.Contains("会员帐号：udm" + s, browser.Page);
            // An amount of 10 moves 1000 points from the proxy to the member.
            Move(browser, userId, "10", true);
            Assert.Equal(new[] { "上分操作成功!" }, browser.Alerts());
            Assert.Equal(UpDownScore, browser.ScriptRedirect());
            // 100000 − 1000 = 99000 remains with the proxy.
            Assert.Equal(99000L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(1000L, Db.Long("select Score from Members where UserID = " + userId));
            Move(browser, userId, "3", false);
            Assert.Equal(new[] { "下分操作成功!" }, browser.Alerts());
            // Moving 3 down returns 300: 99000 + 300 = 99300, and 1000 − 300 = 700 is left on the
            // member.
            Assert.Equal(99300L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(700L, Db.Long("select Score from Members where UserID = " + userId));
            // Rows are Calculated:ChangeScore:SrcScore in insertion order: the up move is 0:1000:0
            // (the member had 0) and the down move is 1:300:1000 (the member had 1000).
            Assert.Equal("0:1000:0,1:300:1000", Db.Scalar("select group_concat(Calculated, ':', ChangeScore, ':', SrcScore order by ID) from ScoreChangeRecord where Type = 0 and Operator = "
                + proxyId + " and Target = " + userId));

            browser.Get(UpDownScore);
            // The page's totals are formatted with thousands separators.
            Assert.Contains("我的分数：99,300", browser.Page);
            Assert.Contains("总上分：1,000", browser.Page);
            Assert.Contains("总下分：300", browser.Page);
        }

        [Fact]
        public void ScoreMoveIsRefusedWhenABalanceIsShort()
        {
            string s = Suffix();
            int proxyId = NewProxy("sh" + s, 5000);
            int userId = NewMember("shm" + s, proxyId, 800);
            Browser browser = LogIn("sh" + s);

            Validate(browser, userId.ToString());
            // 51 × 100 = 5100 is more than the proxy's 5000.
            Move(browser, userId, "51", true);
            Assert.Equal(new[] { "上分失败：你的银行存款不够" }, browser.Alerts());
            // 9 × 100 = 900 is more than the member's 800.
            Move(browser, userId, "9", false);
            Assert.Equal(new[] { "下分失败：对方银行存款不够" }, browser.Alerts());
            // A huge amount is refused with the same balance alert.
            Move(browser, userId, "99999999999", true);
            Assert.Equal(new[] { "上分失败：你的银行存款不够" }, browser.Alerts());
            Assert.Equal(5000L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
            Assert.Equal(800L, Db.Long("select Score from Members where UserID = " + userId));
            // No refused move changed either balance or wrote a record.
            Assert.Equal(0L, Db.Long("select count(*) from ScoreChangeRecord where Operator = " + proxyId));
        }

        [Fact]
        public void ScoreMovesOnlyToAnExistingMemberOfTheProxy()
        {
            string s = Suffix();
            int proxyId = NewProxy("ow" + s, 100000);
            int otherId = NewMember("owo" + s, 1, 500);
            int sharedId = NewMember("ows" + s, 1, 0);
            // OtherOperator set to this proxy's account lets it manage a member that belongs to
            // proxy 1.
            Db.Execute("update Members set OtherOperator = 'ow" + s + "' where UserID = " + sharedId);
            Browser browser = LogIn("ow" + s);

            Validate(browser, "999999999");
            Assert.Equal(new[] { "亲，你输入的会员ID不存在！" }, browser.Alerts());
            // Type "1" looks the member up by account.
            Validate(browser, "nobody" + s, "1");
            Assert.Equal(new[] { "亲，你输入的会员帐号不存在！" }, browser.Alerts());
            Validate(browser, otherId.ToString());
            Assert.Equal(new[] { "该会员不是你的直属会员，您无权操作！" }, browser.Alerts());
            Assert.Equal(500L, Db.Long("select Score from Members where UserID = " + otherId));

            // 代他人管理（OtherOperator 为本代理账号）的会员可以上分
            Validate(browser, "ows" + s, "1");
            Assert.Contains("会员帐号：ows" + s, browser.Page);
            // 2 × 100 = 200 moves to the shared member, leaving 100000 − 200 = 99800.
            Move(browser, sharedId, "2", true);
            Assert.Equal(new[] { "上分操作成功!" }, browser.Alerts());
            Assert.Equal(200L, Db.Long("select Score from Members where UserID = " + sharedId));
            Assert.Equal(99800L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
        }

        [Fact]
        public void EmptyOrMalformedInputIsRefused()
        {
            string s = Suffix();
            int proxyId = NewProxy("em" + s, 100000);
            int userId = NewMember("emm" + s, proxyId, 0);
            Browser browser = LogIn("em" + s);

            Validate(browser, "");
            Assert.Equal(new[] { "请输入会员帐号或会员Id！" }, browser.Alerts());
            // An account name given with type "0" (ID) is refused as an invalid ID.
            Validate(browser, "emm" + s, "0");
            Assert.Equal(new[] { "请输入正确的会员Id！" }, browser.Alerts());
            // The member is validated again before each move so that the alert page is not what
            // gets posted.
            Validate(browser, userId.ToString());
            Move(browser, userId, "", true);
            Assert.Equal(new[] { "金币填写错误！" }, browser.Alerts());
            Validate(browser, userId.ToString());
            // Negative amounts are refused like empty ones, and both balances stay unchanged.
            Move(browser, userId, "-5", true);
            Assert.Equal(new[] { "金币填写错误！" }, browser.Alerts());
            Assert.Equal(0L, Db.Long("select Score from Members where UserID = " + userId));
            Assert.Equal(100000L, Db.Long("select score from Proxy where ProxyID = " + proxyId));
        }

        [Fact]
        public void UpDownScoreNeedsALicensedDomain()
        {
            // Keeps the site's port but swaps the host name, so requests arrive for a domain that
            // is not licensed and receive 403 with a message.
            var browser = new Browser(new Uri(SiteFixture.BaseUrl).Authority.Replace("localhost", "shop.example.com"));
            browser.Get(UpDownScore);
            Assert.Equal(HttpStatusCode.Forbidden, browser.Status);
            Assert.Contains("域名未授权", browser.Page);
        }

        [Fact]
        public void MovesAppearInTheScoreHistories()
        {
            string s = Suffix();
            int proxyId = NewProxy("hi" + s, 100000);
            int userId = NewMember("him" + s, proxyId, 0);
            Browser browser = LogIn("hi" + s);
            Validate(browser, userId.ToString());
            // Up 10 and down 4 give records of 1000 and 400.
            Move(browser, userId, "10", true);
            Move(browser, userId, "4", false);

            // op=1 lists up moves and op=0 lists down moves.
            browser.Get("/SysRoot/MemberScoreList.aspx?uid=" + userId + "&op=1");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>1,000</td>", browser.Page);
            Assert.Contains("<td>上分</td>", browser.Page);
            browser.Get("/SysRoot/MemberScoreList.aspx?uid=" + userId + "&op=0");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>400</td>", browser.Page);
            Assert.Contains("<td>下分</td>", browser.Page);
            browser.Get("/SysRoot/ProxyScoreList.aspx?pid=" + proxyId + "&op=1");
            Assert.Equal(1, Rows(browser));
            // The proxy's list shows the member as "name(id)".
            Assert.Contains("him" + s + "(" + userId + ")", browser.Page);
            Assert.Contains("共1条", browser.Page);
            // Only the up move has Calculated 0, matching the single row listed.
            Assert.Equal(1L, Db.Long("select count(*) from ScoreChangeRecord where Operator = " + proxyId + " and Calculated = 0"));
        }

        [Fact]
        public void ScoreHistoryIsPagedAndSorted()
        {
            string s = Suffix();
            // The balance covers twelve moves of 1 to 12 units, 7800 points in all.
            int proxyId = NewProxy("pg" + s, 1000000);
            int userId = NewMember("pgm" + s, proxyId, 0);
            Browser browser = LogIn("pg" + s);
            Validate(browser, userId.ToString());
            // Moves of 100, 200, … 1200 points give twelve records.
            for (int i = 1; i <= 12; i++)
            {
                Move(browser, userId, i.ToString(), true);
            }

            string list = "/SysRoot/ProxyScoreList.aspx?pid=" + proxyId + "&op=1";
            browser.Get(list);
            Assert.Equal(10, Rows(browser));
            Assert.Contains("共12条 第1/2页", browser.Page);
            // On this page the pager's postback target is plain "anpDataPager".
            browser.Post(list, "__EVENTTARGET", "anpDataPager", "__EVENTARGUMENT", "2");
            Assert.Equal(2, Rows(browser));
            Assert.Contains("共12条 第2/2页", browser.Page);

            // orderbytype 0 sorts descending, so the first item row holds 1200; orderbytype 1
            // sorts ascending and puts 100 first.
            browser.Get(list + "&orderbyfield=ChangeScore&orderbytype=0");
            // Lazy Singleline matching isolates the first item row.
            Assert.Contains("<td>1,200</td>", Regex.Match(browser.Page, "<tr class=\"item\">.*?</tr>", RegexOptions.Singleline).Value);
            browser.Get("/SysRoot/MemberScoreList.aspx?uid=" + userId + "&op=1&orderbyfield=ChangeScore&orderbytype=1");
            Assert.Contains("<td>100</td>", Regex.Match(browser.Page, "<tr class=\"item\">.*?</tr>", RegexOptions.Singleline).Value);
            Assert.Contains("共12条", browser.Page);
        }

        [Fact]
        public void TaxHistoriesShowTheRevenueOfGames()
        {
            string s = Suffix();
            int proxyId = NewProxy("tx" + s, 0);
            int userId = NewMember("txm" + s, proxyId, 0);
            int otherId = NewMember("txo" + s, 1, 0);
            // 游戏服务器写入的游戏记录：Revenue 为税收
            Db.Execute("insert into GameRecord(UserID, KindID, ServerID, BetScore, ChangeMoney, Revenue) values "
                + "(" + userId + ", 1, 101, 5000, 4750, 250), (" + userId + ", 2, 201, 3000, -3000, 0), (" + userId + ", 3, 301, 8000, 7600, 400), "
                + "(" + otherId + ", 1, 101, 5000, 4750, 333)");
            Browser browser = LogIn("tx" + s);

            browser.Get("/SysRoot/MemberTaxList.aspx?uid=" + userId);
            // Only the two games with nonzero revenue are listed.
            Assert.Equal(2, Rows(browser));
            Assert.Contains("<td>250</td>", browser.Page);
            // Kind 1 is shown by its game name.
            Assert.Contains("<td>百人牛牛</td>", browser.Page);
            browser.Get("/SysRoot/ProxyTaxList.aspx?pid=" + proxyId + "&orderbyfield=Revenue&orderbytype=0");
            Assert.Equal(2, Rows(browser));
            // Sorted by revenue descending, the first row holds 400.
            Assert.Contains("<td>400</td>", Regex.Match(browser.Page, "<tr class=\"item\">.*?</tr>", RegexOptions.Singleline).Value);
            // The other proxy's member is not listed.
            Assert.DoesNotContain("txo" + s, browser.Page);
        }

        [Fact]
        public void HistoriesWithoutParametersGoToTheHomePage()
        {
            string s = Suffix();
            NewProxy("np" + s, 0);
            Browser browser = LogIn("np" + s);
            // Each URL is missing a parameter or has a malformed one, and each redirects to the
            // home page.
            foreach (string page in new[] { "MemberScoreList.aspx", "ProxyScoreList.aspx", "MemberTaxList.aspx", "ProxyTaxList.aspx?pid=x", "ProxyScoreList.aspx?pid=1&op=query" })
            {
                browser.Get("/SysRoot/" + page);
                Assert.Equal("/SysRoot/Index.aspx", browser.Url.AbsolutePath);
            }
        }
    }
}
