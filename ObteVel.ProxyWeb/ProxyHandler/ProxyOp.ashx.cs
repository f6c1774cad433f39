/*
 * Answers AJAX calls from the proxy operator pages, choosing an operation by the action request
 * value. The operations are unlocking a member's machine, freezing a member or a sub-proxy,
 * approving or cancelling a pay order, checking the operator password, and reporting the
 * operator's quota score. Each operation writes a short plain-text or JSON reply. Database changes
 * go through BLL.Members and BLL.ProxyInfo. After some successful changes the handler also tells
 * the game server over SocketAPI, using a token built per request from the license and the
 * send-socket value.
 */
using System;
using System.Web;
using System.Web.SessionState;
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;
using ObteVel.Model;
using ObteVel.Model.Enum;
using ObteVel.ProxyWeb.Public;
using QPServiceAPI;
using Members = ObteVel.BLL.Members;


namespace ObteVel.ProxyWeb.ProxyHandler
{
    /// <summary>
    /// ajax for admin
    /// </summary>
    [Authentication(ProxyLevel = (int)ProxyLevel.FirstLevel, UserType = (int)UserType.Proxy)]
    public class ProxyOp : IHttpHandler, IReadOnlySessionState, IRequiresSessionState
    {
        #region 参数获取

        /// <summary>
        /// The socket settings are read once, when the type is first used, and are shared by all
        /// requests.
        /// </summary>
        protected static string sendSocketId = SystemSetHelper.GetSendSocketIp();

        protected static string license = SystemSetHelper.Get92License();

        protected static string scoketIp = SystemSetHelper.GetSocketIp();

        protected static int port = SystemSetHelper.GetSocketPort();

        /// <summary>
        /// Filled by ProcessRequest before any operation runs, because the operation methods read
        /// it.
        /// </summary>
        protected string token = string.Empty;
        #endregion

        public void ProcessRequest(HttpContext context)
        {

            string action = context.Request["action"];
            // The token is TextEncrypt.MD5EncryptPassword of license followed by sendSocketId, and
            // it is passed with each SocketAPI call.
            token = TextEncrypt.MD5EncryptPassword(license + sendSocketId);

            // An unknown or missing action writes nothing.
            switch (action)
            {
                case "unlock":
                    string unlock_UserId = context.Request["uid"];
                    // For unlock, freezeuser and freezeproxy, a non-numeric id or op writes
                    // nothing at all, while ordermgr and ordercancel write "-1".
                    if (PageValidate.IsNumber(unlock_UserId))
                    {
                        int ProxyId = ProxyAuth.GetPermission().ProxyID;
                        string IP = context.Request.UserHostAddress;
                        int UserId = Convert.ToInt32(unlock_UserId);
                        UnLockMathine(ProxyId, UserId, IP);

                    }
                    break;
                case "freezeuser":
                    string beingfrozenUserId = context.Request["uid"];
                    string freezeopr = context.Request["op"];
                    if (PageValidate.IsNumber(beingfrozenUserId) && PageValidate.IsNumber(freezeopr))
                    {
                        int ProxyId = ProxyAuth.GetPermission().ProxyID;
                        string IP = context.Request.UserHostAddress;
                        int beingfrozenUserIdint = Convert.ToInt32(beingfrozenUserId);
                        int freezeoprint = Convert.ToInt32(freezeopr);
                        FreezeGameUser(ProxyId, beingfrozenUserIdint, freezeoprint, IP);

                    }
                    break;
                case "freezeproxy":
                    //下级代理账号
                    string beingfrozenProxyUser = context.Request["uid"];
                    //冻结解冻操作
                    string freezeProxyopr = context.Request["op"];
                    if (PageValidate.IsNumber(beingfrozenProxyUser) && PageValidate.IsNumber(freezeProxyopr))
                    {
                        // Unlike unlock and freezeuser, this case takes the ProxyID from the
                        // operator permission.
                        int ProxyId = ProxyAuth.GetOpPermission().ProxyID;
                        string IP = context.Request.UserHostAddress;
                        int beingfrozenUserIdint = Convert.ToInt32(beingfrozenProxyUser);
                        int freezeoprint = Convert.ToInt32(freezeProxyopr);
                        FreezeProxy(ProxyId, beingfrozenUserIdint, freezeoprint, IP);
                    }
                    break;
                case "ordermgr":
                    string bankpass = context.Request["bankpass"];
                    string OrderID = context.Request["orderid"];
                    string IP_Order = context.Request.UserHostAddress;
                    if (!PageValidate.IsNumber(OrderID))
                    {
                        context.Response.Write("-1");
                    }
                    else
                    {


                        // Status 1 is passed as the order decision. OrderManage writes its own
                        // reply, and the operator's permission data is refreshed afterwards.
                        OrderManage(bankpass, int.Parse(OrderID), 1, IP_Order);
                        ProxyAuth.RetryGetOpPermission();

                    }
                    break;
                case "checkOpPass":
                    string result = "0";
                    string opPassword = context.Request["op"];
                    if (!string.IsNullOrEmpty(opPassword))
                    {
                        ProxyOperator opUser = ProxyAuth.GetOpPermission();
                        if (opUser != null)
                        {
                            // Replies "1" only when an operator is present and the hash of the
                            // given password equals OPassword. An empty password, no operator or a
                            // mismatch gives "0".
                            if (TextEncrypt.MD5EncryptPassword(opPassword) == opUser.OPassword)
                            {
                                result = "1";
                            }
                        }

                    }
                    HttpContext.Current.Response.Write(result);
                    break;
                case "ordercancel":
                    string opCancelOrderID = context.Request["orderid"];
                    string opCancelRemark = context.Request["remark"];
                    string opCancelIp = context.Request.UserHostAddress;
                    if (!PageValidate.IsNumber(opCancelOrderID))
                    {
                        context.Response.Write("-1");
                    }
                    else
                    {
                        OrderCancel(int.Parse(opCancelOrderID), opCancelRemark, opCancelIp);
                        ProxyAuth.RetryGetOpPermission();

                    }
                    break;
                // An example reply is {"proxyid":12,"QuotaScore":500}; with no operator the reply
                // has proxyid 0 and QuotaScore -1.
                case "showscore":
                    var opm = ProxyAuth.GetOpPermission();
                    if (opm != null)
                    {
                        HttpContext.Current.Response.Write(
                        "{\"proxyid\":" + opm.ProxyID + ",\"QuotaScore\":" + opm.QuotaScore + "}");
                    }
                    else
                    {
                        HttpContext.Current.Response.Write(
                       "{\"proxyid\":" + 0 + ",\"QuotaScore\":" + (-1) + "}");
                    }
                    break;

            }
        }

        public void UnLockMathine(int ProxyId, int UserId, string IP)
        {
            Members bll = new Members();
            ProxyOperator model = ProxyAuth.GetOpPermission();
            // Status 0 is reported as success and any other value as fail; the operator's account
            // is passed along.
            var status = bll.UnlockMachine(ProxyId, UserId, IP, model.Account);
            //status==0解锁成功
            string result = status == 0 ? "success" : "fail";
            HttpContext.Current.Response.Write(result);
        }

        public void FreezeGameUser(int ProxyId, int UserId, int operate, string IP)
        {
            Members bll = new Members();
            ProxyOperator proxymodel = ProxyAuth.GetOpPermission();
            var status = bll.FreezeGameUser(ProxyId, UserId, operate, IP, proxymodel.Account);
            // The game server is told only after the database change succeeds, using the proxy's
            // account and password and the request token. The reply depends only on the database
            // status.
            if (status == 0)
            {
                Model.ProxyInfo model = ProxyAuth.GetPermission();
                SocketAPI socket = new SocketAPI(scoketIp, port);
                socket.SocketFreezeProxyUser(model.account, model.password, UserId, token, 2);
            }
            string result = status == 0 ? "success" : "fail";
            HttpContext.Current.Response.Write(result);
        }

        /// <summary>
        /// Changes only the database and sends nothing to the game server.
        /// </summary>
        protected void FreezeProxy(int ProxyId, int UserId, int operate, string IP)
        {
            BLL.ProxyInfo bll = new BLL.ProxyInfo();
            var status = bll.FreezeProxy(ProxyId, UserId, operate, IP);
            string result = status == 0 ? "success" : "fail";
            HttpContext.Current.Response.Write(result);
        }

        public void OrderCancel(int orderid, string cancelRemark, string ip)
        {
            int result = -1;
            ProxyOperator backgrounduser = ProxyAuth.GetOpPermission();
            BLL.ProxyInfo bll = new BLL.ProxyInfo();
            // Decision -1 with the remark cancels the order through the same DealWithPayOrder call
            // that approval uses.
            result = bll.DealWithPayOrder(backgrounduser.ProxyID, orderid, -1, cancelRemark, ip, backgrounduser.Account);
            if (result == 0)
            {
                Model.PayOrder order = new BLL.PayOrder().GetModel(orderid);
                // On cancel, only orders of type 201 push a score change to the game server. The
                // integer result, 0 on success, is written either way.
                if (order.OrderType == 201)
                {
                    SocketAPI service = new SocketAPI(scoketIp, port);
                    service.SocketUserUpDownScore(backgrounduser.account, backgrounduser.password, order.UserId, order.GameAmount, token, 2);
                }
            }
            HttpContext.Current.Response.Write(result);
        }

        public void OrderManage(string bankpassword, int orderid, int status, string ip)
        {
            try
            {
                int result = 0;
                ProxyOperator backgrounduser = ProxyAuth.GetOpPermission();
                // This is the same check as checkOpPass: the posted bank password's hash must
                // equal the operator's OPassword. Otherwise -1 is written and no order is touched.
                if (TextEncrypt.MD5EncryptPassword(bankpassword) == backgrounduser.OPassword)
                {
                    BLL.ProxyInfo bll = new BLL.ProxyInfo();
                    result = bll.DealWithPayOrder(backgrounduser.ProxyID, orderid, status, null, ip, backgrounduser.Account);
                    if (result == 0)
                    {
                        Model.PayOrder order = new BLL.PayOrder().GetModel(orderid);
                        // On approval, only type 200 orders push the GameAmount to the game
                        // server.
                        if (order.OrderType == 200)
                        {
                            SocketAPI service = new SocketAPI(scoketIp, port);
                            service.SocketUserUpDownScore(backgrounduser.account, backgrounduser.password, order.UserId, order.GameAmount, token, 2);
                        }
                    }

                }
                else
                {
                    result = -1;
                }
                HttpContext.Current.Response.Write(result);
            }
            catch (Exception ex)
            {
                // Messages containing 转账 are cut at the first line break, so "转账 error\r\ndetail"
                // gives "转账 error"; other messages are written whole. Either way the exception is
                // logged, and no number is written.
                if (ex.Message.Contains("转账"))
                {
                    HttpContext.Current.Response.Write(ex.Message.Substring(0, ex.Message.IndexOf("\r\n") > -1 ? ex.Message.IndexOf("\r\n") : ex.Message.Length));
                }
                else
                {
                    HttpContext.Current.Response.Write(ex.Message);
                }
                LogHelper.Log().Error(ex);
            }
        }



        /// <summary>
        /// False, so ASP.NET creates a new handler for each request and the token field is never
        /// shared between requests.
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
