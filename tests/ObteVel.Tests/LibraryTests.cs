/*
 * Integration tests that call the BLL and Common classes directly against a live database and
 * check both the values returned and the rows left behind. Every row a test needs is inserted with
 * plain SQL under a random name from NewName, then read back by that name, so runs can share one
 * database without cleanup. The static constructor runs before any test and makes this assembly's
 * configuration visible again after System.Web has replaced it. The SMS, mail and web-client tests
 * point the code at local HTTP and SMTP stubs instead of real servers. The "site" collection keeps
 * these tests from running in parallel with one another.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;
using ObteVel.Common.SMS;
using ObteVel.Model.Treasure;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 没有页面调用的库方法，经BLL与Common的类直接调用（数据库为站点的数据库）
    /// </summary>
    [Collection("site")]
    public class LibraryTests
    {
        /// <summary>
        /// 在网站以外用到 System.Web（HttpRuntime.Cache、HttpContext）时，Mono 把进程的配置换成网站的配置，
        /// 本测试的 App.config（连接串、appSettings）就读不到了：先让这一步发生，再换回进程自己的配置
        /// </summary>
        static LibraryTests()
        {
            // Only the access matters: reading HttpRuntime.Cache triggers the configuration switch
            // now, so it cannot happen later and undo the swap back below.
            object cache = HttpRuntime.Cache;
            // Both the type and the method are internal to System.Configuration and are found by
            // name. Either can be missing on a given runtime, in which case nothing is changed.
            Type client = typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem");
            MethodInfo change = typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static);
            // The swap happens only when the default connection string cannot be seen, so on a
            // runtime that kept the test configuration this block does nothing.
            if (ConfigurationManager.ConnectionStrings["ConnectionString"] == null && client != null && change != null)
            {
                // ClientConfigurationSystem has a non-public constructor, hence Activator with
                // nonPublic set to true.
                change.Invoke(null, new[] { Activator.CreateInstance(client, true) });
            }
        }

        private static string NewName(string prefix)
        {
            // Ten hex characters of a new GUID follow the prefix, e.g. "lp" + "3f2a9c0b1d". That
            // keeps names unique across runs without deleting old rows.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        private static int NewProxy(int assignProportion = 0)
        {
            string account = NewName("lp");
            // The proxy belongs to agent 1 at ProxyLevel 2. Its id is then fetched by the unique
            // account, because the insert itself returns nothing.
            Db.Execute("insert into Proxy(account, password, belongsAgent, ProxyLevel, assignProportion) values ('" + account + "', md5('x'), 1, 2, " + assignProportion + ")");
            return Convert.ToInt32(Db.Scalar("select ProxyID from Proxy where account = '" + account + "'"));
        }

        private static int NewMember(int proxyId, long score = 0, long bank = 0, long control = 0)
        {
            string name = NewName("lm");
            // The passwords are MySQL md5() hex, lowercase as is TextEncrypt.MD5EncryptPassword,
            // so the bank tests can pass MD5EncryptPassword("bank") as the bank password.
            Db.Execute("insert into Members(UserName, Password, BankPassword, belongsAgent, Score, InsureScore, ControlValue) values ('"
                + name + "', md5('pwd'), md5('bank'), " + proxyId + ", " + score + ", " + bank + ", " + control + ")");
            return Convert.ToInt32(Db.Scalar("select UserID from Members where UserName = '" + name + "'"));
        }

        private static string NameOf(int userId)
        {
            return (string)Db.Scalar("select UserName from Members where UserID = " + userId);
        }

        [Fact]
        public void OnlineOrderIsRequestedThenFilledAtTheExchangeRate()
        {
            var bll = new ObteVel.BLL.OnLinePayOrder();
            int user = NewMember(1, score: 500);
            string account = NameOf(user), orderId = NewName("OL");

            // The minimum pay amount comes from the test database's settings.
            Assert.Equal(1000, bll.GetMinPayAmount());
            // An empty string means the order was accepted. The amount is 50, and the new order is
            // kept with status 0 until it is filled.
            Assert.Equal("", bll.RequestOrder(user, 1, account, orderId, 3, 1, 50, "10.0.0.1"));
            DataSet pending = bll.GetOnLinePayOrder(orderId);
            Assert.Equal(account, pending.Tables[0].Rows[0]["Accounts"]);
            Assert.Equal(0, Convert.ToInt32(pending.Tables[0].Rows[0]["OrderStatus"]));

            Assert.Equal("", bll.FilledOnline(orderId, "10.0.0.1"));
            // 50 is credited at 100 score per unit on top of the starting 500: 500 + 5000 = 5500.
            Assert.Equal(500 + 50 * 100, Db.Long("select Score from Members where UserID = " + user));
            Assert.Equal(1, Db.Long("select OrderStatus from OnLinePayOrder where OrderID = '" + orderId + "'"));
            // Once filled, the order is no longer returned by GetOnLinePayOrder, which yields only
            // unfilled orders.
            Assert.Equal(0, bll.GetOnLinePayOrder(orderId).Tables[0].Rows.Count);
            DataRow payAccount = new ObteVel.BLL.QPOtherBaseBll().GetAccountScoreInfo(account, user).Tables[0].Rows[0];
            Assert.Equal(50, Convert.ToInt64(payAccount["TotalAmount"]));
            // The account totals record both sides of the fill: amount 50 and score 5000.
            Assert.Equal(5000, Convert.ToInt64(payAccount["TotalScore"]));

            ObteVel.Model.TUsers gameUser = bll.GetGameUserInfo(user, account);
            Assert.Equal(account, gameUser.UserName);
            // AgentID comes back as the string "1", because the member was created under agent 1.
            Assert.Equal("1", gameUser.AgentID);
            // With a null user id, the member is found by account name alone.
            Assert.Equal(user, bll.GetGameUserInfo(null, account).UserID);
        }

        [Fact]
        public void OnlineOrderRefusesUnknownAccountsRepeatedOrdersSmallAmountsAndSecondFilling()
        {
            var bll = new ObteVel.BLL.OnLinePayOrder();
            int user = NewMember(1);
            string account = NameOf(user), orderId = NewName("OL");
            // An account name that does not exist is refused before the amount is looked at.
            Assert.Equal("充值账号不存在", bll.RequestOrder(user, 1, NewName("no"), orderId, 3, 1, 50, "10.0.0.1"));
            // An amount of 9 is refused and 10 is accepted in the next call, so 10 itself is
            // allowed.
            Assert.Equal("充值金额不能低于10元", bll.RequestOrder(new OnlineOrder { OperUserID = user, ShareID = 1, Accounts = account, OrderID = orderId, CardTypeID = 3, CardTotal = 1, OrderAmount = 9, IPAddress = "10.0.0.1" }));
            Assert.Equal("", bll.RequestOrder(new OnlineOrder { OperUserID = user, ShareID = 1, Accounts = account, OrderID = orderId, CardTypeID = 3, CardTotal = 1, OrderAmount = 10, IPAddress = "10.0.0.1" }));
            // Reusing an OrderID is refused, even though the amount is valid.
            Assert.Equal("订单号已存在", bll.RequestOrder(user, 1, account, orderId, 3, 1, 10, "10.0.0.1"));
            Assert.Equal("", bll.FilledOnline(orderId, "10.0.0.1"));
            // The second filling of the same order is refused, so credit is given only once.
            Assert.Equal("订单不存在或已处理", bll.FilledOnline(orderId, "10.0.0.1"));
            // 0 + 10 × 100 = 1000: the one accepted order was credited exactly once.
            Assert.Equal(1000, Db.Long("select Score from Members where UserID = " + user));
        }

        [Fact]
        public void PrepaidCardsCreditTheAccountOnceAndRefuseUnknownWrongOrUsedCards()
        {
            int user = NewMember(1, score: 100);
            string account = NameOf(user), first = NewName("C"), second = NewName("C");
            // Two cards are inserted: price 10 for 1000 gold and price 50 for 5000 gold.
            Db.Execute("insert into LiveCard(SerialID, Password, CardPrice, CardGold) values ('" + first + "', 'p1', 10, 1000), ('" + second + "', 'p2', 50, 5000)");

            DataSet ds = new ObteVel.BLL.OnLinePayOrder().FilledLivcard(user, first, "p1", account, "10.0.0.2");
            // The first row of the returned set carries the new score: 100 + 1000 = 1100.
            Assert.Equal(1100, Convert.ToInt64(ds.Tables[0].Rows[0]["Score"]));
            // The same filling is also reached through GameInsure: 1100 + 5000 = 6100.
            ds = new ObteVel.BLL.Treasure.GameInsure().FilledLivcard(user, second, "p2", account, "10.0.0.2");
            Assert.Equal(6100, Convert.ToInt64(ds.Tables[0].Rows[0]["Score"]));
            Assert.Equal(6100, Db.Long("select Score from Members where UserID = " + user));
            // A used card is stamped with the user and a UseDate.
            Assert.Equal(user, Db.Long("select UserID from LiveCard where SerialID = '" + first + "' and UseDate is not null"));
            // The paid prices add up in the pay account: 10 + 50 = 60.
            Assert.Equal(60, Db.Long("select TotalAmount from PayAccountInfo where UserId = " + user));

            var insure = new ObteVel.BLL.Treasure.GameInsure();
            // Refusals from card filling are thrown as plain Exception, with the reason as the
            // message.
            Assert.Equal("充值卡不存在", Assert.Throws<Exception>(() => insure.FilledLivcard(user, NewName("C"), "p1", account, "10.0.0.2")).Message);
            Assert.Equal("充值卡已被使用", Assert.Throws<Exception>(() => insure.FilledLivcard(user, first, "p1", account, "10.0.0.2")).Message);
            string third = NewName("C");
            Db.Execute("insert into LiveCard(SerialID, Password, CardPrice, CardGold) values ('" + third + "', 'p3', 10, 1000)");
            // A card that is unused and exists is still refused when its password does not match.
            Assert.Equal("充值卡密码错误", Assert.Throws<Exception>(() => new ObteVel.BLL.OnLinePayOrder().FilledLivcard(user, third, "bad", account, "10.0.0.2")).Message);
            // None of the three refused cards changed the score.
            Assert.Equal(6100, Db.Long("select Score from Members where UserID = " + user));
        }

        [Fact]
        public void BankDepositWithdrawalAndTransferMoveScoresAndAreRecorded()
        {
            var bll = new ObteVel.BLL.Treasure.GameInsure();
            // This matches md5('bank'), which NewMember stores as the bank password.
            string bankPassword = TextEncrypt.MD5EncryptPassword("bank");
            int user = NewMember(1, score: 1000), other = NewMember(1, bank: 50);

            // The third argument is the smallest amount allowed, as the refusal test shows.
            // Depositing 600 of 1000 leaves score 400 and bank 600.
            ObteVel.Model.Message<GameScoreInfo> saved = bll.InsureIn(user, 600, 100, "10.0.0.3", "存");
            Assert.True(saved.Success);
            Assert.Equal(400, saved.EntityList[0].Score);
            Assert.Equal(600, saved.EntityList[0].InsureScore);
            // Withdrawing 200 moves the bank from 600 to 400 and the score from 400 to 600.
            ObteVel.Model.Message<GameScoreInfo> taken = bll.InsureOut(user, bankPassword, 200, 100, "10.0.0.3", "取");
            Assert.True(taken.Success);
            Assert.Equal(600, taken.EntityList[0].Score);
            // The transfer takes 300 from the bank, not the score: the user's bank drops from 400
            // to 100 and the other member's rises from 50 to 350.
            ObteVel.Model.Message<bool> sent = bll.InsureTransfer(user, bankPassword, other, 300, 100, "10.0.0.3", "转", 2);
            Assert.True(sent.Success);
            Assert.Equal(100, Db.Long("select InsureScore from Members where UserID = " + user));
            Assert.Equal(350, Db.Long("select InsureScore from Members where UserID = " + other));
            Assert.Equal(600, Db.Long("select Score from Members where UserID = " + user));

            // Type -1 lists every type, newest first. With page 1 of size 2 that is the transfer
            // (type 2) and then the withdrawal (type 3). The deposit (type 1) falls to page 2.
            List<RecordInsure> records = bll.GetInsureTradeRecord(user, -1, 1, 2);
            Assert.Equal(new[] { 2, 3 }, records.Select(r => r.TradeType).ToArray());
            Assert.Equal(other, records[0].TargetUserID);
            Assert.Equal(300, records[0].SwapScore);
            Assert.Equal(1, bll.GetInsureTradeRecord(user, -1, 2, 2).Single().TradeType);
            // Filtering on type 1 leaves only the deposit of 600.
            Assert.Equal(600, bll.GetInsureTradeRecord(user, 1, 1, 10).Single().SwapScore);
            // Received transfers are looked up by receiver, so the other member sees the user as
            // source, while the user has received none.
            RecordInsure received = bll.GetInsureTradeRecordByReceive(other, 2, 1, 10).Single();
            Assert.Equal(user, received.SourceUserID);
            Assert.Empty(bll.GetInsureTradeRecordByReceive(user, 2, 1, 10));
        }

        [Fact]
        public void BankRefusesTooLittleScoreAndWrongBankPasswords()
        {
            var bll = new ObteVel.BLL.Treasure.GameInsure();
            string bankPassword = TextEncrypt.MD5EncryptPassword("bank");
            int user = NewMember(1, score: 100, bank: 100), other = NewMember(1);

            // 101 exceeds the score of 100. The next call is refused because 10 is below the
            // minimum of 50 passed as the third argument.
            Assert.Equal("游戏币不足，存款失败", Assert.Throws<Exception>(() => bll.InsureIn(user, 101, 1, "10.0.0.4", "")).Message);
            Assert.Equal("存款金额不能少于50", Assert.Throws<Exception>(() => bll.InsureIn(user, 10, 50, "10.0.0.4", "")).Message);
            // The deposit and withdrawal refusals throw, while the transfer refusals below return
            // a message with Success false and the reason in Content.
            Assert.Equal("银行密码错误", Assert.Throws<Exception>(() => bll.InsureOut(user, TextEncrypt.MD5EncryptPassword("wrong"), 10, 1, "10.0.0.4", "")).Message);
            Assert.Equal("银行存款不足，取款失败", Assert.Throws<Exception>(() => bll.InsureOut(user, bankPassword, 101, 1, "10.0.0.4", "")).Message);

            ObteVel.Model.Message<bool> refused = bll.InsureTransfer(user, TextEncrypt.MD5EncryptPassword("wrong"), other, 10, 1, "10.0.0.4", "");
            Assert.False(refused.Success);
            Assert.Equal("银行密码错误", refused.Content);
            refused = bll.InsureTransfer(user, bankPassword, other, 101, 1, "10.0.0.4", "");
            Assert.Equal("银行存款不足，转账失败", refused.Content);
            // Receiver id 0 is refused as an unknown user.
            Assert.Equal("接收用户不存在", bll.InsureTransfer(user, bankPassword, 0, 10, 1, "10.0.0.4", "").Content);
            Assert.Equal(100, Db.Long("select Score from Members where UserID = " + user));
            Assert.Equal(100, Db.Long("select InsureScore from Members where UserID = " + user));
            // Refused operations change neither balance and write no transfer rows.
            Assert.Equal(0, Db.Long("select count(*) from RecordUserInsure where SourceUserID = " + user));
        }

        [Fact]
        public void RouletteDrawsTakePrizesWithinTheLimitsAndListTheDraws()
        {
            var bll = new ObteVel.BLL.QPOtherBaseBll();
            string gift = NewName("g");
            // The roulette holds a Count of 2 prizes, and LimitFrequency 1 allows each user one
            // win.
            Db.Execute("insert into QPRouletteConfigInfo(WebSite, GiftName, GiftSetId, GiftCount, \"Count\", RouletteName, LimitFrequency) values ('4', '" + gift + "', 1, 88, 2, '幸运转盘', 1)");
            int roulette = Convert.ToInt32(Db.Scalar("select Id from QPRouletteConfigInfo where GiftName = '" + gift + "'"));
            int first = NewMember(1), second = NewMember(1), third = NewMember(1);

            DataRow won = bll.CalculateLuckDraw(roulette, first, "10.0.0.5").Tables[0].Rows[0];
            // Result 0 means a prize was taken. The row also names the gift won.
            Assert.Equal(0, Convert.ToInt32(won["Result"]));
            Assert.Equal(gift, won["GiftName"]);
            DataRow listed = bll.GetRouletteList().Tables[0].Select("GiftName = '" + gift + "'").Single();
            // The listing shows Count falling from 2 to 1, and one draw for the user.
            Assert.Equal(1, Convert.ToInt32(listed["Count"]));
            Assert.Equal(1, Convert.ToInt32(listed["UserLuckTimes"]));

            // The same user again gets 3, since the limit of 1 is used. A second user takes the
            // last prize with 0. A third user gets 2, because none are left. User id 0 gets 1.
            Assert.Equal(3, Convert.ToInt32(bll.CalculateLuckDraw(roulette, first, "10.0.0.5").Tables[0].Rows[0]["Result"]));
            Assert.Equal(0, Convert.ToInt32(bll.CalculateLuckDraw(roulette, second, "10.0.0.5").Tables[0].Rows[0]["Result"]));
            Assert.Equal(2, Convert.ToInt32(bll.CalculateLuckDraw(roulette, third, "10.0.0.5").Tables[0].Rows[0]["Result"]));
            Assert.Equal(1, Convert.ToInt32(bll.CalculateLuckDraw(roulette, 0, "10.0.0.5").Tables[0].Rows[0]["Result"]));
            // Only the two winning draws are recorded.
            Assert.Equal(2, Db.Long("select count(*) from QPLuckDrawInfo where RouletteId = " + roulette));
            // A roulette with no prizes left is no longer listed.
            Assert.Empty(bll.GetRouletteList().Tables[0].Select("GiftName = '" + gift + "'"));
        }

        [Fact]
        public void SettingsSessionsAndWapLookUpsReadTheirTables()
        {
            var other = new ObteVel.BLL.QPOtherBaseBll();
            // These values come from the system settings table of the test database, directly and
            // through the cached lookup.
            Assert.Equal("8310", other.GetSystemSetValueByName("SocketPort"));
            Assert.Equal("127.0.0.1", other.GetSystemSetValueForCache("SocketIP"));
            // An unknown setting name gives an empty string rather than null or an exception.
            Assert.Equal("", other.GetSystemSetValueByName(NewName("none")));

            int user = NewMember(1);
            string session = NewName("s");
            Db.Execute("insert into UserSessionInfo(UserId, SessionValue) values (" + user + ", '" + session + "')");
            Assert.Equal(session, other.GetUserSession(user));
            // User id 0 has no session and gives an empty string.
            Assert.Equal("", other.GetUserSession(0));

            var wap = new ObteVel.BLL.OfficialWapBLL();
            string game = NewName("game");
            Db.Execute("insert into WapGameInfoTest(GameName, GameIntroduction, GameUrl) values ('" + game + "', '三张牌比大小', '/zjh')");
            int gameId = Convert.ToInt32(Db.Scalar("select ID from WapGameInfoTest where GameName = '" + game + "'"));
            Assert.Equal("三张牌比大小", wap.GetGameIntroductionByGameId(gameId).Tables[0].Rows[0]["GameIntroduction"]);

            string kind = NewName("k");
            Db.Execute("insert into WapKind(WapKindName) values ('" + kind + "')");
            // Insert ignore, because site 4 may already exist from an earlier run.
            Db.Execute("insert ignore into WapWebSite(Id, WebSiteName) values (4, '官网')");
            Db.Execute("insert into WapKindSite(WapKindId, WebSite, Sort) select Id, 4, 1 from WapKind where WapKindName = '" + kind + "'");
            // GetAllKinds joins each kind through WapKindSite to its site's name.
            Assert.Equal("官网", wap.GetAllKinds().Tables[0].Select("WapKindName = '" + kind + "'").Single()["WebSiteName"]);
        }

        [Fact]
        public void MemberRankingsStatisticsAndGameControlsAreThoseOfTheProxysMembers()
        {
            var bll = new ObteVel.BLL.Members();
            int proxy = NewProxy();
            // Control values are +60 for rich, -60 for poor and 0 for middle.
            int rich = NewMember(proxy, score: 300, control: 60), poor = NewMember(proxy, score: 100, control: -60), middle = NewMember(proxy, score: 200);
            // Net results: rich wins 80 - 50 = 30 at kind 1 and 10 at kind 2, poor loses 100 at
            // kind 1, and middle loses 30 at kind 2.
            Db.Execute("insert into GameRecord(UserID, KindID, BetScore, ChangeMoney, Revenue) values (" + rich + ", 1, 100, 80, 5), (" + rich + ", 1, 50, -50, 0), ("
                + rich + ", 2, 10, 10, 1), (" + poor + ", 1, 100, -100, 0), (" + middle + ", 2, 40, -30, 0)");

            DataSet ranking = bll.GetScoreRanking(proxy);
            // The second table lists the proxy's members by score descending: 300, 200, 100.
            Assert.Equal(new long[] { rich, middle, poor }, ranking.Tables[1].Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["UserID"])).ToArray());
            Assert.True(ranking.Tables[0].Rows.Count <= 20);

            DataTable stat = bll.GetMemberGameStat(proxy, 0, null, 0, DateTime.Today, DateTime.Now.AddMinutes(1)).Tables[0];
            // One row per member and kind that has games: rich/1, rich/2, poor/1 and middle/2.
            Assert.Equal(4, stat.Rows.Count);
            DataRow richLand = stat.Select("UserID = " + rich + " and KindID = 1").Single();
            Assert.Equal(2, Convert.ToInt32(richLand["GameCount"]));
            // Rich at kind 1 played two games: win 80 - 50 = 30, revenue 5 + 0 = 5.
            Assert.Equal(30, Convert.ToInt64(richLand["WinScore"]));
            Assert.Equal(5, Convert.ToInt64(richLand["Revenue"]));
            // With the fourth argument 1, two rows remain, matching the two member and kind pairs
            // of kind 1.
            Assert.Equal(2, bll.GetMemberGameStat(proxy, 0, null, 1, DateTime.Today, DateTime.Now.AddMinutes(1)).Tables[0].Rows.Count);
            // The range ends before today, so today's records leave the result empty.
            Assert.Equal(0, bll.GetMemberGameStat(proxy, rich, NameOf(rich), 0, DateTime.Today.AddDays(-2), DateTime.Today.AddDays(-1)).Tables[0].Rows.Count);

            // The six-argument call returns a count in its first cell: the proxy's three members.
            Assert.Equal(3, Convert.ToInt32(bll.GetUserGameControl(proxy, 0, 0, 0, 0, 1).Tables[0].Rows[0][0]));
            // With the third argument 1, only rich, whose control is +60, is listed.
            DataRow controlled = bll.GetUserGameControl(proxy, 0, 1, 1, 10).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(rich, Convert.ToInt32(controlled["UserID"]));
            Assert.Equal(60, Convert.ToInt64(controlled["ControlValue"]));
            Assert.Equal(2, bll.GetUserGameControl(proxy, 0, 0, 2, 3).Tables[0].Rows.Count);
            // The second argument picks one member, here poor.
            Assert.Equal(poor, Convert.ToInt32(bll.GetUserGameControl(proxy, poor, 0, 1, 10).Tables[0].Rows[0]["UserID"]));

            DataTable losers = bll.GetMemberRank(0, proxy, DateTime.Today).Tables[0];
            // Only members who lost today are ranked, biggest loss first: poor -100, then middle
            // -30. Rich, net +40, is absent.
            Assert.Equal(new long[] { poor, middle }, losers.Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["UserID"])).ToArray());
            Assert.Equal(-100, Convert.ToInt64(losers.Rows[0]["Score"]));
        }

        [Fact]
        public void PayOrderAddedByTheGameIsCancelledByItsProxyOnce()
        {
            int proxy = NewProxy(), user = NewMember(proxy, 5000);
            string orderNo = NewName("PO");
            var payOrders = new ObteVel.BLL.PayOrder();
            // The order amount 3000 is taken from the member's score at once: 5000 - 3000 = 2000.
            int orderId = payOrders.AddPayOrder(user, orderNo, 0, 30, 3000, 201, "提现");
            ObteVel.Model.PayOrder order = payOrders.GetModel(orderId);
            Assert.Equal(user, order.UserId);
            // The proxy comes from the member's belongsAgent; it is not passed in.
            Assert.Equal(proxy, order.ProxyId);
            Assert.Equal(201, order.OrderType);
            Assert.Equal(0, order.OrderStatus);
            Assert.Equal(3000, order.GameAmount);
            Assert.Equal(2000, Db.Long("select Score from Members where UserID = " + user));
            // For user 0 no order is made, and 0 is returned instead of an id.
            Assert.Equal(0, payOrders.AddPayOrder(0, NewName("PO"), 0, 30, 3000, 200, "充值"));

            var members = new ObteVel.BLL.Members();
            // A proxy that does not own the member gets -1, and the order is left alone.
            Assert.Equal(-1, members.DealWithPayOrder(NewProxy(), orderId, "不是该代理的会员", "10.0.0.6"));
            // Cancelling returns 0, sets the status to -1, stores the remark and gives back the
            // 3000, restoring the score to 5000.
            Assert.Equal(0, members.DealWithPayOrder(proxy, orderId, "银行卡信息有误", "10.0.0.6"));
            Assert.Equal(-1, Db.Long("select OrderStatus from PayOrder where OrderId = " + orderId));
            Assert.Equal("银行卡信息有误", Db.Scalar("select CancelRemark from PayOrder where OrderId = " + orderId));
            Assert.Equal(5000, Db.Long("select Score from Members where UserID = " + user));
            // An order already cancelled cannot be cancelled again.
            Assert.Equal(-1, members.DealWithPayOrder(proxy, orderId, "again", "10.0.0.6"));

            // The next id is moved up to 40000, so an order with a larger id is also added and
            // read back.
            Db.Execute("alter table PayOrder auto_increment = 40000");
            int laterId = payOrders.AddPayOrder(user, NewName("PO"), 0, 30, 1000, 201, "提现");
            Assert.Equal(user, payOrders.GetModel(laterId).UserId);
        }

        [Fact]
        public void MemberRowsAreAddedFoundMovedToAnotherProxyAndTheirScoresRead()
        {
            var members = new ObteVel.BLL.Members();
            // One past the largest id cannot exist yet, so Exists is false before Add.
            int proxy = NewProxy(), user = NewMember(1, score: 700), id = members.GetMaxId() + 1;
            Assert.False(members.Exists(id));
            Assert.True(members.Add(new ObteVel.Model.Members { UserID = id, OtherOperator = "", RecommendUserName = "", belongsAgent = 1 }));
            Assert.True(members.Exists(id));

            ObteVel.Model.Members model = members.GetModel(id);
            // Update moves the member to the new proxy and sets allTax, and both are read back.
            model.belongsAgent = proxy;
            model.allTax = 12;
            Assert.True(members.Update(model));
            Assert.Equal(proxy, members.GetModel(id).belongsAgent);
            Assert.Equal(12, members.GetModel(id).allTax);

            Assert.Equal(700, members.GetGameUserScore(user).Score);
        }

        [Fact]
        public void LaterNewsPagesHoldOnlyTheirOwnRows()
        {
            // A random class number keeps news rows from other runs out of these pages.
            int kind = new Random().Next(1000, 1000000);
            Db.Execute("insert into WapNews(N_Title, N_Class) values ('n1', " + kind + "), ('n2', " + kind + "), ('n3', " + kind + ")");
            // Three rows make page 1 of size 2 hold n3 and n2, so page 2 holds only n1. Both BLLs
            // page in reverse insert order without repeating rows.
            Assert.Equal("n1", new ObteVel.BLL.QPOtherBaseBll().GetNewsList(2, 2, kind).Tables[0].Rows.Cast<DataRow>().Single()["N_Title"]);
            Assert.Equal("n1", new ObteVel.BLL.OfficialWapBLL().GetNewsList(2, 2, kind).Tables[0].Rows.Cast<DataRow>().Single()["N_Title"]);
        }

        [Fact]
        public void NightlyPlansSettleMemberGamesThenPayTheProxiesTheirShareOfTax()
        {
            var bll = new ObteVel.BLL.ProxyInfo();
            // The proxy's share is 30 percent of its members' tax.
            int proxy = NewProxy(assignProportion: 30), user = NewMember(proxy);
            Db.Execute("insert into GameRecord(UserID, KindID, BetScore, ChangeMoney, Revenue) values (" + user + ", 1, 500, 500, 40), (" + user + ", 2, 200, -200, 61)");

            bll.ExecPlan(1);
            // Plan 1 settles games: totalWin 500 - 200 = 300 and tmpTax 40 + 61 = 101.
            Assert.Equal(300, Db.Long("select totalWin from Members where UserID = " + user));
            Assert.Equal(101, Db.Long("select tmpTax from Members where UserID = " + user));
            // Running plan 1 again leaves allTax at 101, so each game record is settled once.
            bll.ExecPlan(1);
            Assert.Equal(101, Db.Long("select allTax from Members where UserID = " + user));

            // The default plan pays 30 percent of 101 = 30.3, kept as 30. It clears tmpTax and
            // records the 101 member tax for the proxy.
            bll.ExecPlan();
            Assert.Equal(30, Db.Long("select score from Proxy where ProxyID = " + proxy));
            Assert.Equal(30, Db.Long("select allTax from Proxy where ProxyID = " + proxy));
            Assert.Equal(0, Db.Long("select tmpTax from Members where UserID = " + user));
            Assert.Equal(101, Db.Long("select MemberTax from ProxyWaterRecord where ProxyID = " + proxy));
            // Plan 0 after the payout adds nothing, because tmpTax is already 0.
            bll.ExecPlan(0);
            Assert.Equal(30, Db.Long("select score from Proxy where ProxyID = " + proxy));
        }

        [Fact]
        public void MembersOperatorsPlacardScoreRecordsAndGameSettingsAreKeptInTheirTables()
        {
            int proxy = NewProxy(), a = NewMember(proxy), b = NewMember(proxy);
            var members = new ObteVel.BLL.Members();
            // Ids are given as a comma-separated list. The call is true when rows are deleted and
            // false once none are left.
            Assert.True(members.DeleteList(a + "," + b));
            Assert.Equal(0, Db.Long("select count(*) from Members where UserID in (" + a + "," + b + ")"));
            Assert.False(members.DeleteList(a.ToString()));

            string account = NewName("op");
            Db.Execute("insert into Operator(ProxyId, Account, Password) values (" + proxy + ", '" + account + "', md5('x'))");
            int operatorId = Convert.ToInt32(Db.Scalar("select OperatorId from Operator where Account = '" + account + "'"));
            Assert.True(new ObteVel.BLL.Operator().Delete(operatorId));
            // A second delete of the same operator finds nothing and returns false.
            Assert.False(new ObteVel.BLL.Operator().Delete(operatorId));

            var placards = new ObteVel.BLL.SystemPlacard();
            string text = NewName("公告");
            // The placard is a single row, updated and read back without an id.
            Assert.True(placards.Update(new ObteVel.Model.SystemPlacard { backstage1 = text, backstage2 = "后台二", platformPlacard = "平台公告" }));
            Assert.Equal(text, placards.GetModel().backstage1);

            var records = new ObteVel.BLL.ScoreChangeRecord();
            int id = records.Add(new ObteVel.Model.ScoreChangeRecord { SrcScore = 900, Operator = proxy, Target = b, ChangeScore = 100, Operate = 1, Type = 0, CreateTime = DateTime.Now });
            Assert.True(records.Exists(id));
            Assert.Equal(100, records.GetModel(id).ChangeScore);
            Assert.Equal(1, records.GetModelByCache(id).Operate);
            Assert.True(records.GetMaxId() >= id);
            // Exists on GetMaxId() is false while GetMaxId() >= id, so GetMaxId returns a value
            // past every existing record.
            Assert.False(records.Exists(records.GetMaxId()));

            var game = new ObteVel.BLL.Game();
            // Game settings and game kinds are read from rows already in the test database.
            Assert.Equal("金币兑换比例", game.GetModelByCache("ChangeScale").StatusTip);
            Assert.Contains(game.GetListArray(1), g => g.KindID == 2 && g.ComName == "炸金花");
        }

        [Fact]
        public void SmsGoesToTheGatewayAndOnlyItsSubmittedAnswerCountsAsSent()
        {
            // The default proxy is process-wide, so it is saved and restored in the finally block.
            IWebProxy before = WebRequest.DefaultWebProxy;
            using (var gateway = new HttpStub("提交成功"))
            {
                // Requests that use the default proxy go to the stub, so the gateway host named in
                // the configuration need not exist.
                WebRequest.DefaultWebProxy = new WebProxy(gateway.Url);
                try
                {
                    RetEntity sent = SMSApiManager.SendSingleMsg("smsuser", "smspwd", "13800000001", "验证码 1234", "lm1");
                    Assert.True(sent.IsSuccess);
                    // Each recorded request is method, URL and body.
                    Assert.Equal(new[] { "POST", "http://sms.example/SendSMS" }, gateway.Requests[0].Take(2).ToArray());
                    // The single message is posted as a form body with the content URL-encoded.
                    Assert.Equal("account=smsuser&password=smspwd&mobile=13800000001&content=" + HttpUtility.UrlEncode("验证码 1234"), gateway.Requests[0][2]);
                    Assert.True(SMSApiManager.SendMassMsg("smsuser", "smspwd", "13800000001,13800000002", "通知", "lm1").IsSuccess);
                    // A mass send posts to a different path from a single send.
                    Assert.Equal("http://sms.example/SendMSM", gateway.Requests[1][1]);

                    gateway.Answer = "余额:88";
                    RetEntity balance = SMSApiManager.QueryBalance("smsuser", "smspwd");
                    // The balance query returns the gateway's raw answer in Status.
                    Assert.Equal("余额:88", balance.Status);
                    Assert.Equal(new[] { "GET", "http://sms.example/QueryBalance?account=smsuser&password=smspwd" }, gateway.Requests[2].Take(2).ToArray());
                    // Any answer other than the submitted-success text counts as failure and
                    // yields a failure message.
                    RetEntity failed = SMSApiManager.SendSingleMsg("smsuser", "smspwd", "13800000001", "1234", "lm1");
                    Assert.False(failed.IsSuccess);
                    Assert.Contains("失败", failed.Message);
                }
                finally
                {
                    WebRequest.DefaultWebProxy = before;
                }
            }
        }

        [Fact]
        public void MailGoesToTheSmtpServerOfTheSettings()
        {
            // The SMTP settings file is written under the ConfigPath setting before SmtpConfig
            // reads it.
            string folder = ApplicationSettings.Get("ConfigPath");
            Directory.CreateDirectory(Path.Combine(folder, "Config"));
            File.WriteAllText(Path.Combine(folder, "Config/SmtpConfig.Config"),
                "<SmtpSetting><Server>127.0.0.1</Server><Authentication>true</Authentication><User>smtpuser</User><Sender>service@obtevel.test</Sender><Password>smtppwd</Password></SmtpSetting>");
            SmtpSetting setting = SmtpConfig.Create().SmtpSetting;
            Assert.Equal("service@obtevel.test", setting.Sender);
            Assert.True(setting.Authentication);

            // The SMTP stub listens on the port given by the NTport setting.
            using (var server = new SmtpStub(int.Parse(ApplicationSettings.Get("NTport"))))
            {
                MailSender.Send("player@obtevel.test", "找回密码", "<b>1234</b>");
                MailSender.Send("player@obtevel.test", "sales@obtevel.test", "Welcome", "Hello");
                new MailSender().Send("告警", "Server down");
                // Each recorded mail is sender, recipient and message data.
                Assert.Equal(new[] { "<service@obtevel.test>", "<player@obtevel.test>" }, server.Mails[0].Take(2).ToArray());
                Assert.Equal("<b>1234</b>", MailBody(server.Mails[0][2]));
                Assert.Equal(new[] { "<sales@obtevel.test>", "<player@obtevel.test>" }, server.Mails[1].Take(2).ToArray());
                Assert.Contains("Subject: Welcome", server.Mails[1][2]);
                // The call without a recipient produced two mails from one sender, one to each of
                // two addresses.
                Assert.Equal(new[] { "<notice@obtevel.test>", "<ops1@obtevel.test>" }, server.Mails[2].Take(2).ToArray());
                Assert.Equal("<ops2@obtevel.test>", server.Mails[3][1]);
                Assert.Equal("Server down", MailBody(server.Mails[3][2]));
            }
        }

        private static string MailBody(string data)
        {
            // The body starts after the first blank line and is Base64 text of UTF-8 bytes.
            return Encoding.UTF8.GetString(Convert.FromBase64String(data.Substring(data.IndexOf("\n\n")).Trim()));
        }

        [Fact]
        public void QrCodeImagesAreSavedAndOldDayFoldersRemoved()
        {
            string folder = Path.Combine(Path.GetTempPath(), NewName("qr")) + Path.DirectorySeparatorChar;
            // An old day folder is made to check that it is removed, and today's to check that it
            // is kept.
            Directory.CreateDirectory(folder + "2000-01-01");
            Directory.CreateDirectory(folder + DateTime.Now.ToString("yyyy-MM-dd"));
            try
            {
                Assert.Equal("spread.png", QRCodeHelper.Create_CodeImages("http://localhost/Reg.aspx?uid=1", folder, 4, "spread.png"));
                Assert.False(Directory.Exists(folder + "2000-01-01"));
                Assert.True(Directory.Exists(folder + DateTime.Now.ToString("yyyy-MM-dd")));
                using (var image = new Bitmap(folder + "spread.png"))
                {
                    Assert.Equal(image.Width, image.Height);
                    // A QR code has at least 21 modules a side, which at scale 4 is at least 84
                    // pixels.
                    Assert.True(image.Width >= 21 * 4);
                }
                string named = QRCodeHelper.Create_CodeImages("http://localhost/Reg.aspx?uid=2", folder, 4, "");
                // With no file name given, the returned name begins with today's day folder.
                Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), named);
                Assert.True(File.Exists(folder + named));

                using (var logo = new Bitmap(10, 10))
                {
                    logo.Save(folder + "logo.png");
                }
                // The same 10 × 10 image is passed for both images, sized 20 × 20 and 8 × 8,
                // before the output name.
                Assert.Equal("withlogo.png", QRCodeHelper.Create_CodeImages("http://localhost/", folder, 4, folder + "logo.png", 20, 20, folder + "logo.png", 8, 8, "withlogo.png"));
                Assert.True(File.Exists(folder + "withlogo.png"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void WebClientGetsPostsAndDownloadsUnzippingTheAnswer()
        {
            // The stub first answers gzip-compressed, and the client must return the plain text.
            using (var site = new HttpStub("欢迎", gzip: true))
            {
                var client = new ObteVel.Common.WebClient { Encoding = Encoding.UTF8 };
                Assert.Equal("欢迎", client.GetHtml(site.Url + "/index"));
                // The response headers of the last call stay readable on the client.
                Assert.Equal("gzip", client.ResponseHeaders["Content-Encoding"]);
                site.Gzip = false;
                int sent = 0;
                client.UploadProgressChanged += (s, e) => sent = e.BytesSent;
                Assert.Equal("欢迎", client.Post(site.Url + "/form", "a=1&b=2"));
                Assert.Equal(new[] { "POST", "/form", "a=1&b=2" }, site.Requests[1]);
                // The progress event reports the 7 bytes of "a=1&b=2".
                Assert.Equal(7, sent);
                // GetData returns the raw bytes of the answer, here its UTF-8 form.
                Assert.Equal(Encoding.UTF8.GetBytes("欢迎"), client.GetData(site.Url + "/data"));
                string file = Path.GetTempFileName();
                client.DownloadFile(site.Url + "/file", file);
                Assert.Equal("欢迎", File.ReadAllText(file));
                File.Delete(file);
            }
        }

        [Fact]
        public void ByteBufferWritesAndReadsInBothByteOrders()
        {
            var buffer = new ByteBuffer();
            buffer.PushUInt16(0x1234);
            buffer.PushInt(0xA1B2C3D4);
            buffer.PushByteArray(new byte[] { 9, 8 });
            // The default order is big-endian: 0x1234 is written as 12 34, and 0xA1B2C3D4 as A1 B2
            // C3 D4.
            Assert.Equal(new byte[] { 0x12, 0x34, 0xA1, 0xB2, 0xC3, 0xD4, 9, 8 }, buffer.ToByteArray());
            Assert.Equal(0x1234, buffer.PopUInt16());
            Assert.Equal(0xA1B2C3D4, buffer.PopUInt());
            Assert.Equal(new byte[] { 9, 8 }, buffer.PopByteArray());
            // Reading past the end gives 0 instead of throwing.
            Assert.Equal(0, buffer.PopUInt16());

            var little = new ByteBuffer { Order = ByteOrder.ByteOrder_LITTLE_ENDIAN };
            little.PutUInt16(0x1234);
            little.PutInt(0xA1B2C3D4);
            little.PutLong(0x11223344);
            // Little-endian puts each value's lowest byte first, e.g. 0x1234 as 34 12.
            Assert.Equal(new byte[] { 0x34, 0x12, 0xD4, 0xC3, 0xB2, 0xA1, 0x44, 0x33, 0x22, 0x11 }, little.ToByteArray());
            // Reads start at Position, so it is set back to the start before reading.
            little.Position = 0;
            Assert.Equal(0x1234, little.PopUInt16());
            Assert.Equal(0xA1B2C3D4, little.PopUInt());
            Assert.Equal(0x11223344, little.PopLong());
        }

        [Fact]
        public void EncryptionsAndUrlHelpersGiveTheirKnownResults()
        {
            string cipher = CWHEncryptNet.XorEncrypt("代理abc");
            // Five characters of input encrypt to 64 characters here.
            Assert.Equal(64, cipher.Length);
            Assert.Equal("代理abc", CWHEncryptNet.XorCrevasse(cipher));
            // A cipher with its first 8 characters cut off decrypts to an empty string instead of
            // throwing.
            Assert.Equal("", CWHEncryptNet.XorCrevasse(cipher.Substring(8)));

            // The digests are Base64 encoded. A SHA-512 digest of 64 bytes gives 4 × ceil(64 / 3)
            // = 88 characters.
            Assert.Equal("ungWv48Bz+pBQUDeXa4iI7ADYaOWF3qctBD/YfIAFa0=", SHA2Encrypt.SHA256Encrypt("abc"));
            Assert.Equal("ywB1P0WjXou1oD1pmsZQBycsMqsO3tFjGotgWkP/W+2AhgcroefMI1i67KE0yCWn", SHA2Encrypt.SHA384Encrypt("abc"));
            Assert.Equal(88, SHA2Encrypt.SHA512Encrypt("abc").Length);

            string encoded = UrlOper.Base64Encode("a=代理&b=1");
            Assert.Equal("a=代理&b=1", UrlOper.Base64Decode(encoded));
            // An existing parameter is replaced in place, and the others keep their order.
            Assert.Equal("http://x/p?a=9&b=2", UrlOper.UpdateParam("http://x/p?a=1&b=2", "a", "9"));
            Assert.Equal("2", UrlOper.GetQueryString("b", "a=1&b=2"));
            string baseUrl;
            System.Collections.Specialized.NameValueCollection query;
            UrlOper.ParseUrl("http://x/p?A=1&b=two", out baseUrl, out query);
            Assert.Equal("http://x/p", baseUrl);
            // The parsed query is looked up without regard to case, so "A" is found as "a".
            Assert.Equal("1", query["a"]);
            string domain, subDomain;
            // A host without a scheme is still parsed.
            UrlOper.GetDomain("www.obtevel.com/a", out domain, out subDomain);
            Assert.Equal("obtevel.com", domain);

            Assert.Equal("5", ApplicationSettings.Get("ModelCache"));
            // A missing setting throws instead of returning null.
            Assert.Throws<Exception>(() => ApplicationSettings.Get(NewName("missing")));
        }
    }
}
