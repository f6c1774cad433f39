/*
 * Runs member, room and deposit-order operations for the logged-in proxy, choosing one from the
 * "action" request value. ProcessRequest checks that the numeric parameters are valid and calls
 * one worker method. Member operations and order handling first update the database through the
 * business layer, and only when that returns 0 do they push a matching command to the game server
 * through SocketAPI. The two room controls send the socket command first and then read the room
 * row back to confirm it. The socket endpoint and the values hashed into the per-request token are
 * read once by the static constructor and shared by all instances, and each worker writes its own
 * outcome straight to the response.
 */
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;
using ObteVel.Model;
using log4net;
using QPServiceAPI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.QPProxyWeb.ProxyHandler
{
    /// <summary>
    /// The handler gets read-only session state, and because IsReusable is false a fresh instance,
    /// with its own token, serves each request.
    /// </summary>
    public class Member : IHttpHandler, IReadOnlySessionState, IRequiresSessionState
    {
        /// <summary>
        /// Set once by the static constructor and shared by every instance and thread; license
        /// followed by this value is hashed into the token.
        /// </summary>
        protected static string sendSocketId;
        protected static string license;
        /// <summary>
        /// With port, the endpoint used by every SocketAPI created in this class.
        /// </summary>
        protected static string socketip;
        protected static int port;
        /// <summary>
        /// Empty after construction and filled at the start of ProcessRequest, so the
        /// socket-sending methods depend on being reached through it.
        /// </summary>
        protected string token;
        private QPOtherBaseBll otherBaseBll;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Authentication]
        public void ProcessRequest(HttpContext context)
        {
            LogHelper.Log4NetInit();
            string action = context.Request["action"];
            // MD5 of the static license followed by sendSocketId; the same value is passed to
            // every socket call made during this request.
            this.token = TextEncrypt.MD5EncryptPassword(license + sendSocketId);
            // When a branch's validation fails it returns without writing anything, so the caller
            // gets an empty body; an unknown action also writes nothing.
            switch (action)
            {
                case "unlock":
                {
                    string s = context.Request["userid"];
                    if (PageValidate.IsNumber(s))
                    {
                        // The proxy ID comes from the session permission, not from the request.
                        int proxyId = ProxyAuth.GetPermission().ProxyID;
                        string iP = context.Request.UserHostAddress;
                        int userId = Convert.ToInt32(s);
                        this.UnLockMathine(proxyId, userId, iP);
                    }
                    return;
                }
                case "freeze":
                {
                    string uid = context.Request["userid"];
                    string operateStr = context.Request["operate"];
                    if (PageValidate.IsNumber(uid) && PageValidate.IsNumber(operateStr))
                    {
                        int proxyId = ProxyAuth.GetPermission().ProxyID;
                        string ip = context.Request.UserHostAddress;
                        int userId = Convert.ToInt32(uid);
                        int operate = Convert.ToInt32(operateStr);
                        this.FreezeGameUser(proxyId, userId, operate, ip);
                    }
                    return;
                }
                case "unfreeze":
                {
                    string uid = context.Request["userid"];
                    string controlValueStr = context.Request["account"];
                    // The "account" value is validated with IsNumberSign instead of IsNumber and
                    // converted to a long before it goes to UserGameControl.
                    if (PageValidate.IsNumber(uid) && PageValidate.IsNumberSign(controlValueStr))
                    {
                        int proxyId = ProxyAuth.GetPermission().ProxyID;
                        string ip = context.Request.UserHostAddress;
                        int userId = Convert.ToInt32(uid);
                        long controlValue = Convert.ToInt64(controlValueStr);
                        this.UserGameControl(proxyId, userId, controlValue, ip);
                    }
                    return;
                }
                case "ordermanage":
                {
                    string roomIdStr = context.Request["roomid"];
                    string gameLevelStr = context.Request["gamelevel"];
                    // Room branches pass no proxy ID or IP, only the room ID and the value to
                    // apply.
                    if (PageValidate.IsNumber(roomIdStr) && PageValidate.IsNumberSign(gameLevelStr))
                    {
                        int roomId = Convert.ToInt32(roomIdStr);
                        int gameLevel = Convert.ToInt32(gameLevelStr);
                        this.GameRoomLevelControl(roomId, gameLevel);
                    }
                    return;
                }
                case "usercontrol":
                {
                    string roomIdStr = context.Request["roomid"];
                    string controlValueStr = context.Request["controlvalue"];
                    if (PageValidate.IsNumber(roomIdStr) && PageValidate.IsNumberSign(controlValueStr))
                    {
                        int roomId = Convert.ToInt32(roomIdStr);
                        long controlValue = Convert.ToInt64(controlValueStr);
                        this.GameRoomControl(roomId, controlValue);
                    }
                    return;
                }
                case "gameroomcontrol":
                {
                    string bankPassword = context.Request["bankpassword"];
                    string orderIdStr = context.Request["orderid"];
                    string ip = context.Request.UserHostAddress;
                    if (PageValidate.IsNumber(orderIdStr))
                    {
                        // Status 1 is passed for this action, and the cached permission is
                        // reloaded after the order call returns.
                        this.OrderManage(bankPassword, int.Parse(orderIdStr), 1, ip);
                        ProxyAuth.RetryGetPermission();
                    }
                    else
                    {
                        // Written only when orderid is not numeric; no order lookup is attempted.
                        context.Response.Write("入款单不存在!");
                    }
                    return;
                }
                case "gamelevelcontrol":
                {
                    string s = context.Request["orderid"];
                    string cancelRemark = context.Request["failreason"];
                    string ip = context.Request.UserHostAddress;
                    if (PageValidate.IsNumber(s))
                    {
                        // OrderCancel applies status -1 and stores failreason as the cancel
                        // remark.
                        this.OrderCancel(int.Parse(s), cancelRemark, ip);
                        ProxyAuth.RetryGetPermission();
                    }
                    else
                    {
                        context.Response.Write("入款单不存在!");
                    }
                    return;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnLockMathine(int ProxyId, int UserId, string IP)
        {
            ObteVel.BLL.Members members = new ObteVel.BLL.Members();
            ObteVel.Model.ProxyInfo permission = ProxyAuth.GetPermission();
            int result = members.UnlockMachine(ProxyId, UserId, IP, permission.account);
            // A business-layer result of 0 becomes "1" on the response; any other code becomes
            // "0".
            string str = (result == 0) ? "1" : "0";
            HttpContext.Current.Response.Write(str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UserGameControl(int sender, int uid, long controlValue, string ip)
        {
            ObteVel.BLL.Members members = new ObteVel.BLL.Members();
            // Only a database result of 0 triggers the socket command, so a change the database
            // refused is never sent to the game server.
            int result = members.UserGameControl(sender, uid, controlValue, ip, 0, 0);
            if (result == 0)
            {
                SocketAPI api = new SocketAPI(socketip, port);
                ObteVel.Model.ProxyInfo permission = ProxyAuth.GetPermission();
                // Sends the logged-in proxy's account and password along with the token; the
                // response still reflects only the database result.
                api.SocketGameControl(permission.account, permission.password, uid, controlValue, this.token, 0, 0, 2);
            }
            string str = (result == 0) ? "1" : "0";
            HttpContext.Current.Response.Write(str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GameRoomLevelControl(int roomId, int gameLevel)
        {
            try
            {
                SocketAPI api = new SocketAPI(socketip, port);
                api.SocketGameRoomLevelControl(roomId, gameLevel, this.token);
                // The room row is read back after a fixed one-second pause; "1" is written only
                // when the stored GameLevelRatio text equals gameLevel, so level 3 must read back
                // as "3".
                Thread.Sleep(1000);
                DataSet set = new ObteVel.BLL.ProxyInfo().GetGameRoomControl(new int?(roomId));
                if (set.Tables[0].Rows[0]["GameLevelRatio"].ToString() == gameLevel.ToString())
                {
                    HttpContext.Current.Response.Write("1");
                }
                else
                {
                    HttpContext.Current.Response.Write("0");
                }
            }
            catch (Exception)
            {
                HttpContext.Current.Response.Write("0");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GameRoomControl(int roomId, long controlVal)
        {
            try
            {
                SocketAPI api = new SocketAPI(socketip, port);
                api.SocketGameRoomControl(roomId, controlVal, this.token);
                Thread.Sleep(1000);
                DataSet set = new ObteVel.BLL.ProxyInfo().GetGameRoomControl(new int?(roomId));
                // Same confirmation as the level control, comparing ControlValue's text with
                // controlVal, so 500 must read back as "500".
                if (set.Tables[0].Rows[0]["ControlValue"].ToString() == controlVal.ToString())
                {
                    HttpContext.Current.Response.Write("1");
                }
                else
                {
                    HttpContext.Current.Response.Write("0");
                }
            }
            catch (Exception)
            {
                HttpContext.Current.Response.Write("0");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FreezeGameUser(int ProxyId, int UserId, int operate, string IP)
        {
            ObteVel.BLL.Members members = new ObteVel.BLL.Members();
            ObteVel.Model.ProxyInfo permission = ProxyAuth.GetPermission();
            int result = members.FreezeGameUser(ProxyId, UserId, operate, IP, permission.account);
            if (result == 0)
            {
                SocketAPI api = new SocketAPI(socketip, port);
                // The freeze command goes to the game server only after the database accepted the
                // change.
                api.SocketFreezeProxyUser(permission.account, permission.password, UserId, this.token, 2);
            }
            string str = (result == 0) ? "1" : "0";
            HttpContext.Current.Response.Write(str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OrderManage(string bankpassword, int orderid, int status, string ip)
        {
            try
            {
                // Stays 0 until set by the order call, and becomes -1 when the bank password does
                // not match.
                int result = 0;
                ObteVel.Model.ProxyInfo permission = ProxyAuth.GetPermission();
                // The first format argument is masked so the bank password never reaches the log.
                LogHelper.Log().ErrorFormat("代理商后台--web--入款处理订单, 入款单号：{0}，操作：{3}，操作结果Value：{4}， 登录IP：{5}", new object[] { "******", orderid, status, ip });
                // The typed bank password is hashed with the same MD5 helper and compared with the
                // stored hash in the session permission.
                if (TextEncrypt.MD5EncryptPassword(bankpassword) == permission.BankPassword)
                {
                    ObteVel.BLL.ProxyInfo info = new ObteVel.BLL.ProxyInfo();
                    result = info.DealWithPayOrder(permission.ProxyID, orderid, status, null, ip, permission.account, 1);
                    LogHelper.Log().ErrorFormat("代理商后台--入款处理订单, 入款单号：{0}，操作结果：{1}", orderid, result);
                    if (result == 0)
                    {
                        ObteVel.Model.PayOrder model = new ObteVel.BLL.PayOrder().GetModel((long) orderid);
                        int? orderType = model.OrderType;
                        // Checking HasValue means a null OrderType never matches; only type 200
                        // sends the user's GameAmount to the game server.
                        if ((orderType.GetValueOrDefault() == 200) && orderType.HasValue)
                        {
                            SocketAPI api = new SocketAPI(socketip, port);
                            api.SocketUserUpDownScore(permission.account, permission.password, model.UserId, model.GameAmount, this.token, 2);
                        }
                    }
                }
                else
                {
                    result = -1;
                }
                LogHelper.Log().ErrorFormat("代理商后台--入款处理订单end", new object[] { "******", orderid, status, result });
                // Writes the numeric result, for example 0 on success or -1 for a wrong bank
                // password.
                HttpContext.Current.Response.Write(result);
            }
            catch (Exception exception)
            {
                // Exception text goes back to the client; when it mentions MongoDB it is cut at
                // the first occurrence of the database-error marker, so "abc" followed by the
                // marker and details returns "abc", and the whole message is kept if the marker is
                // absent.
                if (exception.Message.Contains("MongoDB"))
                {
                    HttpContext.Current.Response.Write(exception.Message.Substring(0, (exception.Message.IndexOf("MongoDB数据库出错") > -1) ? exception.Message.IndexOf("MongoDB数据库出错") : exception.Message.Length));
                }
                else
                {
                    HttpContext.Current.Response.Write(exception.Message);
                }
                // Logging happens after the response write, so the full exception is kept in the
                // log even when the client sees a shortened message.
                ObteVel.Common.LogHelper.Log().Error(exception);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OrderCancel(int orderid, string cancelRemark, string ip)
        {
            // Unlike OrderManage, no bank password is checked and there is no try/catch, so
            // exceptions from the order call or model lookup leave this method unhandled.
            int result = -1;
            ObteVel.Model.ProxyInfo permission = ProxyAuth.GetPermission();
            ObteVel.BLL.ProxyInfo info = new ObteVel.BLL.ProxyInfo();
            result = info.DealWithPayOrder(permission.ProxyID, orderid, -1, cancelRemark, ip, permission.account, 1);
            if (result == 0)
            {
                ObteVel.Model.PayOrder model = new ObteVel.BLL.PayOrder().GetModel((long) orderid);
                int? orderType = model.OrderType;
                // Type 201 is the only order type that triggers the score command after a cancel.
                if ((orderType.GetValueOrDefault() == 201) && orderType.HasValue)
                {
                    SocketAPI api = new SocketAPI(socketip, port);
                    api.SocketUserUpDownScore(permission.account, permission.password, model.UserId, model.GameAmount, this.token, 2);
                }
            }
            // Writes the raw result code from DealWithPayOrder.
            HttpContext.Current.Response.Write(result);
        }

        public bool IsReusable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A new handler is built per request, which keeps the per-request token from being
                // shared.
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Member()
        {
            this.token = string.Empty;
            this.otherBaseBll = new QPOtherBaseBll();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Member()
        {
            // Runs once per application domain before first use; if any settings call throws, the
            // type fails to initialise and every later request to this handler fails.
            sendSocketId = SystemSetHelper.GetSendSocketIp();
            license = SystemSetHelper.Get92License();
            socketip = SystemSetHelper.GetSocketIp();
            port = SystemSetHelper.GetSocketPort();
        }
    }
}
