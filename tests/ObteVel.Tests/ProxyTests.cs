/*
 * Drives the proxy pages of the running site end to end. Each test seeds Proxy and Members rows
 * directly through SQL with Db, signs in through a Browser that posts forms and collects alert and
 * redirect scripts, then checks both the rendered page and the tables. Every account gets a random
 * suffix and its id is read back by account, so tests don't collide with rows left by other tests
 * or earlier runs. The xUnit "site" collection runs these tests one after another rather than in
 * parallel with the other classes in that collection.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 下级代理的列表、添加、编辑、冻结、级别名称，给下级代理上下分
    /// </summary>
    [Collection("site")]
    public class ProxyTests
    {
        /// <summary>
        /// Appends the first 8 hex digits of a new GUID to the prefix, so accounts stay distinct
        /// across tests and repeated runs on the same database.
        /// </summary>
        private static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>建一个代理（登录密码 pass123，银行密码 bank123）</summary>
        private static int NewProxy(string account, int parent, long score = 0, int level = 2)
        {
            // Passwords are stored as the database's md5 hashes, the same form the edit test
            // compares later; the share is fixed at 50, which the share-limit checks below rely
            // on.
            Db.Execute("insert into Proxy(account, password, bankPassword, name, belongsAgent, ProxyLevel, score, assignProportion) values ('"
                       + account + "', md5('pass123'), md5('bank123'), '" + account + "', " + parent + ", " + level + ", " + score + ", 50)");
            // The id is read back by account, so this only works while the account is unique.
            return Convert.ToInt32(Db.Scalar("select ProxyID from Proxy where account = '" + account + "'"));
        }

        private static Browser LogIn(string account, string password = "pass123")
        {
            // Signs in through the login page; the default password matches the hash NewProxy
            // stores.
            return Browser.LogIn("/Login.aspx", account, password);
        }

        private static long Score(int proxyId)
        {
            // Reads the balance straight from the table, bypassing the pages under test.
            return Convert.ToInt64(Db.Scalar("select score from Proxy where ProxyID = " + proxyId));
        }

        private static string[] AddFields(string account, string share)
        {
            // Flat name/value pairs for the add form: txtAssignProportion carries the share, and
            // cbAuthority "on" ticks the box that later shows up as authority 1.
            return new[] { "txtUserName", account, "txtPassword", "newpass1", "txtRealName", "张三", "txtPhone", "13900000000",
                           "txtQQ", "12345", "txtAssignProportion", share, "cbAuthority", "on", "btnSubmit", "添加" };
        }

        [Fact]
        public void AddedSubProxyIsListedAndCanLogIn()
        {
            // Root is a level-2 proxy placed under ProxyID 1, with the default share of 50.
            int root = NewProxy(Unique("pa"), 1);
            string account = Unique("pn");
            Browser browser = LogIn(Db.Scalar("select account from Proxy where ProxyID = " + root).ToString());
            // The form is loaded first so that the postback starts from a rendered page.
            browser.Get("/SysRoot/ProxyAdd.aspx");
            browser.Post("/SysRoot/ProxyAdd.aspx", AddFields(account, "30"));
            Assert.Equal(new[] { "代理添加成功！" }, browser.Alerts());
            Assert.Equal("/SysRoot/ProxyManage.aspx", browser.ScriptRedirect());
            // The new proxy lands one level below its creator (2 → 3), directly under it, with
            // share 30, authority 1 and the posted name.
            Assert.Equal(root + ",3,30,1,张三", Db.Scalar("select concat_ws(',', belongsAgent, ProxyLevel, assignProportion, authority, name) from Proxy where account = '" + account + "'"));

            browser.Get("/SysRoot/ProxyManage.aspx");
            Assert.Contains("<td>" + account + "</td>", browser.Page);
            Assert.Contains("<td>三级代理</td>", browser.Page);
            // Two rows: the signed-in proxy itself plus the new sub proxy, so the list includes
            // the viewer's own row.
            Assert.Contains("共2条", browser.Page);

            // The password typed into the form works, and the login script sends the new proxy to
            // its home page.
            Browser newProxy = LogIn(account, "newpass1");
            Assert.Equal("/HomePage.aspx", newProxy.ScriptRedirect());
        }

        [Fact]
        public void AddRefusesTakenAccountTooLargeShareAndMissingParent()
        {
            string rootAccount = Unique("pa");
            int root = NewProxy(rootAccount, 1);
            Browser browser = LogIn(rootAccount);
            browser.Get("/SysRoot/ProxyAdd.aspx");
            // agent01 already exists in the database (the level test signs in with it), so the
            // name is taken.
            browser.Post("/SysRoot/ProxyAdd.aspx", AddFields("agent01", "30"));
            Assert.Equal(new[] { "代理账号已存在！" }, browser.Alerts());

            string account = Unique("pn");
            // 60 is refused because a sub proxy's share must be below the creator's own 50; the
            // alert only has to start with this text.
            browser.Post("/SysRoot/ProxyAdd.aspx", AddFields(account, "60"));
            Assert.StartsWith("下级分红比例不能大于等于自己的分红比例！", Assert.Single(browser.Alerts()));

            // The signed-in proxy's own row is deleted while its session stays open, so the parent
            // lookup fails and no row is inserted.
            Db.Execute("delete from Proxy where ProxyID = " + root);
            browser.Post("/SysRoot/ProxyAdd.aspx", AddFields(account, "30"));
            Assert.Equal(new[] { "所属代理不存在！" }, browser.Alerts());
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("select count(*) from Proxy where account = '" + account + "'")));
        }

        [Fact]
        public void ListFiltersSortsPagesAndTotals()
        {
            string rootAccount = Unique("pa");
            int root = NewProxy(rootAccount, 1);
            var children = new int[11];
            for (int i = 0; i < children.Length; i++)
            {
                // Eleven children with scores 100, 200, … 1100: children[10] is the richest at
                // 1100, and children[1] holds 200.
                children[i] = NewProxy(Unique("pc"), root, 100 * (i + 1), 3);
            }
            string richest = Db.Scalar("select account from Proxy where ProxyID = " + children[10]).ToString();
            string second = Db.Scalar("select account from Proxy where ProxyID = " + children[1]).ToString();
            string grandchild = Unique("pg");
            // The grandchild, with score 5, sits under children[0]; root still sees it through the
            // tree.
            NewProxy(grandchild, children[0], 5, 3);
            // Three members: two under children[0] and one under children[1], which gives the
            // member total of 3 below.
            Db.Execute("insert into Members(UserName, belongsAgent) values ('" + Unique("m") + "', " + children[0] + "), ('" + Unique("m") + "', " + children[0] + "), ('" + Unique("m") + "', " + children[1] + ")");
            // The default list hides frozen proxies, so the first count is 12 of the 13 proxies in
            // root's tree.
            Db.Execute("update Proxy set freezeState = 1 where ProxyID = " + children[2]);

            Browser browser = LogIn(rootAccount);
            browser.Get("/SysRoot/ProxyManage.aspx");
            Assert.Contains("共12条", browser.Page);
            Assert.Contains("<td>" + rootAccount + "</td>", browser.Page);
            // Ten rows fit on a page: the richest child falls to page 2 together with the
            // grandchild, while children[1] stays on page 1.
            Assert.DoesNotContain("<td>" + richest + "</td>", browser.Page);
            // Paging is a WebForms postback: __EVENTTARGET names the pager control and
            // __EVENTARGUMENT the page number.
            browser.Post("/SysRoot/ProxyManage.aspx", "__EVENTTARGET", "anpDataPager", "__EVENTARGUMENT", "2");
            Assert.Contains("<td>" + richest + "</td>", browser.Page);
            Assert.Contains("<td>" + grandchild + "</td>", browser.Page);
            Assert.DoesNotContain("<td>" + second + "</td>", browser.Page);

            // orderbytype=0 sorts descending, so the 1100 child appears before the 200 one.
            browser.Get("/SysRoot/ProxyManage.aspx?orderbyfield=score&orderbytype=0");
            int top = browser.Page.IndexOf("<td>" + richest + "</td>", StringComparison.Ordinal);
            Assert.True(top > 0 && top < browser.Page.IndexOf("<td>" + second + "</td>", StringComparison.Ordinal));

            // Query type 1 searches by account, so children[1]'s account matches exactly one row.
            browser.Post("/SysRoot/ProxyManage.aspx", "ddlProxyQueryType", "1", "txtProxyId", second, "btnQuery", "查询");
            Assert.Contains("共1条", browser.Page);
            Assert.Contains("<td>" + second + "</td>", browser.Page);

            // The account filter is reset and the parent id is set to children[0]; only the
            // grandchild sits directly below it.
            browser.Post("/SysRoot/ProxyManage.aspx", "ddlProxyQueryType", "0", "txtProxyId", "", "ddlParentProxyQueryType", "0",
                         "txtParentProxyId", children[0].ToString(), "btnQuery", "查询");
            Assert.Contains("共1条", browser.Page);
            Assert.Contains("<td>" + grandchild + "</td>", browser.Page);

            // Lock type 1 lists only frozen proxies, which is children[2] alone.
            browser.Post("/SysRoot/ProxyManage.aspx", "txtParentProxyId", "", "ddlLockType", "1", "btnQuery", "查询");
            Assert.Contains("共1条", browser.Page);
            Assert.Contains("<td>冻结</td>", browser.Page);

            // Lock type -1 lists frozen and unfrozen proxies alike (13 rows), and isStat adds
            // totals: 0 for root + 6600 for the children (100 + … + 1100) + 5 = 6605 of score,
            // plus the 3 members.
            browser.Post("/SysRoot/ProxyManage.aspx", "ddlLockType", "-1", "isStat", "on", "btnQuery", "查询");
            Assert.Contains("共13条", browser.Page);
            Assert.Contains("余额：<span id=\"totalScoreSpan\">6,605</span>", browser.Page);
            Assert.Contains("会员数：<span id=\"totalMembersSpan\">3</span>", browser.Page);
            // With the parent filter on children[0], the totals cover only the grandchild's 5.
            browser.Post("/SysRoot/ProxyManage.aspx", "txtParentProxyId", children[0].ToString(), "isStat", "on", "btnQuery", "查询");
            Assert.Contains("共1条", browser.Page);
            Assert.Contains("余额：<span id=\"totalScoreSpan\">5</span>", browser.Page);
        }

        [Fact]
        public void EditShowsTheRowKeepsAnEmptyPasswordAndOnlyForDirectSubProxies()
        {
            string rootAccount = Unique("pa");
            int root = NewProxy(rootAccount, 1);
            string childAccount = Unique("pc");
            int child = NewProxy(childAccount, root, 700, 3);
            int grandchild = NewProxy(Unique("pg"), child, 0, 3);
            string player = Unique("m");
            Db.Execute("insert into Members(UserName, belongsAgent) values ('" + player + "', " + child + "), ('" + Unique("m") + "', " + child + ")");
            // One game row for one of the two members makes the edit page count 1 active member
            // out of 2.
            Db.Execute("insert into GameRecord(UserID, KindID) select UserID, 1 from Members where UserName = '" + player + "'");
            Browser browser = LogIn(rootAccount);

            browser.Get("/SysRoot/ProxyEdit.aspx?pid=" + child);
            Assert.Contains("value=\"" + childAccount + "\"", browser.Page);
            Assert.Contains("上级代理：" + rootAccount, browser.Page);
            Assert.Contains("余额：700", browser.Page);
            Assert.Contains("会员数：2", browser.Page);
            Assert.Contains("活跃会员：1", browser.Page);
            // An empty password keeps the current one; cbAuthority isn't sent, so authority is
            // cleared to 0.
            browser.Post("/SysRoot/ProxyEdit.aspx?pid=" + child, "txtPassword", "", "txtRealName", "李四", "txtPhone", "13700000000",
                         "txtAssignProportion", "20", "btnSubmit", "保存");
            Assert.Equal(new[] { "代理信息修改成功！" }, browser.Alerts());
            // The last field is 1 while the stored hash still equals md5('pass123').
            Assert.Equal("李四,13700000000,20,0,1", Db.Scalar("select concat_ws(',', name, phone, assignProportion, authority, password = md5('pass123')) from Proxy where ProxyID = " + child));

            browser.Get("/SysRoot/ProxyEdit.aspx?pid=" + child);
            browser.Post("/SysRoot/ProxyEdit.aspx?pid=" + child, "txtPassword", "changed1", "txtAssignProportion", "60", "btnSubmit", "保存");
            // 60 is refused against root's own share of 50.
            Assert.StartsWith("下级分红比例不能大于等于自己的分红比例！", Assert.Single(browser.Alerts()));
            browser.Post("/SysRoot/ProxyEdit.aspx?pid=" + child, "txtPassword", "changed1", "txtAssignProportion", "20", "btnSubmit", "保存");
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("select password = md5('changed1') from Proxy where ProxyID = " + child)));

            // The grandchild isn't a direct sub proxy of root, so the save shows no alert and
            // leaves its name unchanged.
            browser.Get("/SysRoot/ProxyEdit.aspx?pid=" + grandchild);
            browser.Post("/SysRoot/ProxyEdit.aspx?pid=" + grandchild, "txtRealName", "王五", "txtAssignProportion", "20", "btnSubmit", "保存");
            Assert.Empty(browser.Alerts());
            Assert.NotEqual("王五", Db.Scalar("select name from Proxy where ProxyID = " + grandchild));
        }

        [Fact]
        public void UpdateKeepsTheFieldsSentAsNull()
        {
            string account = Unique("pa");
            int proxy = NewProxy(account, 1);
            // Calls the update procedure directly inside a MariaDB BEGIN NOT ATOMIC block so that
            // its out parameter r can be selected; the arguments sent as null are meant to leave
            // their columns alone, md5('bank456') is given, and 0 comes back.
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("begin not atomic declare r smallint; call USP_ProxyUpdate(null, 'agent01', " + proxy
                                                        + ", null, null, null, '127.0.0.1', null, null, md5('bank456'), null, r); select r; end")));
            // The login password, the share of 50 and the name are untouched; only the bank
            // password changed.
            Assert.Equal("1,1,50," + account, Db.Scalar("select concat_ws(',', password = md5('pass123'), bankPassword = md5('bank456'), assignProportion, name) from Proxy where ProxyID = " + proxy));
            // An unknown ProxyID (999999) makes the procedure return 1.
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("begin not atomic declare r smallint; call USP_ProxyUpdate(null, 'agent01', 999999, md5('x'), null, null, '', null, null, null, null, r); select r; end")));
        }

        [Fact]
        public void FreezeReachesTheSubTreeOfOwnSubProxiesOnly()
        {
            string rootAccount = Unique("pa");
            int root = NewProxy(rootAccount, 1);
            int child = NewProxy(Unique("pc"), root, 0, 3);
            string grandchildAccount = Unique("pg");
            int grandchild = NewProxy(grandchildAccount, child, 0, 3);
            int stranger = NewProxy(Unique("px"), 1);
            Browser browser = LogIn(rootAccount);

            // op=0 freezes: the handler answers the plain text success, and the freeze reaches the
            // child's whole subtree, giving a sum of 2.
            browser.Get("/ProxyHandler/Proxy.ashx?action=freezeproxy&uid=" + child + "&op=0");
            Assert.Equal("success", browser.Page);
            Assert.Equal(2L, Convert.ToInt64(Db.Scalar("select sum(freezeState) from Proxy where ProxyID in (" + child + "," + grandchild + ")")));
            // A frozen grandchild is refused at login with this alert.
            Assert.Equal(new[] { "该账号未开通上网权限！" }, LogIn(grandchildAccount).Alerts());

            // op=1 lifts the freeze from the same subtree.
            browser.Get("/ProxyHandler/Proxy.ashx?action=freezeproxy&uid=" + child + "&op=1");
            Assert.Equal("success", browser.Page);
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("select sum(freezeState) from Proxy where ProxyID in (" + child + "," + grandchild + ")")));

            // Each of these fails: a proxy outside root's tree, root itself, and op=2.
            foreach (string query in new[] { "uid=" + stranger + "&op=0", "uid=" + root + "&op=0", "uid=" + child + "&op=2" })
            {
                browser.Get("/ProxyHandler/Proxy.ashx?action=freezeproxy&" + query);
                Assert.Equal("fail", browser.Page);
            }
            // None of the failed calls froze anything.
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("select sum(freezeState) from Proxy where ProxyID in (" + root + "," + child + "," + stranger + ")")));
        }

        [Fact]
        public void LevelsAreAddedRenamedShownAndOnlyTheEmptyTopOneDeleted()
        {
            // Levels are managed while signed in as agent01, whose password differs from the
            // pass123 of the seeded proxies.
            Browser browser = LogIn("agent01", "agent123");
            browser.Get("/SysRoot/ProxySet.aspx");
            browser.Post("/SysRoot/ProxySet.aspx", "addBtn", "添加级别");
            Assert.Equal(new[] { "添加成功。" }, browser.Alerts());
            // The added level has the highest id, which is also the only level the delete step
            // accepts later.
            int level = Convert.ToInt32(Db.Scalar("select max(id) from ProxyLevel"));
            browser.Get("/SysRoot/ProxySet.aspx");
            Assert.Contains("value=\"" + level + "级代理\"", browser.Page);

            browser.Post("/SysRoot/ProxySet.aspx", "idHidden", level.ToString(), "nameHidden", "钻石代理", "saveBtn", "保存");
            Assert.Equal(new[] { "修改成功。" }, browser.Alerts());
            browser.Get("/SysRoot/ProxySet.aspx");
            // A single space counts as an empty name, and the stored name stays as it was.
            browser.Post("/SysRoot/ProxySet.aspx", "idHidden", level.ToString(), "nameHidden", " ", "saveBtn", "保存");
            Assert.Equal(new[] { "级别名称不能为空！" }, browser.Alerts());
            Assert.Equal("钻石代理", Db.Scalar("select proxyLevelName from ProxyLevel where id = " + level));

            string account = Unique("pl");
            // A proxy at the new level makes the level name show in the list and blocks deletion.
            NewProxy(account, 1, 0, level);
            browser.Get("/SysRoot/ProxyManage.aspx");
            browser.Post("/SysRoot/ProxyManage.aspx", "ddlProxyQueryType", "1", "txtProxyId", account, "btnQuery", "查询");
            Assert.Contains("<td>钻石代理</td>", browser.Page);

            browser.Get("/SysRoot/ProxySet.aspx");
            // level - 1 is below the newest level, so it can't be deleted.
            browser.Post("/SysRoot/ProxySet.aspx", "idHidden", (level - 1).ToString(), "delBtn", "删除");
            Assert.Equal(new[] { "只能删除最高的代理级别！" }, browser.Alerts());
            browser.Get("/SysRoot/ProxySet.aspx");
            browser.Post("/SysRoot/ProxySet.aspx", "idHidden", level.ToString(), "delBtn", "删除");
            Assert.Equal(new[] { "该级别下还有代理，不能删除！" }, browser.Alerts());

            // Once its only proxy is gone, the top level can be removed.
            Db.Execute("delete from Proxy where account = '" + account + "'");
            browser.Get("/SysRoot/ProxySet.aspx");
            browser.Post("/SysRoot/ProxySet.aspx", "idHidden", level.ToString(), "delBtn", "删除");
            Assert.Equal(new[] { "删除成功。" }, browser.Alerts());
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("select count(*) from ProxyLevel where id = " + level)));
        }

        [Fact]
        public void ScoreMovesUpAndDownToADirectSubProxy()
        {
            string rootAccount = Unique("pa");
            // Root starts with 100000 points, and the child with 0.
            int root = NewProxy(rootAccount, 1, 100000);
            string childAccount = Unique("pc");
            int child = NewProxy(childAccount, root, 0, 3);
            Browser browser = LogIn(rootAccount);

            // checkOpPass answers 1 when op matches the bank password (bank123, from NewProxy).
            browser.Get("/ProxyHandler/Proxy.ashx?action=checkOpPass&op=bank123");
            Assert.Equal("1", browser.Page);
            browser.Get("/SysRoot/ProxyUpScore.aspx?pid=" + child);
            // The target id is validated before any move; the page then shows the child's account.
            browser.Post("/SysRoot/ProxyUpScore.aspx?pid=" + child, "txtProxyId", child.ToString(), "btnValidateProxy", "验证");
            Assert.Contains(childAccount, browser.Page);
            // The entered amount is scaled by 100: 100 moves 10000, so root goes 100000 → 90000
            // and the child 0 → 10000.
            browser.Post("/SysRoot/ProxyUpScore.aspx?pid=" + child, "txtProxyId", child.ToString(), "txtProxyOperateNumber", "100", "BankPassword", "bank123", "btnProxyUpScore", "上分");
            Assert.Equal(new[] { "上分操作成功!" }, browser.Alerts());
            Assert.Equal(90000L, Score(root));
            Assert.Equal(10000L, Score(child));
            // The record holds 10000 moved, Calculated 0, Type 1 and SrcScore 0, which is the
            // child's balance before the move.
            Assert.Equal("10000,0,1,0", Db.Scalar("select concat_ws(',', ChangeScore, Calculated, Type, SrcScore) from ScoreChangeRecord where Operator = " + root + " and Target = " + child));
            browser.Get("/SysRoot/OperateRecord.aspx");
            Assert.Matches("<td>上分</td>\\s*<td>给代理上分10000，操作人" + rootAccount + "</td>\\s*<td>" + childAccount + "</td>\\s*<td>127.0.0.1</td>", browser.Page);

            browser.Get("/SysRoot/ProxyUpScore.aspx?pid=" + child);
            browser.Post("/SysRoot/ProxyUpScore.aspx?pid=" + child, "txtProxyId", child.ToString(), "btnValidateProxy", "验证");
            // The down move sends no bank password field and takes 30 × 100 = 3000 back: the child
            // goes 10000 → 7000 and root 90000 → 93000.
            browser.Post("/SysRoot/ProxyUpScore.aspx?pid=" + child, "txtProxyId", child.ToString(), "txtProxyOperateNumber", "30", "btnProxyDownScore", "下分");
            Assert.Equal(new[] { "下分操作成功!" }, browser.Alerts());
            Assert.Equal(93000L, Score(root));
            Assert.Equal(7000L, Score(child));
            // The down move is recorded with Calculated = 1, where the up move had 0.
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("select count(*) from ScoreChangeRecord where Operator = " + root + " and ChangeScore = 3000 and Calculated = 1 and Type = 1")));

            browser.Get("/SysRoot/ProxyUpScore.aspx");
            // Without a pid the page shows root's own totals, with thousands separators.
            Assert.Contains("余额：93,000", browser.Page);
            Assert.Contains("累计上分：10,000", browser.Page);
            Assert.Contains("累计下分：3,000", browser.Page);
            browser.Get("/ProxyHandler/Proxy.ashx?action=showscore");
            // showscore returns the signed-in proxy's id and its raw score as JSON.
            Assert.Equal("{\"proxyid\":" + root + ",\"score\":93000}", browser.Page);
        }

        [Fact]
        public void ScoreMoveRefusesShortBalanceOtherProxiesBadPasswordAndBadAmount()
        {
            string rootAccount = Unique("pa");
            // Balances: root 1000, child 500, grandchild 0.
            int root = NewProxy(rootAccount, 1, 1000);
            int child = NewProxy(Unique("pc"), root, 500, 3);
            int grandchild = NewProxy(Unique("pg"), child, 0, 3);
            Browser browser = LogIn(rootAccount);

            // A wrong bank password answers 0.
            browser.Get("/ProxyHandler/Proxy.ashx?action=checkOpPass&op=wrong");
            Assert.Equal("0", browser.Page);

            browser.Get("/SysRoot/ProxyUpScore.aspx");
            browser.Post("/SysRoot/ProxyUpScore.aspx", "txtProxyId", "999999", "btnValidateProxy", "验证");
            Assert.Equal(new[] { "亲，你输入的代理ID不存在！" }, browser.Alerts());

            browser.Post("/SysRoot/ProxyUpScore.aspx", "txtProxyId", child.ToString(), "btnValidateProxy", "验证");
            // 11 would move 1100, which is more than root's 1000.
            browser.Post("/SysRoot/ProxyUpScore.aspx", "txtProxyId", child.ToString(), "txtProxyOperateNumber", "11", "btnProxyUpScore", "上分");
            Assert.Equal(new[] { "上分失败：你的余额不够" }, browser.Alerts());
            // 6 would take back 600, which is more than the child's 500.
            browser.Post("/SysRoot/ProxyUpScore.aspx", "txtProxyId", child.ToString(), "txtProxyOperateNumber", "6", "btnProxyDownScore", "下分");
            Assert.Equal(new[] { "下分失败：对方余额不够" }, browser.Alerts());

            browser.Post("/SysRoot/ProxyUpScore.aspx", "txtProxyId", grandchild.ToString(), "btnValidateProxy", "验证");
            browser.Post("/SysRoot/ProxyUpScore.aspx", "txtProxyId", grandchild.ToString(), "txtProxyOperateNumber", "1", "btnProxyUpScore", "上分");
            // The grandchild passes validation but can't receive points from root.
            Assert.Equal(new[] { "上分失败：只能给自己的直属代理上下分!" }, browser.Alerts());

            // The non-numeric amount is reported instead of the direct-sub-proxy refusal, so the
            // amount is checked first.
            browser.Post("/SysRoot/ProxyUpScore.aspx", "txtProxyId", grandchild.ToString(), "txtProxyOperateNumber", "abc", "btnProxyUpScore", "上分");
            Assert.Equal(new[] { "金币填写错误！" }, browser.Alerts());

            // All three balances are unchanged, and no score change was recorded.
            Assert.Equal("1000,500,0", Db.Scalar("select concat_ws(',', " + Score(root) + ", " + Score(child) + ", " + Score(grandchild) + ")"));
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("select count(*) from ScoreChangeRecord where Operator = " + root)));
        }
    }
}
