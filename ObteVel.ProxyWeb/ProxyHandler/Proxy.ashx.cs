/*
 * Handles three proxy panel AJAX actions for the signed-in proxy: freezing or unfreezing a
 * sub-proxy, reporting the current score, and checking the operation (bank) password. Each action
 * writes plain text or hand-built JSON to the response, and an unrecognised action writes nothing.
 * Proxy data comes from the ProxyAuth session cache; showscore reloads it from the database first
 * so the score is current.
 */
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;
using System;
using System.Web;
using System.Web.SessionState;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.ProxyWeb.ProxyHandler
{
    [Authentication]
    public class Proxy : IHttpHandler, IReadOnlySessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            var action = context.Request["action"];
            switch (action)
            {
                case "freezeproxy":
                    string uid = context.Request["uid"];
                    string op = context.Request["op"];

                    // If uid or op is not numeric, nothing is written.
                    if (PageValidate.IsNumber(uid) && PageValidate.IsNumber(op))
                    {
                        var proxyId = ProxyAuth.GetPermission().ProxyID;
                        var ip = context.Request.UserHostAddress;
                        var userId = Convert.ToInt32(uid);
                        var operate = Convert.ToInt32(op);
                        FreezeProxy(proxyId, userId, operate, ip);
                    }
                    break;

                case "showscore":
                    // The proxy is reloaded from the database and cached again. When there is no
                    // session, null comes back and the fallback JSON below is written.
                    var proxy = ProxyAuth.RetryGetPermission();
                    if (proxy != null)
                    {
                        // The JSON is built by concatenation, for example
                        // {"proxyid":12,"score":3500}. The score text is whatever its type's
                        // ToString produces.
                        HttpContext.Current.Response.Write("{\"proxyid\":" + proxy.ProxyID + ",\"score\":" + proxy.score +
                                                           "}");
                    }
                    else
                    {
                        // Without a session, the reply uses proxyid 0 and score -1 so the client
                        // still gets valid JSON.
                        HttpContext.Current.Response.Write("{\"proxyid\":" + 0 + ",\"score\":" + (-1) +
                                                           "}");
                    }
                    break;
                case "checkOpPass":
                    // The default 0 covers a missing op value, no session and a wrong password
                    // alike. Only a matching hash writes 1.
                    var result = "0";
                    var op2 = context.Request["op"];
                    if (!string.IsNullOrEmpty(op2))
                    {
                        var proxy2 = ProxyAuth.GetPermission();
                        if (proxy2 != null)
                        {
                            // The MD5 of the submitted value is compared with the hash cached in
                            // the session, not with a fresh database read.
                            result = TextEncrypt.MD5EncryptPassword(op2) == proxy2.BankPassword
                                    ? "1"
                                    : "0";
                        }
                    }
                    HttpContext.Current.Response.Write(result);
                    break;
            }
        }

        /// <summary>
        /// A status of 0 writes success. Unlike FreezeGameUser in Member, this sends nothing to the
        /// game server and passes no account name.
        /// </summary>
        protected void FreezeProxy(int ProxyId, int UserId, int operate, string IP)
        {
            var bll = new ProxyInfo();
            var status = bll.FreezeProxy(ProxyId, UserId, operate, IP);
            var result = status == 0 ? "success" : "fail";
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
