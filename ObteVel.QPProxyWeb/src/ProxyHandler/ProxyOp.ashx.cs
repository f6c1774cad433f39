/*
 * Handles HTTP requests by switching on the "optype" request value to run proxy-side operations:
 * unlocking a player's machine, freezing or unfreezing players and proxies, cancelling or
 * approving pay orders, checking an operator password and reporting quota score. The static
 * constructor loads the socket settings once. Each request first rebuilds a token from those
 * settings. The operation methods call the BLL layer for the stored change and, on some result
 * paths, call the socket service with that token. Results go back as short plain-text codes
 * written to the response.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using ObteVel.Model;
using ObteVel.Common;
using ObteVel.BLL;
using ObteVel.ProxyWeb.Public;
namespace ObteVel.QPProxyWeb.ProxyHandler
{
    /// <summary>
    /// ProxyOp 的摘要说明
    /// </summary>
    [Authentication(ProxyLevel = 1, UserType = 0)]
    public class ProxyOp : IHttpHandler, IReadOnlySessionState, IRequiresSessionState

    {
        /// <summary>
        /// Shared by every instance and request, and assigned only in the static constructor from
        /// SystemSetHelper.
        /// </summary>
        protected  static string sendSocketId;
        protected  static string license;
        protected  static string scoketIp;
        protected  static int port;

        /// <summary>
        /// Instance state set at the top of ProcessRequest and read by FreezeGameUser, OrderCancel
        /// and OrderManage. Because IsReusable is false, each request gets its own instance, so
        /// these methods see the value computed for the current request.
        /// </summary>
        protected string token;

        /// <summary>
        /// Runs once per application domain before first use, so changed settings are not picked up
        /// until the application restarts.
        /// </summary>
        static ProxyOp()
        {
            license = SystemSetHelper.Get92License();
            sendSocketId = SystemSetHelper.GetSendSocketIp();
            scoketIp = SystemSetHelper.GetSocketIp();
            port = SystemSetHelper.GetSocketPort();
            
        }
        public void ProcessRequest(HttpContext context)
        {
            string opType = context.Request["optype"];
            string pass;
            string uid;
            string orderId;
            string remark;
            string IP;
            string operateStr;
            Model.ProxyOperator opOperter;
            int proxyiId;
            string op;

            // The token is the MD5 of license followed by sendSocketId. It must be assigned before
            // the switch, because the socket calls in the operation methods pass it along.
            token = ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(license + sendSocketId);

            // An optype that matches no case, including a missing one, ends the request with an
            // empty response.
            switch (opType)
            {
                case "JYSD":
                    uid = context.Request["uid"];
                    // A non-numeric uid returns without writing anything, so the client receives
                    // an empty body.
                    if (!PageValidate.IsNumber(uid))
                        return;
                    // JYSD and DJYHJS take the acting proxy id from GetPermission, while
                    // FreezeProxy takes it from GetOpPermission.
                    proxyiId = ProxyAuth.GetPermission().ProxyID;
                    IP = context.Request.UserHostAddress;
                    UnLockMathine(proxyiId, Convert.ToInt32(uid), IP);
                    break;

                case "DJYHJS":
                    uid = context.Request["uid"];
                    operateStr = context.Request["operate"];
                    // Both uid and operate must be numeric before either is converted with
                    // Convert.ToInt32.
                    if (!PageValidate.IsNumber(uid) || !PageValidate.IsNumber(operateStr))
                        return;
                    proxyiId = ProxyAuth.GetPermission().ProxyID;
                    IP = context.Request.UserHostAddress;
                    FreezeGameUser(proxyiId, Convert.ToInt32(uid), Convert.ToInt32(operateStr), IP);
                    break;

                case "FreezeProxy":
                    uid = context.Request["uid"];
                    operateStr = context.Request["operate"];
                    if (!PageValidate.IsNumber(uid) || !PageValidate.IsNumber(operateStr))
                        return;
                    proxyiId = ProxyAuth.GetOpPermission().ProxyID;
                    IP = context.Request.UserHostAddress;
                    FreezeProxy(proxyiId, Convert.ToInt32(uid), Convert.ToInt32(operateStr), IP);
                    break;

                case "DJ":  //冻结
                    orderId = context.Request["orderId"];
                    remark = context.Request["remark"];
                    IP = context.Request.UserHostAddress;
                    // Unlike the user cases, the order cases answer "3" for a non-numeric orderId,
                    // so the client still gets a reply.
                    if (!PageValidate.IsNumber(orderId))
                    {
                        context.Response.Write("3");
                        return;
                    }
                    OrderCancel(int.Parse(orderId), remark, IP);
                    // Runs after OrderCancel has written its result, whatever that result was.
                    ProxyAuth.RetryGetOpPermission();
                    break;

                case "OJM":
                    pass = context.Request["pass"];
                    orderId = context.Request["orderId"];
                    IP = context.Request.UserHostAddress;
                    if (!PageValidate.IsNumber(orderId))
                    {
                        context.Response.Write("3");
                        return;
                    }
                    // The status passed is always 1 here, and OrderManage checks pass against the
                    // operator's stored password before touching the order.
                    OrderManage(pass, int.Parse(orderId), 1, IP);
                    ProxyAuth.RetryGetOpPermission();
                    break;

                case "CheckPass":
                    // The reply stays "0" unless operate is non-empty, an operator is found and
                    // the MD5 of operate equals that operator's OPassword.
                    op = "0";
                    pass = context.Request["operate"];
                    if (!string.IsNullOrEmpty(pass))
                    {
                        opOperter = ProxyAuth.GetOpPermission();
                        if (opOperter != null && ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(pass) == opOperter.OPassword)
                            op = "1";
                    }
                    HttpContext.Current.Response.Write(op);
                    break;

                case "QuotaScore":
                    opOperter = ProxyAuth.GetOpPermission();
                    if (opOperter != null)
                    {
                        // Reply format is "ProxyID|QuotaScore", e.g. proxy 12 with quota 500 gives
                        // "12|500". Without an operator the reply is "0|-1".
                        HttpContext.Current.Response.Write(opOperter.ProxyID + "|" + opOperter.QuotaScore);
                        return;
                    }
                    HttpContext.Current.Response.Write(0 + "|" + -1);
                    break;
            }
        }
        /// <summary>
        /// 解锁玩家机器
        /// </summary>
        /// <param name="ProxyId">操作代理</param>
        /// <param name="UserId">用户ID</param>
        /// <param name="IP">IP地址</param>
        public void UnLockMathine(int ProxyId, int UserId, string IP)
        {
            ObteVel.BLL.Members members = new ObteVel.BLL.Members();
            int operateResult;
            Model.ProxyOperator opOperater;
            opOperater = ProxyAuth.GetOpPermission();
            // The operator's Account is passed to the BLL alongside the acting proxy id and client
            // IP.
            operateResult = members.UnlockMachine(ProxyId, UserId, IP, opOperater.Account);

            // Any non-zero BLL result is reported as "1", and zero as "0".
            if (operateResult != 0)
            {
                HttpContext.Current.Response.Write("1");
            }
            else
            {
                HttpContext.Current.Response.Write("0");
            }
        }

        /// <summary>
        /// 冻结or解冻玩家
        /// </summary>
        /// <param name="ProxyId">操作代理</param>
        /// <param name="UserId">用户ID</param>
        /// <param name="operate">修改状态:0冻结,1解除</param> 
        /// <param name="IP">IP地址</param>
        public void FreezeGameUser(int ProxyId, int UserId, int operate, string IP)
        {
            ObteVel.BLL.Members members = new ObteVel.BLL.Members();
            int operateResult;
            Model.ProxyOperator opOperater;
            opOperater = ProxyAuth.GetOpPermission();
            operateResult = members.FreezeGameUser(ProxyId, UserId, operate, IP, opOperater.Account);

            // A non-zero result writes "1" with no socket call. Only when the BLL returns 0 is
            // SocketFreezeProxyUser called, using the session proxy's account and password with
            // mode 2, before "0" is written.
            if (operateResult != 0)
            {
                string sendto = "1";
                HttpContext.Current.Response.Write(sendto);
            }
            else
            {
                Model.ProxyInfo proxyinfo = ProxyAuth.GetPermission();
                QPServiceAPI.SocketAPI scoket = new QPServiceAPI.SocketAPI(scoketIp, port);
                scoket.SocketFreezeProxyUser(proxyinfo.account, proxyinfo.password, UserId, token, 2);
                string sendto = "0";
                HttpContext.Current.Response.Write(sendto);
            }
        }

        /// <summary>
        /// 冻结or解冻代理
        /// </summary>
        /// <param name="ProxyId">操作代理</param>
        /// <param name="UserId">用户ID</param>
        /// <param name="operate">修改状态:0冻结,1解除</param>   
        /// <param name="IP">IP地址</param>
        protected void FreezeProxy(int ProxyId, int UserId, int operate, string IP)
        {
            ObteVel.BLL.ProxyInfo proxyinfo = new ObteVel.BLL.ProxyInfo();
            // Unlike FreezeGameUser, this makes no socket call and only maps the BLL result to "1"
            // or "0".
            if (proxyinfo.FreezeProxy(ProxyId, UserId, operate, IP) != 0)
            {
                string sendto = "1";
                HttpContext.Current.Response.Write(sendto);
            }
            else
            {
                string sendto = "0";
                HttpContext.Current.Response.Write(sendto);
            }
        }

        /// <summary>
        /// Passes status -1 and the remark to DealWithPayOrder. When that returns 0, it reloads the
        /// order and, for order type 201, calls SocketUserUpDownScore for the order's user with its
        /// GameAmount. The raw integer result is written in every case.
        /// </summary>
        public void OrderCancel(int orderid, string cancelRemark, string ip)
        {
            int result;

            Model.ProxyOperator proxyOperate = ProxyAuth.GetOpPermission();

            ObteVel.BLL.ProxyInfo bll = new ObteVel.BLL.ProxyInfo();
            result = bll.DealWithPayOrder(proxyOperate.ProxyID, orderid, -1, cancelRemark, ip, proxyOperate.Account, 1);

            if (result == 0)
            {
                Model.PayOrder payOrder = new ObteVel.BLL.PayOrder().GetModel(orderid);
                // The socket call depends on the order type stored after the update, read from the
                // model loaded by GetModel.
                if (payOrder.OrderType == 201)
                {
                    //判断，如果为兑换金币， 则调用S服务，返还给会员
                    QPServiceAPI.SocketAPI scoket = new QPServiceAPI.SocketAPI(scoketIp, port);
                    scoket.SocketUserUpDownScore(proxyOperate.account, proxyOperate.password, payOrder.UserId, payOrder.GameAmount, token, 2);
                }
            }

            HttpContext.Current.Response.Write(result);

        }

        /// <summary>
        /// First compares the MD5 of bankpassword with the operator's OPassword. A mismatch writes
        /// -1 and leaves the order untouched. A match runs DealWithPayOrder with the given status
        /// and a null remark, and only a result of 0 with order type 200 triggers the socket score
        /// call.
        /// </summary>
        public void OrderManage(string bankpassword, int orderid, int status, string ip)
        {
            try
            {
                int result = 0;

                Model.ProxyOperator operater = ProxyAuth.GetOpPermission();
                // The check uses the same MD5 helper as the CheckPass case, so both compare
                // against the same stored value.
                if (operater.OPassword != ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(bankpassword))
                {
                    result = -1;
                }
                else
                {
                    ObteVel.BLL.ProxyInfo bll = new ObteVel.BLL.ProxyInfo();
                    result = bll.DealWithPayOrder(operater.ProxyID, orderid, status, null, ip, operater.Account, 1);
                    if (result == 0)
                    {
                        Model.PayOrder payOrder = new ObteVel.BLL.PayOrder().GetModel(orderid);
                        if (payOrder.OrderType == 200)
                        {
                            QPServiceAPI.SocketAPI scoket = new QPServiceAPI.SocketAPI(scoketIp, port);
                            //主服务
                            scoket.SocketUserUpDownScore(operater.account, operater.password, payOrder.UserId, payOrder.GameAmount, token, 2);
                        }
                    }
                }

                HttpContext.Current.Response.Write(result);
            }
            catch (Exception ex)
            {
                // Messages containing "事务" are cut at the first "/". For example, "事务 A/B" is
                // written as "事务 A", and a message with no "/" is written whole. Any other
                // exception message is written in full.
                if (ex.Message.Contains("事务"))
                {
                    HttpContext.Current.Response.Write(ex.Message.Substring(0, ex.Message.IndexOf("/") > -1 ? ex.Message.IndexOf("/") : ex.Message.Length));
                }
                else
                {
                    HttpContext.Current.Response.Write(ex.Message);
                }
            }
        }
        /// <summary>
        /// Returning false makes ASP.NET create a new instance per request, which the instance
        /// token field relies on.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
