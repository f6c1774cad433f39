/*
 * Drives the operator pages under OpRoot and the ProxyOp.ashx handler against the shared database,
 * plus the proxy's own password page. Operator creates a proxy and one of its operators with raw
 * SQL and logs in on OpLogin.aspx. The operator then acts for that proxy, and the tests read back
 * proxy scores, member scores, the operator's QuotaScore and the log tables to see what changed.
 * MoveMember and MoveProxy first validate the target and then post the amount, so each call is one
 * complete move. A seven-character GUID suffix keeps every test's accounts apart.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 操作员的框架与菜单、会员管理与解锁冻结（ProxyOp.ashx）、额度内的会员与代理上下分、记录与日志、修改密码；
    /// 以及代理的修改密码
    /// </summary>
    [Collection("site")]
    public class OperatorPagesTests
    {
        /// <summary>
        /// Each path is used for both the GET and the follow-up posts.
        /// </summary>
        private const string UpDownScore = "/OpRoot/UpDownScore.aspx";
        private const string ProxyUpScore = "/OpRoot/ProxyUpScore.aspx";

        private static string Suffix()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 7);
        }

        /// <summary>总代理下的代理（登录密码 p123456，银行密码 b123456）</summary>
        private static int NewProxy(string account, long score, int parent = 1)
        {
            // Every proxy gets login password p123456, bank password b123456, a name of 名 plus the
            // account, and a fixed phone; the password tests check that the name and phone
            // survive.
            Db.Execute("insert into Proxy(account, password, bankPassword, name, phone, belongsAgent, ProxyLevel, score) values ('" + account
                + "', md5('p123456'), md5('b123456'), '名" + account + "', '13900000000', " + parent + ", 2, " + score + ")");
            return Convert.ToInt32(Db.Scalar("select ProxyID from Proxy where account = '" + account + "'"));
        }

        /// <summary>代理的操作员（登录密码 o123456，操作密码 k123456）</summary>
        private static void NewOperator(string account, int proxyId, long quota)
        {
            // The operator is enabled, and QuotaScore is how much it may still move upward. Its
            // passwords differ from the proxy's, so a test can tell which one a page checks.
            Db.Execute("insert into Operator(ProxyId, Account, Password, OperatePassword, IsEnabled, QuotaScore) values (" + proxyId + ", '"
                + account + "', md5('o123456'), md5('k123456'), 1, " + quota + ")");
        }

        private static int NewMember(string name, int proxyId, long score)
        {
            Db.Execute("insert into Members(UserName, Password, belongsAgent, Score) values ('" + name + "', md5('m123456'), " + proxyId + ", " + score + ")");
            return Convert.ToInt32(Db.Scalar("select UserID from Members where UserName = '" + name + "'"));
        }

        /// <summary>新代理（分数 score）及其操作员（额度 quota），以操作员登录</summary>
        private static Browser Operator(string s, long score, long quota, out int proxyId)
        {
            // The accounts share the suffix, with p for the proxy and o for the operator; the
            // proxy hangs under ID 1.
            proxyId = NewProxy("p" + s, score);
            NewOperator("o" + s, proxyId, quota);
            return Browser.LogIn("/OpLogin.aspx", "o" + s, "o123456");
        }

        private static int Rows(Browser browser)
        {
            // List and record rows carry class item.
            return Regex.Matches(browser.Page, "<tr class=\"item\">").Count;
        }

        private static void MoveMember(Browser browser, int userId, string amount, bool up)
        {
            // Loads the page, validates the member by ID (ddlValidateType 0), then posts the
            // amount with the up or down button. Amounts are in units of 100, so 30 becomes 3000.
            browser.Get(UpDownScore);
            browser.Post(UpDownScore, "ddlValidateType", "0", "txtUserId", userId.ToString(), "btnValidateMember", "验证会员");
            browser.Post(UpDownScore, "ddlValidateType", "0", "txtUserId", userId.ToString(), "txtUserOperateNumber", amount,
                up ? "btnUserUpScore" : "btnUserDownScore", up ? "上分" : "下分");
        }

        private static void MoveProxy(Browser browser, int proxyId, string amount, bool up)
        {
            // The same two-step move for a sub proxy on the proxy score page.
            browser.Get(ProxyUpScore);
            browser.Post(ProxyUpScore, "ddlValidateType", "0", "txtProxyId", proxyId.ToString(), "btnValidateProxy", "验证");
            browser.Post(ProxyUpScore, "ddlValidateType", "0", "txtProxyId", proxyId.ToString(), "txtProxyOperateNumber", amount,
                up ? "btnProxyUpScore" : "btnProxyDownScore", up ? "上分" : "下分");
        }

        private static string Handler(Browser browser, string query)
        {
            // Returns the handler's raw response body, with action and its parameters appended to
            // the query string.
            return browser.Get("/ProxyHandler/ProxyOp.ashx?action=" + query);
        }

        [Fact]
        public void EveryMenuLinkOpens()
        {
            Browser browser = Operator(Suffix(), 0, 0, out int proxyId);
            // admin/index.aspx is only requested. Each frame must then answer 200 on its own path
            // rather than redirect.
            browser.Get("/admin/index.aspx");
            foreach (string frame in new[] { "top", "main", "right" })
            {
                browser.Get("/OpRoot/" + frame + ".aspx");
                Assert.Equal(HttpStatusCode.OK, browser.Status);
                Assert.Equal("/OpRoot/" + frame + ".aspx", browser.Url.AbsolutePath);
            }

            browser.Get("/OpRoot/main.aspx");
            // Collects the links that open in the right frame, HTML-decoded so &amp; becomes &
            // before they are compared and requested.
            var links = Regex.Matches(browser.Page, "href=\"([^\"]+)\" target=\"right\"").Cast<Match>()
                .Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
            Assert.Contains("ProxyScoreList.aspx?pid=" + proxyId + "&op=1", links);
            // 充值提现订单（PayOrderManage）属订单的任务，游戏记录（GameRecord）要等报表的存储过程：不在此测
            foreach (string link in links.Where(l => !l.StartsWith("PayOrderManage") && !l.StartsWith("GameRecord")))
            {
                // Each link must load with 200 and keep its path; the query string is dropped for
                // the comparison.
                browser.Get("/OpRoot/" + link);
                Assert.Equal(HttpStatusCode.OK, browser.Status);
                Assert.Equal("/OpRoot/" + link.Split('?')[0], browser.Url.AbsolutePath);
            }
        }

        [Fact]
        public void OperatorAddsEditsUnlocksAndFreezesAMember()
        {
            string s = Suffix();
            Browser browser = Operator(s, 0, 0, out int proxyId);
            browser.Get("/OpRoot/MemberAdd.aspx");
            browser.Post("/OpRoot/MemberAdd.aspx", "txtUserName", "m" + s, "txtPassword", "m123456", "txtRealName", "李四", "sex", "0",
                "txtPhone", "13700000000", "txtQQ", "5566", "btnSubmit", "添加");
            Assert.Equal(new[] { "会员添加成功！" }, browser.Alerts());
            // The new member belongs to the operator's proxy and records the operator's account in
            // OtherOperator.
            Assert.Equal(proxyId + ",李四,13700000000,0,o" + s, Db.Scalar("select concat_ws(',', belongsAgent, RealName, Phone, Sex, OtherOperator) from Members where UserName = 'm" + s + "'"));
            int userId = Convert.ToInt32(Db.Scalar("select UserID from Members where UserName = 'm" + s + "'"));

            browser.Get("/OpRoot/Members.aspx");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>m" + s + "</td>", browser.Page);

            browser.Get("/OpRoot/MemberEdit.aspx?uid=" + userId);
            Assert.Contains("value=\"李四\"", browser.Page);
            browser.Post("/OpRoot/MemberEdit.aspx?uid=" + userId, "txtRealName", "王五", "txtPhone", "13600000000", "txtQQ", "7788",
                "txtBelongsProxyId", "p" + s, "txtPassword", "n123456", "btnSubmit", "保存");
            Assert.Equal(new[] { "会员信息提交成功！" }, browser.Alerts());
            // The last field is the comparison Password = md5('n123456'), which reads 1 when the
            // new password was stored.
            Assert.Equal("王五,13600000000,7788,1", Db.Scalar("select concat_ws(',', RealName, Phone, QQ, Password = md5('n123456')) from Members where UserID = " + userId));

            // The lock is set directly in the table. unlock clears LockMachine, freezeuser with
            // op=0 sets Disabled and op=1 clears it, and each answers success.
            Db.Execute("update Members set LockMachine = 1, MachineSerial = 'PC-" + s + "' where UserID = " + userId);
            Assert.Equal("success", Handler(browser, "unlock&uid=" + userId));
            Assert.Equal(0L, Db.Long("select LockMachine from Members where UserID = " + userId));
            Assert.Equal("success", Handler(browser, "freezeuser&uid=" + userId + "&op=0"));
            Assert.Equal(1L, Db.Long("select Disabled from Members where UserID = " + userId));
            browser.Get("/OpRoot/Members.aspx?ddlLockType=1");
            // With the frozen filter in the query string, the list offers the unfreeze link with
            // op=1.
            Assert.Contains("action=freezeuser&amp;uid=" + userId + "&amp;op=1\">解冻", browser.Page);
            Assert.Equal("success", Handler(browser, "freezeuser&uid=" + userId + "&op=1"));
            Assert.Equal(0L, Db.Long("select Disabled from Members where UserID = " + userId));
            // OperateRecord files these entries under the proxy's ID in userId and ends their text
            // with the operator's account; three match this member.
            Assert.Equal(3L, Db.Long("select count(*) from OperateRecord where userId = " + proxyId + " and beOperatePerson = 'm" + s
                + "' and operateContent like '%操作人o" + s + "'"));
        }

        [Fact]
        public void MemberPagesAndActionsRefuseWhatIsNotTheirs()
        {
            string s = Suffix();
            Browser browser = Operator(s, 0, 0, out int proxyId);
            // A member of proxy ID 1, outside the operator's proxy, seeded as locked.
            int otherId = NewMember("x" + s, 1, 0);
            Db.Execute("update Members set LockMachine = 1 where UserID = " + otherId);

            // Actions on a member outside the proxy answer fail, and a non-numeric uid gets an
            // empty answer; the member's lock and freeze states stay as seeded.
            Assert.Equal("fail", Handler(browser, "unlock&uid=" + otherId));
            Assert.Equal("fail", Handler(browser, "freezeuser&uid=" + otherId + "&op=0"));
            Assert.Equal("", Handler(browser, "freezeuser&uid=abc&op=0"));
            Assert.Equal("1,0", Db.Scalar("select concat_ws(',', LockMachine, Disabled) from Members where UserID = " + otherId));

            browser.Get("/OpRoot/MemberAdd.aspx");
            // Adding an existing name fails whoever owns it.
            browser.Post("/OpRoot/MemberAdd.aspx", "txtUserName", "x" + s, "txtPassword", "m123456", "btnSubmit", "添加");
            Assert.Equal(new[] { "会员账号已存在！" }, browser.Alerts());
            browser.Get("/OpRoot/MemberEdit.aspx?uid=" + otherId);
            // Editing that member is refused. An unknown owner account gets its own alert ending
            // in a newline, and RealName is left as it was.
            browser.Post("/OpRoot/MemberEdit.aspx?uid=" + otherId, "txtRealName", "赵六", "txtPhone", "1", "btnSubmit", "保存");
            Assert.Equal(new[] { "不存在的会员或者当前代理不为一级代理且不是直属会员！" }, browser.Alerts());
            browser.Post("/OpRoot/MemberEdit.aspx?uid=" + otherId, "txtRealName", "赵六", "txtPhone", "1", "txtBelongsProxyId", "none" + s, "btnSubmit", "保存");
            Assert.Equal(new[] { "代理账号不存在！\n" }, browser.Alerts());
            Assert.Equal("", Db.Scalar("select RealName from Members where UserID = " + otherId));
            // MemberEdit without uid sends the operator back to main.aspx.
            browser.Get("/OpRoot/MemberEdit.aspx");
            Assert.Equal("/OpRoot/main.aspx", browser.Url.AbsolutePath);

            // 退出后：操作员页面、处理程序与登录时一并给出的代理会话都不再可用
            browser.Get("/OpLoginOut.aspx");
            // The handler's answer is not checked; after logout the request ends on the proxy
            // login page.
            Handler(browser, "unlock&uid=" + otherId);
            Assert.Equal("/Login.aspx", browser.Url.AbsolutePath);
            // Proxy pages also go back to Login.aspx and operator pages to OpLogin.aspx;
            // LockMachine still being 1 shows the unlock after logout had no effect.
            browser.Get("/SysRoot/Top.aspx");
            Assert.Equal("/Login.aspx", browser.Url.AbsolutePath);
            browser.Get("/OpRoot/Members.aspx");
            Assert.Equal("/OpLogin.aspx", browser.Url.AbsolutePath);
            Assert.Equal(1L, Db.Long("select LockMachine from Members where UserID = " + otherId));
        }

        [Fact]
        public void OperatorMovesScoreToAMemberWithinItsQuota()
        {
            string s = Suffix();
            Browser browser = Operator(s, 100000, 5000, out int proxyId);
            int userId = NewMember("m" + s, proxyId, 0);

            // Up 30 means 3000: the proxy drops from 100000 to 97000, the member rises to 3000,
            // and the quota drops from 5000 to 2000.
            MoveMember(browser, userId, "30", true);
            Assert.Equal(new[] { "上分操作成功!" }, browser.Alerts());
            Assert.Equal("97000,3000,2000", Db.Scalar("select concat_ws(',', (select score from Proxy where ProxyID = " + proxyId
                + "), (select Score from Members where UserID = " + userId + "), (select QuotaScore from Operator where Account = 'o" + s + "'))"));
            // Down 10 returns 1000 to the proxy (98000) and leaves the quota at 2000, so only up
            // moves use quota.
            MoveMember(browser, userId, "10", false);
            Assert.Equal(new[] { "下分操作成功!" }, browser.Alerts());
            Assert.Equal("98000,2000,2000", Db.Scalar("select concat_ws(',', (select score from Proxy where ProxyID = " + proxyId
                + "), (select Score from Members where UserID = " + userId + "), (select QuotaScore from Operator where Account = 'o" + s + "'))"));
            // In insert order, Calculated 0 marks the 3000 up and Calculated 1 the 1000 down, both
            // naming the operator as handler.
            Assert.Equal("0:3000:o" + s + ",1:1000:o" + s, Db.Scalar("select group_concat(Calculated, ':', ChangeScore, ':', HandlerUserAccount order by ID) from ScoreChangeRecord where Type = 0 and Target = " + userId));

            browser.Get(UpDownScore);
            // The page shows quota and proxy score with thousands separators, and showscore
            // returns the proxy ID and current quota as JSON.
            Assert.Contains("我的额度：2,000", browser.Page);
            Assert.Contains("代理分数：98,000", browser.Page);
            Assert.Equal("{\"proxyid\":" + proxyId + ",\"QuotaScore\":2000}", Handler(browser, "showscore"));
        }

        [Fact]
        public void MemberScoreMoveIsRefusedBeyondTheQuotaOrTheBalance()
        {
            string s = Suffix();
            Browser browser = Operator(s, 2000, 1000000, out int proxyId);
            int userId = NewMember("m" + s, proxyId, 500);

            // With the proxy at 2000 and the member at 500, up 21 (2100) exceeds the proxy's
            // score, down 6 (600) exceeds the member's, and an empty amount is rejected.
            MoveMember(browser, userId, "21", true);
            Assert.Equal(new[] { "上分失败：你的银行存款不够" }, browser.Alerts());
            MoveMember(browser, userId, "6", false);
            Assert.Equal(new[] { "下分失败：对方银行存款不够" }, browser.Alerts());
            MoveMember(browser, userId, "", true);
            Assert.Equal(new[] { "金币填写错误！" }, browser.Alerts());
            // 10001 means 1000100, which is over both the 1000000 quota and the balance; the quota
            // alert shows, so the quota is checked first.
            MoveMember(browser, userId, "10001", true);
            Assert.Equal(new[] { "您的限额余额不足，上分操作失败！" }, browser.Alerts());

            // 额度在登录后被代理改小：页面上的额度仍够，存储过程按表中的额度拒绝（返回 11）
            Db.Execute("update Operator set QuotaScore = 500 where Account = 'o" + s + "'");
            MoveMember(browser, userId, "6", true);
            Assert.Equal(new[] { "上分操作失败，您的限额余额不足!" }, browser.Alerts());
            // Nothing moved: scores and quota are as seeded, and no score record exists.
            Assert.Equal("2000,500,500", Db.Scalar("select concat_ws(',', (select score from Proxy where ProxyID = " + proxyId
                + "), (select Score from Members where UserID = " + userId + "), (select QuotaScore from Operator where Account = 'o" + s + "'))"));
            Assert.Equal(0L, Db.Long("select count(*) from ScoreChangeRecord where Target = " + userId));
        }

        [Fact]
        public void OperatorMovesScoreToASubProxyAndFreezesIt()
        {
            string s = Suffix();
            Browser browser = Operator(s, 100000, 5000, out int proxyId);
            int childId = NewProxy("c" + s, 1000, proxyId);

            // Up 20 and down 5 mean 2000 and 500. The proxy ends at 100000 - 2000 + 500 = 98500,
            // the child at 1000 + 2000 - 500 = 2500, and the quota at 5000 - 2000 = 3000.
            MoveProxy(browser, childId, "20", true);
            Assert.Equal(new[] { "上分操作成功!" }, browser.Alerts());
            MoveProxy(browser, childId, "5", false);
            Assert.Equal(new[] { "下分操作成功!" }, browser.Alerts());
            Assert.Equal("98500,2500,3000", Db.Scalar("select concat_ws(',', (select score from Proxy where ProxyID = " + proxyId
                + "), (select score from Proxy where ProxyID = " + childId + "), (select QuotaScore from Operator where Account = 'o" + s + "'))"));
            Assert.Equal("0:2000:o" + s + ",1:500:o" + s, Db.Scalar("select group_concat(Calculated, ':', ChangeScore, ':', HandlerUserAccount order by ID) from ScoreChangeRecord where Type = 1 and Target = " + childId));
            browser.Get(ProxyUpScore);
            Assert.Contains("我的额度：3,000", browser.Page);

            // freezeproxy with op=0 sets the child's freezeState and op=1 clears it.
            Assert.Equal("success", Handler(browser, "freezeproxy&uid=" + childId + "&op=0"));
            Assert.Equal(1L, Db.Long("select freezeState from Proxy where ProxyID = " + childId));
            Assert.Equal("success", Handler(browser, "freezeproxy&uid=" + childId + "&op=1"));
            Assert.Equal(0L, Db.Long("select freezeState from Proxy where ProxyID = " + childId));
        }

        [Fact]
        public void SubProxyScoreMoveIsRefusedBeyondTheQuotaTheBalanceOrTheTree()
        {
            string s = Suffix();
            Browser browser = Operator(s, 3000, 1000000, out int proxyId);
            int childId = NewProxy("c" + s, 400, proxyId);
            int strangerId = NewProxy("x" + s, 400);

            // With the proxy at 3000 and the child at 400, up 31 (3100) and down 5 (500) exceed
            // the balances, a proxy under ID 1 is not a direct child, and 10001 trips the quota
            // check first.
            MoveProxy(browser, childId, "31", true);
            Assert.Equal(new[] { "上分失败：你的余额不够" }, browser.Alerts());
            MoveProxy(browser, childId, "5", false);
            Assert.Equal(new[] { "下分失败：对方余额不够" }, browser.Alerts());
            MoveProxy(browser, strangerId, "1", true);
            Assert.Equal(new[] { "上分失败：只能给自己的直属代理上下分!" }, browser.Alerts());
            MoveProxy(browser, childId, "10001", true);
            Assert.Equal(new[] { "您的限额余额不足，上分操作失败！" }, browser.Alerts());
            // Cutting the quota to 50 after login is caught only by the stored procedure: 1 means
            // 100, which is over 50.
            Db.Execute("update Operator set QuotaScore = 50 where Account = 'o" + s + "'");
            MoveProxy(browser, childId, "1", true);
            Assert.Equal(new[] { "上分操作失败，您的限额余额不足!" }, browser.Alerts());
            // Freezing a proxy outside the tree answers fail.
            Assert.Equal("fail", Handler(browser, "freezeproxy&uid=" + strangerId + "&op=0"));

            // Nothing changed, and no score record names this proxy as operator.
            Assert.Equal("3000,400,400,0", Db.Scalar("select concat_ws(',', (select score from Proxy where ProxyID = " + proxyId
                + "), (select score from Proxy where ProxyID = " + childId + "), (select score from Proxy where ProxyID = " + strangerId
                + "), (select freezeState from Proxy where ProxyID = " + strangerId + "))"));
            Assert.Equal(0L, Db.Long("select count(*) from ScoreChangeRecord where Operator = " + proxyId));
        }

        [Fact]
        public void OperatorsOwnMovesAppearInTheRecords()
        {
            string s = Suffix();
            Browser browser = Operator(s, 100000, 100000, out int proxyId);
            int userId = NewMember("m" + s, proxyId, 0);
            int childId = NewProxy("c" + s, 0, proxyId);
            // These are moves of 1200 up and 200 down on the member and 700 up on the child.
            MoveMember(browser, userId, "12", true);
            MoveMember(browser, userId, "2", false);
            MoveProxy(browser, childId, "7", true);
            // 游戏服务器写入的游戏记录：Revenue 为税收
            Db.Execute("insert into GameRecord(UserID, KindID, ServerID, BetScore, ChangeMoney, Revenue) values (" + userId + ", 1, 101, 600, 570, 30)");

            // Every list row below must name the operator as handler.
            string handler = "<td>o" + s + "</td>";
            // Each list holds exactly one row: ProxyScoreList with op=1 shows the 1,200 up,
            // MemberScoreList with op=0 the 200 down, and the two ProxyOperate lists show the
            // member move and the 700 child move.
            browser.Get("/OpRoot/ProxyScoreList.aspx?pid=" + proxyId + "&op=1");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>1,200</td>", browser.Page);
            Assert.Contains(handler, browser.Page);
            browser.Get("/OpRoot/MemberScoreList.aspx?uid=" + userId + "&op=0");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>200</td>", browser.Page);
            Assert.Contains(handler, browser.Page);
            browser.Get("/OpRoot/ProxyOperateMemberScoreList.aspx?op=0");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>m" + s + "</td>", browser.Page);
            Assert.Contains(handler, browser.Page);
            browser.Get("/OpRoot/ProxyOperateProxyScoreList.aspx?op=0");
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>c" + s + "</td>", browser.Page);
            Assert.Contains("<td>700</td>", browser.Page);
            Assert.Contains(handler, browser.Page);
            // The tax list shows the game record's Revenue of 30.
            browser.Get("/OpRoot/MemberTaxList.aspx?uid=" + userId);
            Assert.Equal(1, Rows(browser));
            Assert.Contains("<td>30</td>", browser.Page);
            // The log holds one text per move, three in all for this operator.
            browser.Get("/OpRoot/OperateRecord.aspx");
            Assert.Contains("给会员上分1200，操作人o" + s, browser.Page);
            Assert.Contains("给会员下分200，操作人o" + s, browser.Page);
            Assert.Contains("给代理上分700，操作人o" + s, browser.Page);
            Assert.Equal(3L, Db.Long("select count(*) from OperateRecord where userId = " + proxyId + " and operateContent like '%操作人o" + s + "'"));
        }

        [Fact]
        public void RecordsWithoutTheirParametersGoElsewhere()
        {
            Browser browser = Operator(Suffix(), 0, 0, out int proxyId);
            // ProxyScoreList without a usable op sends the operator to main.aspx, while the other
            // record pages send it to /SysRoot/Index.aspx.
            browser.Get("/OpRoot/ProxyScoreList.aspx?pid=" + proxyId + "&op=x");
            Assert.Equal("/OpRoot/main.aspx", browser.Url.AbsolutePath);
            browser.Get("/OpRoot/ProxyScoreList.aspx");
            Assert.Equal("/OpRoot/main.aspx", browser.Url.AbsolutePath);
            foreach (string page in new[] { "MemberScoreList.aspx?uid=1", "MemberTaxList.aspx", "ProxyOperateMemberScoreList.aspx", "ProxyOperateProxyScoreList.aspx?op=x" })
            {
                browser.Get("/OpRoot/" + page);
                Assert.Equal("/SysRoot/Index.aspx", browser.Url.AbsolutePath);
            }
        }

        [Fact]
        public void OperatorChangesTheProxysPasswords()
        {
            string s = Suffix();
            Browser browser = Operator(s, 0, 0, out int proxyId);
            const string page = "/OpRoot/ModifyPassword.aspx";
            browser.Get(page);
            // txtOldPassword is checked against the proxy's login password p123456, not the
            // operator's own.
            browser.Post(page, "txtOldPassword", "wrong", "txtPassword", "q123456", "txtConfirmPassword", "q123456", "btnSubmit", "修改登录密码");
            Assert.Equal(new[] { "旧密码错误！" }, browser.Alerts());
            browser.Post(page, "txtOldPassword", "p123456", "txtPassword", "q123456", "txtConfirmPassword", "q123456", "btnSubmit", "修改登录密码");
            Assert.Equal(new[] { "密码修改成功！" }, browser.Alerts());
            // The page is loaded again before the bank password form, which has its own fields and
            // button.
            browser.Get(page);
            browser.Post(page, "txtBOldPassword", "b123456", "txtBPassword", "c123456", "txtBConfirmPassword", "c123456", "btnBSubmit", "修改银行密码");
            Assert.Equal(new[] { "密码修改成功！" }, browser.Alerts());
            // Both proxy passwords changed while the name and phone stayed, the operator's
            // password is still o123456, and the proxy logs in with the new password.
            Assert.Equal("1,1,名p" + s + ",13900000000", Db.Scalar("select concat_ws(',', password = md5('q123456'), bankPassword = md5('c123456'), name, phone) from Proxy where ProxyID = " + proxyId));
            Assert.Equal(1L, Db.Long("select count(*) from Operator where Account = 'o" + s + "' and Password = md5('o123456')"));
            Assert.Equal("/HomePage.aspx", Browser.LogIn("/Login.aspx", "p" + s, "q123456").ScriptRedirect());
        }

        [Fact]
        public void ProxyChangesItsPasswordsAfterTheOldOnesAreChecked()
        {
            string s = Suffix();
            int proxyId = NewProxy("p" + s, 0);
            Browser browser = Browser.LogIn("/Login.aspx", "p" + s, "p123456");
            const string page = "/SysRoot/ModifyPassword.aspx";
            browser.Get(page);
            // Each form checks its own old password: the login password is refused as the old bank
            // password, and later the bank password is refused as the old login password.
            browser.Post(page, "txtBOldPassword", "p123456", "txtBPassword", "c123456", "txtBConfirmPassword", "c123456", "btnBSubmit", "修改银行密码");
            Assert.Equal(new[] { "旧密码错误！" }, browser.Alerts());
            browser.Post(page, "txtBOldPassword", "b123456", "txtBPassword", "c123456", "txtBConfirmPassword", "c123456", "btnBSubmit", "修改银行密码");
            Assert.Equal(new[] { "密码修改成功！" }, browser.Alerts());
            // A successful bank password change redirects to Index.aspx.
            Assert.Equal("/SysRoot/Index.aspx", browser.ScriptRedirect());
            browser.Get(page);
            browser.Post(page, "txtOldPassword", "b123456", "txtPassword", "q123456", "txtConfirmPassword", "q123456", "btnSubmit", "修改登录密码");
            Assert.Equal(new[] { "旧密码错误！" }, browser.Alerts());
            browser.Post(page, "txtOldPassword", "p123456", "txtPassword", "q123456", "txtConfirmPassword", "q123456", "btnSubmit", "修改登录密码");
            Assert.Equal(new[] { "密码修改成功！" }, browser.Alerts());

            Assert.Equal("1,1,名p" + s + ",13900000000", Db.Scalar("select concat_ws(',', password = md5('q123456'), bankPassword = md5('c123456'), name, phone) from Proxy where ProxyID = " + proxyId));
            // The old login password no longer works, and the new one leads to HomePage.aspx.
            Assert.Equal(new[] { "账号或者密码错误，请重新输入!" }, Browser.LogIn("/Login.aspx", "p" + s, "p123456").Alerts());
            Assert.Equal("/HomePage.aspx", Browser.LogIn("/Login.aspx", "p" + s, "q123456").ScriptRedirect());
        }
    }
}
