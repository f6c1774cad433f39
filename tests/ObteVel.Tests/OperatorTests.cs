/*
 * Drives the proxy back office over HTTP with the Browser helper, against a live site and its
 * database. Each test seeds rows directly with Db, logs in through a login page and posts forms.
 * It then checks the alerts, redirects, page markup and database rows. The helpers give every
 * proxy, operator and member a fresh unique name, so tests never see each other's rows or those of
 * earlier runs. The scheduled-task tests rewrite a shared XML settings file, and each one restores
 * the file's text in a finally block.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 操作员管理，上下分审计，操作日志，计划任务设置
    /// </summary>
    [Collection("site")]
    public class OperatorTests
    {
        /// <summary>
        /// Appends the first 8 hex digits of a new GUID ("N" format has no dashes), so a 3-letter
        /// prefix gives an 11-character name.
        /// </summary>
        private static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>新建一个总代理下的代理（密码 pw123456），返回其ID与账号</summary>
        private static int NewProxy(out string account)
        {
            // The account is returned through the out parameter because callers need the name for
            // login and page checks, and the ID for foreign keys.
            account = Unique("t8p");
            // belongsAgent 1 with ProxyLevel 2 puts the proxy under the top agent. The passwords
            // are hashed with the database's md5, which is why the tests can log in with the plain
            // pw123456.
            Db.Execute("insert into Proxy(account, password, bankPassword, belongsAgent, ProxyLevel) values ('" + account + "', md5('pw123456'), md5('bk123456'), 1, 2)");
            // The ID is read back by the unique account name, so concurrent inserts by other tests
            // cannot be picked up by mistake.
            return Convert.ToInt32(Db.Scalar("select ProxyID from Proxy where account = '" + account + "'"));
        }

        private static int NewOperator(int proxyId, out string account)
        {
            account = Unique("t8o");
            // Seeds an enabled operator with login password op123456, operate password ob123456
            // and quota 1000. The edit tests later assert against these values.
            Db.Execute("insert into Operator(ProxyId, Account, Password, OperatePassword, QQ, WeChat, IsEnabled, QuotaScore) values (" + proxyId + ", '" + account + "', md5('op123456'), md5('ob123456'), '111', '222', 1, 1000)");
            return Convert.ToInt32(Db.Scalar("select OperatorId from Operator where Account = '" + account + "'"));
        }

        private static int Rows(Browser browser)
        {
            // Counts only rows whose first cell follows the opening tr directly, so header rows
            // built from th cells are not counted. A tr that carries attributes is not counted
            // either.
            return Regex.Matches(browser.Page, "<tr>\\s*<td>").Count;
        }

        private static string PagerTarget(Browser browser)
        {
            // Captures the full name of the pager control from the first __doPostBack call that
            // names it. The quote may appear HTML-encoded as &#39;. Posting this name as
            // __EVENTTARGET with a page number as __EVENTARGUMENT moves to that page. Returns an
            // empty string when the page has no pager.
            return Regex.Match(browser.Page, "__doPostBack\\((?:'|&#39;)([^'&]*anpDataPager)").Groups[1].Value;
        }

        [Fact]
        public void ProxyAddsAnOperatorWhoLogsIn()
        {
            string proxy;
            NewProxy(out proxy);
            Browser browser = Browser.LogIn("/Login.aspx", proxy, "pw123456");
            string account = Unique("t8n");
            browser.Get("/SysRoot/ProxyOperatorAdd.aspx");
            // A checked checkbox is sent as the value "on". Leaving the field out is how the tests
            // submit it unchecked.
            browser.Post("/SysRoot/ProxyOperatorAdd.aspx", "txtUserName", account, "txtPassword", "new123", "txtOperatePassword", "newbank1",
                "txtQuotaScore", "5000", "txtPhone", "13900000001", "txtQQ", "12345", "cbIsEnabled", "on", "btnSubmit", "添加");
            Assert.Equal(new[] { "客服添加成功！" }, browser.Alerts());
            Assert.Equal("/SysRoot/ProxyOperatorManage.aspx", browser.ScriptRedirect());
            // The phone field is checked in the WeChat column, and the owning proxy is checked
            // through the join. Together these confirm that the operator was attached to the
            // logged-in proxy.
            Assert.Equal(proxy + "|5000|1|13900000001|12345", Db.Scalar("select concat(p.account, '|', o.QuotaScore, '|', o.IsEnabled, '|', o.WeChat, '|', o.QQ) from Operator o join Proxy p on p.ProxyID = o.ProxyId where o.Account = '" + account + "'"));
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("select count(*) from Operator where Account = '" + account + "' and Password = md5('new123') and OperatePassword = md5('newbank1')")));

            browser.Get("/SysRoot/ProxyOperatorManage.aspx");
            Assert.Contains(account, browser.Page);
            // Exactly one row is expected, because the proxy was just created and has no other
            // operators.
            Assert.Equal(1, Rows(browser));

            Browser op = Browser.LogIn("/OpLogin.aspx", account, "new123");
            // A successful operator login gives a script redirect to the relative path
            // admin/index.aspx, not to a rooted path like the proxy pages.
            Assert.Equal("admin/index.aspx", op.ScriptRedirect());
            op.Get("/OpRoot/top.aspx");
            // The top frame shows the operator account followed by its owning proxy in brackets.
            Assert.Contains(account + "（代理 " + proxy + "）", op.Page);
        }

        [Fact]
        public void OperatorAddRefusesAnExistingAccountAndABadQuota()
        {
            string proxy, existing;
            int proxyId = NewProxy(out proxy);
            NewOperator(proxyId, out existing);
            Browser browser = Browser.LogIn("/Login.aspx", proxy, "pw123456");
            browser.Get("/SysRoot/ProxyOperatorAdd.aspx");
            browser.Post("/SysRoot/ProxyOperatorAdd.aspx", "txtUserName", existing, "txtPassword", "x12345", "txtOperatePassword", "y12345",
                "txtQuotaScore", "10", "btnSubmit", "添加");
            // The duplicate name is refused before any write. The next assertion proves the
            // existing row still has its seeded password.
            Assert.Equal(new[] { "客服账号已存在！" }, browser.Alerts());
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("select count(*) from Operator where Account = '" + existing + "' and Password = md5('op123456')")));

            // The same new account is used for both bad quotas, so a zero count afterwards shows
            // that neither the negative nor the non-numeric quota created a row.
            string account = Unique("t8n");
            foreach (string quota in new[] { "-5", "abc" })
            {
                browser.Get("/SysRoot/ProxyOperatorAdd.aspx");
                browser.Post("/SysRoot/ProxyOperatorAdd.aspx", "txtUserName", account, "txtPassword", "x12345", "txtOperatePassword", "y12345",
                    "txtQuotaScore", quota, "btnSubmit", "添加");
                Assert.Equal(new[] { "限额填写错误！" }, browser.Alerts());
            }
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("select count(*) from Operator where Account = '" + account + "'")));
        }

        [Fact]
        public void ProxyEditsItsOperatorBlankPasswordsKept()
        {
            string proxy, account;
            int proxyId = NewProxy(out proxy);
            int oid = NewOperator(proxyId, out account);
            Browser browser = Browser.LogIn("/Login.aspx", proxy, "pw123456");
            browser.Get("/SysRoot/ProxyOperatorEdit.aspx?oid=" + oid);
            Assert.Contains("value=\"" + account + "\"", browser.Page);
            // The edit form is pre-filled from the seeded row, including the quota of 1000.
            Assert.Contains("value=\"1000\"", browser.Page);

            // 停用，改限额与操作密码，登录密码留空
            browser.Post("/SysRoot/ProxyOperatorEdit.aspx?oid=" + oid, "txtUserName", account, "txtPassword", "", "txtPassword0", "ob654321",
                "txtQuotaScore", "777", "txtPhone", "138", "txtQQ", "999", "btnSubmit", "保存");
            Assert.Equal(new[] { "客服信息修改成功！" }, browser.Alerts());
            Assert.Equal("/SysRoot/ProxyOperatorManage.aspx", browser.ScriptRedirect());
            // IsEnabled becomes 0 because cbIsEnabled was left out. The blank login password kept
            // its old hash, and the non-blank operate password replaced its hash.
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("select count(*) from Operator where OperatorId = " + oid + " and Password = md5('op123456') and OperatePassword = md5('ob654321') and QuotaScore = 777 and IsEnabled = 0 and WeChat = '138' and QQ = '999'")));
            // A disabled operator gets the same alert as a wrong password, even though op123456 is
            // still correct.
            Assert.Equal(new[] { "用户名或密码错误" }, Browser.LogIn("/OpLogin.aspx", account, "op123456").Alerts());

            // 启用并改登录密码
            browser.Get("/SysRoot/ProxyOperatorEdit.aspx?oid=" + oid);
            Assert.Contains("value=\"777\"", browser.Page);
            // This round is the reverse: a blank operate password keeps ob654321 from the previous
            // save, and the new login password is stored.
            browser.Post("/SysRoot/ProxyOperatorEdit.aspx?oid=" + oid, "txtUserName", account, "txtPassword", "op999999", "txtPassword0", "",
                "txtQuotaScore", "777", "txtPhone", "138", "txtQQ", "999", "cbIsEnabled", "on", "btnSubmit", "保存");
            Assert.Equal(new[] { "客服信息修改成功！" }, browser.Alerts());
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("select count(*) from Operator where OperatorId = " + oid + " and Password = md5('op999999') and OperatePassword = md5('ob654321') and IsEnabled = 1")));
            // Logging in with the new password proves the operator is enabled again.
            Assert.Equal("admin/index.aspx", Browser.LogIn("/OpLogin.aspx", account, "op999999").ScriptRedirect());
        }

        [Fact]
        public void OperatorEditRefusesABadQuotaAndAnotherProxysOperator()
        {
            string proxy, account;
            int proxyId = NewProxy(out proxy);
            int oid = NewOperator(proxyId, out account);
            Browser browser = Browser.LogIn("/Login.aspx", proxy, "pw123456");
            browser.Get("/SysRoot/ProxyOperatorEdit.aspx?oid=" + oid);
            // Only the quota and the checkbox are posted. A quota of -1 is refused with the same
            // alert the add page uses.
            browser.Post("/SysRoot/ProxyOperatorEdit.aspx?oid=" + oid, "txtQuotaScore", "-1", "cbIsEnabled", "on", "btnSubmit", "保存");
            Assert.Equal(new[] { "限额填写错误！" }, browser.Alerts());

            // 总代理的操作员 op01 不属于这个代理：RValue 非 0
            browser.Get("/SysRoot/ProxyOperatorEdit.aspx?oid=1");
            browser.Post("/SysRoot/ProxyOperatorEdit.aspx?oid=1", "txtPassword", "hacked1", "txtQuotaScore", "1", "btnSubmit", "保存");
            Assert.Equal(new[] { "数据库操作操作失败" }, browser.Alerts());
            // Operator 1 keeps its seeded password op123 and ProxyId 1, so the refused save
            // changed nothing.
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("select count(*) from Operator where OperatorId = 1 and Password = md5('op123') and ProxyId = 1")));
            // The quota of this proxy's own operator is still 1000, which shows the earlier -1
            // post was not saved.
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("select count(*) from Operator where OperatorId = " + oid + " and QuotaScore = 1000")));
        }

        [Fact]
        public void WebForm1ListsAndFindsOperatorsById()
        {
            string proxy, first, second;
            int proxyId = NewProxy(out proxy);
            int firstId = NewOperator(proxyId, out first);
            NewOperator(proxyId, out second);
            Browser browser = Browser.LogIn("/Login.aspx", proxy, "pw123456");
            browser.Get("/SysRoot/WebForm1.aspx");
            // The two seeded operators are the only rows this fresh proxy owns.
            Assert.Equal(2, Rows(browser));
            Assert.Contains(second, browser.Page);

            // 通知游戏服务器（地址取自系统设置）并按ID查询
            browser.Post("/SysRoot/WebForm1.aspx", "TextBox1", firstId.ToString(), "Button1", "通知并查询");
            // Button1 narrows the list to the typed ID, so only the first operator remains.
            Assert.Equal(1, Rows(browser));
            Assert.Contains(first, browser.Page);
            Assert.DoesNotContain(second, browser.Page);

            // Button2 with an empty box lists every operator again.
            browser.Post("/SysRoot/WebForm1.aspx", "TextBox1", "", "Button2", "查询");
            Assert.Equal(2, Rows(browser));
            browser.Post("/SysRoot/WebForm1.aspx", "TextBox1", "abc", "Button3", "按ID查询");
            // A non-numeric ID is refused with an alert instead of running a query.
            Assert.Equal(new[] { "用户ID输入错误！" }, browser.Alerts());
        }

        /// <summary>
        /// Writes one score-change row with a unique serial number, SrcScore 100 and a local IP,
        /// dated minutesAgo minutes before the database's now(). The audit pages choose rows by
        /// type (0 for member targets, 1 for proxy targets) and by Calculated, which the op query
        /// parameter selects.
        /// </summary>
        private static void InsertScoreChange(int type, int proxyId, int target, long change, int calculated, string handler, int minutesAgo)
        {
            Db.Execute("insert into ScoreChangeRecord(SerialNumber, SrcScore, Operator, Target, ChangeScore, Calculated, Type, IP, HandlerUserAccount, CreateTime) values ('"
                + Unique("sn") + "', 100, " + proxyId + ", " + target + ", " + change + ", " + calculated + ", " + type + ", '127.0.0.1', '" + handler
                + "', now() - interval " + minutesAgo + " minute)");
        }

        [Fact]
        public void MemberScoreAuditListsTheMovesOfTheProxyAndItsOperatorsPaged()
        {
            string proxy, op;
            int proxyId = NewProxy(out proxy);
            NewOperator(proxyId, out op);
            string member = Unique("t8m");
            Db.Execute("insert into Members(UserName, belongsAgent) values ('" + member + "', " + proxyId + ")");
            int memberId = Convert.ToInt32(Db.Scalar("select UserID from Members where UserName = '" + member + "'"));
            for (int i = 1; i <= 12; i++)
            {
                // i runs from 1 to 12, so change is i*1000. Even i is handled by the operator and
                // odd i by the proxy. minutesAgo is 100-i, so i=12 (12,000) is the newest and i=1
                // (1,000) the oldest.
                InsertScoreChange(0, proxyId, memberId, i * 1000, 0, i % 2 == 0 ? op : proxy, 100 - i);
            }
            // This row has Calculated 1, so it appears only under op=1.
            InsertScoreChange(0, proxyId, memberId, 55000, 1, op, 1);
            // This row has type 1, so the member list must not show it.
            InsertScoreChange(1, proxyId, 1, 66000, 0, proxy, 1);

            Browser browser = Browser.LogIn("/Login.aspx", proxy, "pw123456");
            string url = "/SysRoot/ProxyOperateMemberScoreList.aspx?proxyId=" + proxyId + "&op=0";
            browser.Get(url);
            // 12 matching rows at 10 per page gives 2 pages. Page 1 holds 12,000 down to 3,000
            // because the newest rows come first.
            Assert.Contains("共12条 第1/2页", browser.Page);
            Assert.Equal(10, Rows(browser));
            Assert.Contains(member, browser.Page);
            Assert.Contains(op, browser.Page);
            Assert.Contains("12,000", browser.Page);   // 最新的在前
            // The value is wrapped in angle brackets so that 2,000 does not match inside 12,000.
            Assert.DoesNotContain(">2,000<", browser.Page);
            Assert.DoesNotContain("55,000", browser.Page);
            Assert.Equal(12L, Convert.ToInt64(Db.Scalar("select count(*) from ScoreChangeRecord where Type = 0 and Calculated = 0 and Operator = " + proxyId)));

            // Page 2 holds the two oldest rows, 2,000 and 1,000.
            browser.Post(url, "__EVENTTARGET", PagerTarget(browser), "__EVENTARGUMENT", "2");
            Assert.Contains("第2/2页", browser.Page);
            Assert.Equal(2, Rows(browser));
            Assert.Contains(">2,000<", browser.Page);
            Assert.Contains(">1,000<", browser.Page);

            browser.Get("/SysRoot/ProxyOperateMemberScoreList.aspx?proxyId=" + proxyId + "&op=1");
            Assert.Contains("共1条", browser.Page);
            Assert.Contains("55,000", browser.Page);
            // The single Calculated row is shown with the label 下分.
            Assert.Contains("下分", browser.Page);

            // 按页面给出的字段排序
            browser.Get(url + "&orderbyfield=ChangeScore&orderbytype=1");
            Assert.True(browser.Page.IndexOf(">1,000<") < browser.Page.IndexOf(">2,000<"));
            Assert.DoesNotContain("12,000", browser.Page);
        }

        [Fact]
        public void ProxyScoreAuditListsMovesToSubProxies()
        {
            string proxy, sub;
            int proxyId = NewProxy(out proxy);
            int subId = NewProxy(out sub);
            // Type 1 rows target the sub proxy. Calculated 0 appears under op=0 and Calculated 1
            // under op=1.
            InsertScoreChange(1, proxyId, subId, 30000, 0, proxy, 3);
            InsertScoreChange(1, proxyId, subId, 20000, 1, proxy, 2);
            // A type 0 row by the same proxy must not appear on the proxy list.
            InsertScoreChange(0, proxyId, 10001, 40000, 0, proxy, 1);

            Browser browser = Browser.LogIn("/Login.aspx", proxy, "pw123456");
            browser.Get("/SysRoot/ProxyOperateProxyScoreList.aspx?proxyId=" + proxyId + "&op=0");
            Assert.Contains("共1条", browser.Page);
            Assert.Contains(sub, browser.Page);
            Assert.Contains("30,000", browser.Page);
            Assert.DoesNotContain("40,000", browser.Page);
            browser.Get("/SysRoot/ProxyOperateProxyScoreList.aspx?proxyId=" + proxyId + "&op=1");
            Assert.Contains("共1条", browser.Page);
            Assert.Contains("20,000", browser.Page);

            browser.Get("/SysRoot/ProxyOperateProxyScoreList.aspx?op=1");
            // Without proxyId the page sends the browser to the index page. Url holds the address
            // reached after the redirect.
            Assert.Equal("/SysRoot/Index.aspx", browser.Url.AbsolutePath);
        }

        [Fact]
        public void OperateRecordListsTheLogByDateAndType()
        {
            string proxy;
            int proxyId = NewProxy(out proxy);
            Browser browser = Browser.LogIn("/Login.aspx", proxy, "pw123456");   // 登录记一条 '登录'
            for (int i = 0; i < 11; i++)
            {
                // 11 上分 entries, i seconds old each. Together with the login entry they give 12
                // for today, so two pages.
                Db.Execute("insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime) values ("
                    + proxyId + ", '上分', 'up" + i + "', '127.0.0.1', '" + proxy + "', now() - interval " + i + " second)");
            }
            // This entry is two days old, so the default listing leaves it out.
            Db.Execute("insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime) values ("
                + proxyId + ", '添加会员', 'old one', '127.0.0.1', '" + proxy + "', now() - interval 2 day)");

            browser.Get("/SysRoot/OperateRecord.aspx");
            Assert.Contains("共12条 第1/2页", browser.Page);
            Assert.Equal(10, Rows(browser));
            Assert.Contains("登录成功", browser.Page);
            Assert.DoesNotContain("old one", browser.Page);
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            // The date fields are posted with the pager postback so the range stays on today. Page
            // 2 holds the last two entries, including up10, the oldest 上分 row.
            browser.Post("/SysRoot/OperateRecord.aspx", "txtBeginTime", today + " 00:00:00", "txtEndTime", today + " 23:59:59",
                "__EVENTTARGET", PagerTarget(browser), "__EVENTARGUMENT", "2");
            Assert.Contains("第2/2页", browser.Page);
            Assert.Equal(2, Rows(browser));
            Assert.Contains("up10", browser.Page);

            // 类型下拉的值是序号：0 即 OperateType 表的第一项 '上分'
            Assert.Equal("上分", Db.Scalar("select operateType from OperateType order by operateTypeId limit 1"));
            // Filtering on 上分 leaves the 11 seeded entries and drops the login entry.
            browser.Post("/SysRoot/OperateRecord.aspx", "txtBeginTime", today + " 00:00:00", "txtEndTime", today + " 23:59:59",
                "ddlQueryType", "0", "btnQuery", "查询");
            Assert.Contains("共11条", browser.Page);
            Assert.DoesNotContain("登录成功", browser.Page);

            // Starting three days back takes in the two-day-old entry. Type -1 means every type,
            // giving 13.
            string from = DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd 00:00:00");
            browser.Post("/SysRoot/OperateRecord.aspx", "txtBeginTime", from, "txtEndTime", today + " 23:59:59", "ddlQueryType", "-1", "btnQuery", "查询");
            Assert.Contains("共13条", browser.Page);
            Assert.Equal(13L, Convert.ToInt64(Db.Scalar("select count(*) from OperateRecord where userId = " + proxyId)));
        }

        private static string TaskFile()
        {
            // Walks up from the test binaries until a folder holding site.sh, then points at the
            // web project's App_Data/SystemSet.xml.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "site.sh")))
            {
                // BaseDirectory ends with a separator, so it is trimmed first. Without this,
                // GetDirectoryName would only strip the separator and the loop would never climb.
                // If site.sh is never found, dir becomes null at the root and Path.Combine throws.
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return Path.Combine(dir, "ObteVel.QPProxyWeb", "src", "App_Data", "SystemSet.xml");
        }

        private static string Plan(XmlDocument xml, int planType, string element)
        {
            // Selects the Assignment whose PlanType Value equals planType, finds the named
            // descendant element, and returns its Value attribute. Plan 0 is the tax plan and plan
            // 1 the bonus plan, as the PlanName assertions show. A missing node throws
            // NullReferenceException.
            return xml.SelectSingleNode("/Assignments/Assignment[PlanType/@Value='" + planType + "']//" + element).Attributes["Value"].Value;
        }

        /// <summary>
        /// Hours and minutes are fixed (tax 2:30, bonus 23:05). Each active flag is added only when
        /// non-null, which mimics an unchecked checkbox that sends no field at all.
        /// </summary>
        private static void SubmitPlans(Browser browser, string taxType, string taxDay, string taxActive, string bonusType, string bonusDay, string bonusActive)
        {
            browser.Get("/SysRoot/SystemSet.aspx");
            var fields = new System.Collections.Generic.List<string> { "ddTaxTimeType", taxType, "tTaxDay", taxDay, "ddTaxHour", "2", "ddTaxMinute", "30",
                "ddSendBTimeType", bonusType, "tSendBDay", bonusDay, "ddSendBHour", "23", "ddSendBMinute", "5", "btnSubmit", "保存" };
            if (taxActive != null)
            {
                fields.AddRange(new[] { "taxIsActive", taxActive });
            }
            if (bonusActive != null)
            {
                fields.AddRange(new[] { "sendBIsActive", bonusActive });
            }
            browser.Post("/SysRoot/SystemSet.aspx", fields.ToArray());
        }

        [Fact]
        public void SystemSetAddsChangesAndSwitchesThePlans()
        {
            string file = TaskFile();
            // The whole file is saved and written back in finally, so the shared settings are
            // restored even when an assertion fails.
            string saved = File.ReadAllText(file);
            try
            {
                Browser browser = Browser.LogIn("/Login.aspx", "agent01", "agent123");
                SubmitPlans(browser, "1", "1,3,5", "on", "2", "15", null);
                Assert.Equal(new[] { "修改成功！" }, browser.Alerts());
                var xml = new XmlDocument();
                xml.Load(file);
                // The tax plan is active, with time type 1, days 1,3,5 and 2:30. The bonus plan is
                // inactive because its flag was left out, with time type 2, day 15 and 23:05.
                Assert.Equal("更新抽水|1|1|1,3,5|2|30", string.Join("|", Plan(xml, 0, "PlanName"), Plan(xml, 0, "IsActive"), Plan(xml, 0, "TimeType"), Plan(xml, 0, "Day"), Plan(xml, 0, "Hour"), Plan(xml, 0, "Minute")));
                Assert.Equal("发放红利|0|2|15|23|5", string.Join("|", Plan(xml, 1, "PlanName"), Plan(xml, 1, "IsActive"), Plan(xml, 1, "TimeType"), Plan(xml, 1, "Day"), Plan(xml, 1, "Hour"), Plan(xml, 1, "Minute")));

                browser.Get("/SysRoot/SystemSet.aspx");
                Assert.Contains("value=\"1,3,5\"", browser.Page);
                Assert.Contains("value=\"15\"", browser.Page);
                // [^>]* keeps the match inside the one input tag, so a checked attribute on a
                // later element cannot satisfy it.
                Assert.Matches("id=\"taxIsActive\"[^>]*checked", browser.Page);
                Assert.DoesNotMatch("id=\"sendBIsActive\"[^>]*checked", browser.Page);

                // 切换：停用抽水计划、启用红利计划并改为按周
                SubmitPlans(browser, "1", "1,3,5", null, "1", "0,6", "on");
                Assert.Equal(new[] { "修改成功！" }, browser.Alerts());
                xml.Load(file);
                Assert.Equal("0|1|1|0,6", string.Join("|", Plan(xml, 0, "IsActive"), Plan(xml, 1, "IsActive"), Plan(xml, 1, "TimeType"), Plan(xml, 1, "Day")));
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void SystemSetRefusesBadDays()
        {
            string file = TaskFile();
            string saved = File.ReadAllText(file);
            try
            {
                Browser browser = Browser.LogIn("/Login.aspx", "agent01", "agent123");
                // Time type 1 refuses day 7 and the non-numeric 1,x. The switch test shows it
                // accepts 0,6.
                SubmitPlans(browser, "1", "7", "on", "0", "", null);
                Assert.Equal(new[] { "抽水计划日期填写有误。" }, browser.Alerts());
                SubmitPlans(browser, "1", "1,x", "on", "0", "", null);
                Assert.Equal(new[] { "抽水计划日期填写有误。" }, browser.Alerts());
                // Time type 2 refuses a repeated day with its own message. With days 31 and 0
                // below, it refuses them for the bonus plan, while 15 was accepted earlier.
                SubmitPlans(browser, "2", "3,3", "on", "0", "", null);
                Assert.Equal(new[] { "抽水计划日期填写重复。" }, browser.Alerts());
                SubmitPlans(browser, "0", "", null, "2", "31", "on");
                Assert.Equal(new[] { "发放红利计划日期填写有误。" }, browser.Alerts());
                SubmitPlans(browser, "0", "", null, "2", "0", "on");
                Assert.Equal(new[] { "发放红利计划日期填写有误。" }, browser.Alerts());
                // A single space gives the generic message, not the message for either plan.
                SubmitPlans(browser, "0", "", null, "1", " ", "on");
                Assert.Equal(new[] { "日期填写有误。" }, browser.Alerts());
                // None of the refused submissions wrote the file.
                Assert.Equal(saved, File.ReadAllText(file));

                // 小时只能取下拉中的 0-23
                SubmitPlans(browser, "0", "", null, "0", "", null);
                browser.Get("/SysRoot/SystemSet.aspx");
                browser.Post("/SysRoot/SystemSet.aspx", "ddTaxTimeType", "0", "ddTaxHour", "24", "ddTaxMinute", "0", "ddSendBTimeType", "0",
                    "ddSendBHour", "0", "ddSendBMinute", "0", "btnSubmit", "保存");
                // Hour 24 is not one of the dropdown values, so the server answers with status 500
                // instead of an alert, and the file keeps hour 2.
                Assert.Equal(System.Net.HttpStatusCode.InternalServerError, browser.Status);
                var xml = new XmlDocument();
                xml.Load(file);
                Assert.Equal("2", Plan(xml, 0, "Hour"));
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }
    }
}
