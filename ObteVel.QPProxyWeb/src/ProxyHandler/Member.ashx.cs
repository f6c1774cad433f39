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
    public class Member : IHttpHandler, IReadOnlySessionState, IRequiresSessionState
    {
        protected static string sendSocketId;
        protected static string license;
        protected static string socketip;
        protected static int port;
        protected string token;
        private QPOtherBaseBll otherBaseBll;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Authentication]
        public void ProcessRequest(HttpContext context)
        {
            LogHelper.Log4NetInit();
            string str6 = context.Request["action"];
            this.token = TextEncrypt.MD5EncryptPassword(license + sendSocketId);
            switch (str6)
            {
                case "unlock":
                {
                    string s = context.Request["userid"];
                    if (PageValidate.IsNumber(s))
                    {
                        int proxyId = ProxyAuth.GetPermission().ProxyID;
                        string iP = context.Request.UserHostAddress;
                        int userId = Convert.ToInt32(s);
                        this.UnLockMathine(proxyId, userId, iP);
                    }
                    return;
                }
                case "freeze":
                {
                    string str10 = context.Request["userid"];
                    string str11 = context.Request["operate"];
                    if (PageValidate.IsNumber(str10) && PageValidate.IsNumber(str11))
                    {
                        int num2 = ProxyAuth.GetPermission().ProxyID;
                        string ip = context.Request.UserHostAddress;
                        int num5 = Convert.ToInt32(str10);
                        int num7 = Convert.ToInt32(str11);
                        this.FreezeGameUser(num2, num5, num7, ip);
                    }
                    return;
                }
                case "unfreeze":
                {
                    string str14 = context.Request["userid"];
                    string str16 = context.Request["account"];
                    if (PageValidate.IsNumber(str14) && PageValidate.IsNumberSign(str16))
                    {
                        int proxyId = ProxyAuth.GetPermission().ProxyID;
                        string str15 = context.Request.UserHostAddress;
                        int userId = Convert.ToInt32(str14);
                        long num8 = Convert.ToInt64(str16);
                        this.UserGameControl(proxyId, userId, num8, str15);
                    }
                    return;
                }
                case "ordermanage":
                {
                    string str17 = context.Request["roomid"];
                    string str19 = context.Request["gamelevel"];
                    if (PageValidate.IsNumber(str17) && PageValidate.IsNumberSign(str19))
                    {
                        int num10 = Convert.ToInt32(str17);
                        int num11 = Convert.ToInt32(str19);
                        this.GameRoomLevelControl(num10, num11);
                    }
                    return;
                }
                case "usercontrol":
                {
                    string str17 = context.Request["roomid"];
                    string str18 = context.Request["controlvalue"];
                    if (PageValidate.IsNumber(str17) && PageValidate.IsNumberSign(str18))
                    {
                        int num9 = Convert.ToInt32(str17);
                        long num12 = Convert.ToInt64(str18);
                        this.GameRoomControl(num9, num12);
                    }
                    return;
                }
                case "gameroomcontrol":
                {
                    string str2 = context.Request["bankpassword"];
                    string str19 = context.Request["orderid"];
                    string str21 = context.Request.UserHostAddress;
                    if (PageValidate.IsNumber(str19))
                    {
                        this.OrderManage(str2, int.Parse(str19), 1, str21);
                        ProxyAuth.RetryGetPermission();
                    }
                    else
                    {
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
            string str = (result == 0) ? "1" : "0";
            HttpContext.Current.Response.Write(str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UserGameControl(int sender, int uid, long controlValue, string ip)
        {
            ObteVel.BLL.Members members = new ObteVel.BLL.Members();
            int clientId = members.UserGameControl(sender, uid, controlValue, ip, 0, 0);
            if (clientId == 0)
            {
                SocketAPI api = new SocketAPI(socketip, port);
                ObteVel.Model.ProxyInfo permission = ProxyAuth.GetPermission();
                api.SocketGameControl(permission.account, permission.password, uid, controlValue, this.token, 0, 0, 2);
            }
            string str = (clientId == 0) ? "1" : "0";
            HttpContext.Current.Response.Write(str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GameRoomLevelControl(int roomId, int gameLevel)
        {
            try
            {
                SocketAPI api = new SocketAPI(socketip, port);
                api.SocketGameRoomLevelControl(roomId, gameLevel, this.token);
                Thread.Sleep(0x3e8);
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
                Thread.Sleep(0x3e8);
                DataSet set = new ObteVel.BLL.ProxyInfo().GetGameRoomControl(new int?(roomId));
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
                int num = 0;
                ObteVel.Model.ProxyInfo permission = ProxyAuth.GetPermission();
                LogHelper.Log().ErrorFormat("代理商后台--web--入款处理订单, 入款单号：{0}，操作：{3}，操作结果Value：{4}， 登录IP：{5}", new object[] { "******", orderid, status, ip });
                if (TextEncrypt.MD5EncryptPassword(bankpassword) == permission.BankPassword)
                {
                    ObteVel.BLL.ProxyInfo info = new ObteVel.BLL.ProxyInfo();
                    num = info.DealWithPayOrder(permission.ProxyID, orderid, status, null, ip, permission.account, 1);
                    LogHelper.Log().ErrorFormat("代理商后台--入款处理订单, 入款单号：{0}，操作结果：{1}", orderid, num);
                    if (num == 0)
                    {
                        ObteVel.Model.PayOrder model = new ObteVel.BLL.PayOrder().GetModel((long) orderid);
                        int? orderType = model.OrderType;
                        if ((orderType.GetValueOrDefault() == 200) && orderType.HasValue)
                        {
                            SocketAPI api = new SocketAPI(socketip, port);
                            api.SocketUserUpDownScore(permission.account, permission.password, model.UserId, model.GameAmount, this.token, 2);
                        }
                    }
                }
                else
                {
                    num = -1;
                }
                LogHelper.Log().ErrorFormat("代理商后台--入款处理订单end", new object[] { "******", orderid, status, num });
                HttpContext.Current.Response.Write(num);
            }
            catch (Exception exception)
            {
                if (exception.Message.Contains("MongoDB"))
                {
                    HttpContext.Current.Response.Write(exception.Message.Substring(0, (exception.Message.IndexOf("MongoDB数据库出错") > -1) ? exception.Message.IndexOf("MongoDB数据库出错") : exception.Message.Length));
                }
                else
                {
                    HttpContext.Current.Response.Write(exception.Message);
                }
                ObteVel.Common.LogHelper.Log().Error(exception);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OrderCancel(int orderid, string cancelRemark, string ip)
        {
            int num = -1;
            ObteVel.Model.ProxyInfo permission = ProxyAuth.GetPermission();
            ObteVel.BLL.ProxyInfo info = new ObteVel.BLL.ProxyInfo();
            num = info.DealWithPayOrder(permission.ProxyID, orderid, -1, cancelRemark, ip, permission.account, 1);
            if (num == 0)
            {
                ObteVel.Model.PayOrder model = new ObteVel.BLL.PayOrder().GetModel((long) orderid);
                int? orderType = model.OrderType;
                if ((orderType.GetValueOrDefault() == 201) && orderType.HasValue)
                {
                    SocketAPI api = new SocketAPI(socketip, port);
                    api.SocketUserUpDownScore(permission.account, permission.password, model.UserId, model.GameAmount, this.token, 2);
                }
            }
            HttpContext.Current.Response.Write(num);
        }

        public bool IsReusable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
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
            sendSocketId = SystemSetHelper.GetSendSocketIp();
            license = SystemSetHelper.Get92License();
            socketip = SystemSetHelper.GetSocketIp();
            port = SystemSetHelper.GetSocketPort();
        }
    }
}
