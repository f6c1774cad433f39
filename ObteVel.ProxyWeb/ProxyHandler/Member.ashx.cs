/*
 * Handles the proxy panel's AJAX actions on game members, game rooms and pay orders, chosen by the
 * action request field. ProcessRequest checks each action's numeric parameters and passes them to
 * one helper, which writes a short text result straight to the response. An unknown action writes
 * nothing. Several helpers first change data through the BLL classes and, only when that returns
 * 0, push the same change to the game server through SocketAPI, signed with a token built per
 * request from the static license and send-socket settings. Where a proxy identity is needed it
 * comes from the ProxyAuth session cache, and both order actions refresh that cache afterwards.
 */
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;
using QPServiceAPI;
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.ProxyWeb.ProxyHandler
{
    /// <summary>
    /// MemberHandler 的摘要说明
    /// </summary>
    public class Member : IHttpHandler, IReadOnlySessionState
    {
        [Authentication]
        public void ProcessRequest(HttpContext context)
        {
            LogHelper.Log4NetInit();
            var action = context.Request["action"];
            // The token is set before the switch because every socket helper reads this field. It
            // is the MD5 of the license concatenated with the send-socket id. Since IsReusable is
            // false, each request gets a new handler instance and its own token.
            token = TextEncrypt.MD5EncryptPassword(license + sendSocketId);

            // A missing or unrecognised action matches no case, so the response stays empty.
            switch (action)
            {
                case "unlock":
                    string unlockuid = context.Request["uid"];
                    // A non-numeric uid skips the call and writes nothing, so the client gets
                    // neither success nor fail.
                    if (PageValidate.IsNumber(unlockuid))
                    {
                        UnLockMathine(ProxyAuth.GetPermission().ProxyID, Convert.ToInt32(unlockuid), context.Request.UserHostAddress);
                    }
                    break;
                case "freezeuser":
                    string uid = context.Request["uid"];
                    string op = context.Request["op"];

                    // Both uid and op must pass the numeric check; if either fails, nothing is
                    // written.
                    if (PageValidate.IsNumber(uid) && PageValidate.IsNumber(op))
                    {
                        var proxyId = ProxyAuth.GetPermission().ProxyID;
                        var ip = context.Request.UserHostAddress;
                        var userId = Convert.ToInt32(uid);
                        var operate = Convert.ToInt32(op);
                        FreezeGameUser(proxyId, userId, operate, ip);

                    }
                    break;
                case "gamecontrol":
                    string guid = context.Request["uid"];
                    string controlvalue = context.Request["controlvalue"];

                    // The user id goes through IsNumber, but the control value goes through
                    // IsNumberSign and is converted to a long.
                    if (PageValidate.IsNumber(guid) && PageValidate.IsNumberSign(controlvalue))
                    {
                        var proxyId = ProxyAuth.GetPermission().ProxyID;
                        var ip = context.Request.UserHostAddress;
                        var userId = Convert.ToInt32(guid);
                        var value = Convert.ToInt64(controlvalue);
                        UserGameControl(proxyId, userId, value, ip);
                    }
                    break;
                case "gamecontrol1":
                    break;

                case "kxql":
                    try
                    {
                        // A missing uid throws on ToString and a non-numeric one throws in
                        // int.Parse. The catch then writes the exception message instead of
                        // success or fail.
                        int UserID = int.Parse(context.Request["uid"].ToString());
                        UserGameControl(UserID);
                    }
                    catch (Exception ex)
                    {
                        HttpContext.Current.Response.Write(ex.Message);
                    }
                    break;
                case "gameroomlevelcontrol":
                    string roomid = context.Request["roomId"];
                    string gamelevel = context.Request["gameLevel"];

                    // The room id is checked with IsNumber and the level with IsNumberSign. The
                    // level is converted to an int, while gameroomcontrol converts its value to a
                    // long.
                    if (PageValidate.IsNumber(roomid) && PageValidate.IsNumberSign(gamelevel))
                    {
                        var roomId = Convert.ToInt32(roomid);
                        var gameLevel = Convert.ToInt32(gamelevel);
                        GameRoomLevelControl(roomId, gameLevel);
                    }
                    break;
                case "gameroomcontrol":
                    string roomid2 = context.Request["roomId"];
                    string controlval = context.Request["controlVal"];

                    if (PageValidate.IsNumber(roomid2) && PageValidate.IsNumberSign(controlval))
                    {
                        var roomId = Convert.ToInt32(roomid2);
                        var controlVal = Convert.ToInt64(controlval);
                        GameRoomControl(roomId, controlVal);
                    }
                    break;
                case "ordermgr":
                    string bankpass = context.Request["bankpass"];
                    string orderidmgr = context.Request["orderid"];
                    string ipmgr = context.Request.UserHostAddress;
                    // An invalid order id writes -1 and returns before the session refresh.
                    // OrderManage also writes -1 for a wrong bank password, so the client sees the
                    // same code for both.
                    if (!PageValidate.IsNumber(orderidmgr))
                    {
                        context.Response.Write("-1");
                        return;
                    }
                    OrderManage(bankpass, int.Parse(orderidmgr), 1, ipmgr);
                    // Runs after OrderManage has written its result so the cached proxy model,
                    // including its score, is reloaded from the database. OrderManage catches all
                    // exceptions, so this refresh happens whatever the order outcome.
                    ProxyAuth.RetryGetPermission();
                    break;
                case "ordercancel":
                    string orderidcancel = context.Request["orderid"];
                    string cancelRemark = context.Request["remark"];
                    string ipcancel = context.Request.UserHostAddress;
                    if (!PageValidate.IsNumber(orderidcancel))
                    {
                        context.Response.Write("-1");
                        return;
                    }
                    // OrderCancel has no try/catch, so an exception from it leaves ProcessRequest
                    // before the refresh below runs.
                    OrderCancel(int.Parse(orderidcancel), cancelRemark, ipcancel);
                    ProxyAuth.RetryGetPermission();
                    break;
            }
        }

        protected string token = string.Empty;

        private QPOtherBaseBll otherBaseBll = new QPOtherBaseBll();

        /// <summary>
        /// These static fields are read once, when the class is first used. They keep those values
        /// for the life of the application domain, whatever the 900-second cache in SystemSetHelper
        /// later returns.
        /// </summary>
        protected static string sendSocketId = SystemSetHelper.GetSendSocketIp();
        protected static string license = SystemSetHelper.Get92License();
        protected static string socketip = SystemSetHelper.GetSocketIp();
        protected static int port = SystemSetHelper.GetSocketPort();

        /// <summary>
        /// ProxyId comes from the caller, while the account name comes from the session. A BLL
        /// status of 0 writes success and any other value writes fail.
        /// </summary>
        public void UnLockMathine(int ProxyId, int UserId, string IP)
        {
            Members bll = new Members();
            var proxyInfo = ProxyAuth.GetPermission();
            var status = bll.UnlockMachine(ProxyId, UserId, IP, proxyInfo.account);
            var result = status == 0 ? "success" : "fail";
            HttpContext.Current.Response.Write(result);

        }

        /// <summary>
        /// The database change comes first. Only when it returns 0 is the control value sent over
        /// the socket with the session account and password. The response reflects only the
        /// database status, not the socket call.
        /// </summary>
        public void UserGameControl(int sender, int uid, long controlValue, string ip)
        {
            Members bll = new Members();
            int status = bll.UserGameControl(sender, uid, controlValue, ip, 0, 0);
            if (status == 0)
            {
                SocketAPI socketapi = new SocketAPI(socketip, port);
                var proxyInfo = ProxyAuth.GetPermission();
                socketapi.SocketGameControl(proxyInfo.account, proxyInfo.password, uid, controlValue, token, 0, 0, 2);
            }
            var result = status == 0 ? "success" : "fail";
            HttpContext.Current.Response.Write(result);

        }

        /// <summary>
        /// This overload serves the kxql action. Any exception from ResetKx is turned into fail, so
        /// ResetKx completing without an exception is what counts as success.
        /// </summary>
        public void UserGameControl(int uid) 
        {
            String result = "";
            try
            {
                Members bll = new Members();
                bll.ResetKx(uid);
                result = "success";
            }
            catch
            {
                result = "fail";
            }
            HttpContext.Current.Response.Write(result);
        
        }

        /// <summary>
        /// The order is reversed compared with the user helpers: the socket request comes first,
        /// then the room row is read back. The method writes 0 when the stored GameLevel text
        /// equals the requested level (for example, requested -2 and stored "-2") and 1 otherwise.
        /// A missing row or a socket error is caught and also gives 1.
        /// </summary>
        public void GameRoomLevelControl(int roomId, int gameLevel)
        {
            try
            {
                SocketAPI socketapi = new SocketAPI(socketip, port);
                socketapi.SocketGameRoomLevelControl(roomId, gameLevel, token);

                // This fixed one-second wait blocks the request thread before the read-back. If
                // the stored value has not changed by then, the result is 1.
                System.Threading.Thread.Sleep(1000);
                ProxyInfo bll = new ProxyInfo();
                DataSet ds = bll.GetGameRoomControl(roomId);
                if (ds.Tables[0].Rows[0]["GameLevel"].ToString() == gameLevel.ToString())
                {
                    HttpContext.Current.Response.Write("0");
                }
                else
                {
                    HttpContext.Current.Response.Write("1");
                }
            }
            catch (Exception)
            {
                HttpContext.Current.Response.Write("1");
            }
        }

        /// <summary>
        /// Works like GameRoomLevelControl but compares the ControlVal column with the long value
        /// sent. For example, 500 matches a stored "500" and writes 0.
        /// </summary>
        public void GameRoomControl(int roomId, long controlVal)
        {
            try
            {
                SocketAPI socketapi = new SocketAPI(socketip, port);
                socketapi.SocketGameRoomControl(roomId, controlVal, token);

                System.Threading.Thread.Sleep(1000);
                ProxyInfo bll = new ProxyInfo();
                DataSet ds = bll.GetGameRoomControl(roomId);
                if (ds.Tables[0].Rows[0]["ControlVal"].ToString() == controlVal.ToString())
                {
                    HttpContext.Current.Response.Write("0");
                }
                else
                {
                    HttpContext.Current.Response.Write("1");
                }
            }
            catch (Exception)
            {
                HttpContext.Current.Response.Write("1");
            }
        }

        /// <summary>
        /// The freeze or unfreeze is stored first, and only a status of 0 triggers the socket
        /// notice with the session credentials. The text result follows the database status.
        /// </summary>
        public void FreezeGameUser(int ProxyId, int UserId, int operate, string IP)
        {
            Members bll = new Members();
            var proxyInfo = ProxyAuth.GetPermission();
            var status = bll.FreezeGameUser(ProxyId, UserId, operate, IP, proxyInfo.account);
            if (status == 0)
            {
                var socket = new SocketAPI(socketip, port);
                socket.SocketFreezeProxyUser(proxyInfo.account, proxyInfo.password, UserId, token, 2);
            }
            var result = status == 0 ? "success" : "fail";
            HttpContext.Current.Response.Write(result);
        }

        /// <summary>
        /// The submitted bank password is MD5-hashed and compared with the hash held in the cached
        /// proxy. A mismatch gives -1 without touching the order. Otherwise DealWithPayOrder's
        /// integer result is written, with 0 meaning the order was handled.
        /// </summary>
        public void OrderManage(string bankpassword, int orderid, int status, string ip)
        {
            try
            {
                var result = 0;
                var proxyInfo = ProxyAuth.GetPermission();
                // The password argument is logged as the literal ****** so the submitted value
                // never reaches the log.
                LogHelper.Log().ErrorFormat("--开始订单处理参数: {0}，{1},{2},{3}!", "******", orderid, status, ip);
                if (TextEncrypt.MD5EncryptPassword(bankpassword) == proxyInfo.BankPassword)
                {
                    var bll = new ObteVel.BLL.ProxyInfo();
                    result = bll.DealWithPayOrder(proxyInfo.ProxyID, orderid, status, null, ip, proxyInfo.account, 1);
                    LogHelper.Log().ErrorFormat("--订单处理完成: 订单{0}，结果{1}", orderid, result);
                    if (result == 0)
                    {
                        var orderModel = new BLL.PayOrder().GetModel(orderid);
                        // Only orders of type 200 push the order's GameAmount for its UserId to
                        // the game server after the database update succeeds.
                        if (orderModel.OrderType == 200)
                        {
                            var socket1 = new SocketAPI(socketip, port);
                            socket1.SocketUserUpDownScore(proxyInfo.account, proxyInfo.password, orderModel.UserId, orderModel.GameAmount,
                                token,2);
                        }
                    }
                }
                else
                {
                    result = -1;
                }
                LogHelper.Log().ErrorFormat("--开始订单处理步骤 result(): {0}，{1},{2},{3}!", "******", orderid, status, result);
                HttpContext.Current.Response.Write(result);
            }
            catch (Exception ex)
            {
                // An exception message containing 转账 is cut at its first CRLF, so "X\r\nY" is
                // written as "X". Other messages are written in full, and the exception is logged
                // either way.
                if (ex.Message.Contains("转账"))
                {
                    HttpContext.Current.Response.Write(ex.Message.Substring(0,
                        ex.Message.IndexOf("\r\n") > -1 ? ex.Message.IndexOf("\r\n") : ex.Message.Length));
                }
                else
                {
                    HttpContext.Current.Response.Write(ex.Message);
                }
                LogHelper.Log().Error(ex);
            }
        }

        /// <summary>
        /// No bank password is checked here, and status -1 together with the remark is passed to
        /// DealWithPayOrder. The numeric result is written, and exceptions are not caught.
        /// </summary>
        public void OrderCancel(int orderid, string cancelRemark, string ip)
        {
            var result = -1;
            var proxyInfo = ProxyAuth.GetPermission();

            var bll = new ObteVel.BLL.ProxyInfo();
            result = bll.DealWithPayOrder(proxyInfo.ProxyID, orderid, -1, cancelRemark, ip, proxyInfo.account, 1);

            if (result == 0)
            {
                var orderModel = new BLL.PayOrder().GetModel(orderid);
                // Only orders of type 201 push a score change to the game server after a
                // successful cancel.
                if (orderModel.OrderType == 201)
                {
                    var socket1 = new SocketAPI(socketip, port);
                    socket1.SocketUserUpDownScore(proxyInfo.account, proxyInfo.password, orderModel.UserId, orderModel.GameAmount,
                        token,2);
                }
            }

            HttpContext.Current.Response.Write(result);
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

    }
}
