/*
 * Base page for mobile proxy pages. Before page initialisation it loads the cached proxy or
 * redirects to /MLogin.aspx, and it offers money formatting to page markup.
 */
using System;
using System.Web;
using System.Web.UI;
using ObteVel.Model;

namespace ObteVel.ProxyWeb.Public
{
    public class MobileAdminBase : System.Web.UI.Page
    {
        
        public ProxyInfo Proxy { get; set; }

        protected override void OnPreInit(EventArgs e)
        {
            var proxy = ProxyAuth.GetPermission();
            if (proxy != null)
            {
                Proxy = proxy;
                // base.OnPreInit runs only for a signed-in proxy. The redirect's true argument
                // ends the response, so the page never initialises.
                base.OnPreInit(e);
            }
            else
            {
                Response.Redirect("/MLogin.aspx", true);
            }
        }

        /// <summary>
        /// 格式化输出金额
        /// </summary>
        /// <param name="num">需要格式化的金额</param>
        /// <returns>包含小数的带，分割的金额</returns>
        protected string FormatMoney(object num)
        {
            return PublicFunction.FormatMoney(num.ToString());
        }
    }
}
