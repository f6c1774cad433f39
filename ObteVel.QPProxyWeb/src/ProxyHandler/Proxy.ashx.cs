/*
 * Serves session-aware HTTP requests that branch on the operate request value: logout checks two
 * numeric request values and passes them with the caller's ProxyID to FreezeProxy, login writes
 * the proxy's ID and score, and checkpassword compares an MD5 of the submitted password with the
 * stored BankPassword. Each branch writes a short plain-text result straight to the response, and
 * an unknown or missing operate writes nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObteVel.Common;
using ObteVel.BLL;
using ObteVel.Model;

namespace ObteVel.QPProxyWeb.ProxyHandler
{
    [Authentication]
    public class Proxy : IHttpHandler,System.Web.SessionState.IRequiresSessionState,System.Web.SessionState.IReadOnlySessionState
    {
        #region /*  IHttpHandler 成员   */
        public void ProcessRequest(HttpContext context)
        {
            string id;
            string operate = context.Request["operate"];
            string IP;
            ObteVel.Model.ProxyInfo p;
            string flag = "false";
            switch (operate)
            {
                case "logout":
                    id = context.Request["ProxyId"];
                    string state = context.Request["password"];
                    // Both values must pass PageValidate.IsNumber before Convert.ToInt32 runs, so
                    // a missing or non-numeric value ends the branch with an empty response.
                    if (!PageValidate.IsNumber(id) || !PageValidate.IsNumber(state))
                    {
                        break;
                    }
                    int proxyId = ProxyAuth.GetPermission().ProxyID;
                    IP = context.Request.UserHostAddress;
                    int userId = Convert.ToInt32(id);
                    int operateInt = Convert.ToInt32(state);
                    FreezeProxy(proxyId, userId, operateInt, IP);
                    break;
                case "login":
                    p = ProxyAuth.RetryGetPermission();
                    // With no permission the reply is {status:0,money:-1}; otherwise a proxy with
                    // ProxyID 12 and score 50 yields {status:12,money:50}.
                    if (p == null)
                    {
                        System.Web.HttpContext.Current.Response.Write("{status:" + 0 + ",money:" + (-1) + "}");
                        return;
                    }
                    else
                    {
                        System.Web.HttpContext.Current.Response.Write("{status:" + p.ProxyID + ",money:" + p.score + "}");
                    }
                    break;
                case "checkpassword":
                    flag = "false";
                    var pwd1 = context.Request["password"];
                    // A missing or empty password skips the lookup, so the response stays false.
                    if (!string.IsNullOrEmpty(pwd1))
                    {
                        p = ProxyAuth.GetPermission();
                        // The match is an exact string comparison, so BankPassword must be stored
                        // in the same text form MD5EncryptPassword returns.
                        if (p != null && ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(pwd1) == p.BankPassword)
                        {
                            flag = "true";
                        }
                    }
                    System.Web.HttpContext.Current.Response.Write(flag);
                    break;
                default:
                    break;
            }
        }

        protected void FreezeProxy(int ProxyId, int UserId, int operate, string IP)
        {
            ObteVel.BLL.ProxyInfo pro = new ObteVel.BLL.ProxyInfo();
            int res = pro.FreezeProxy(ProxyId, UserId, operate, IP);
            // Any nonzero result from the BLL call counts as success and writes true; only zero
            // writes false.
            if (res != 0)
            {
                System.Web.HttpContext.Current.Response.Write("true");
            }
            else
            {
                System.Web.HttpContext.Current.Response.Write("false");
            }
        }

        public bool IsReusable
        {
            get
            {
                // Returning false makes ASP.NET use a new handler instance for each request.
                return false;
            }
        }

        #endregion
    }



}
