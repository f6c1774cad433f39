/*
 * Base page that authorizes the signed-in proxy: the constructor creates the proxy and member
 * logic objects, and OnPreInit stores the permitted proxy in Proxy for derived pages or sends the
 * client to the mobile login page.
 */
using System;
using ObteVel.Model;
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.ProxyWeb.Public;
using Members = ObteVel.BLL.Members;

namespace ObteVel.QPProxyWeb
{
    public class MobileAdminBase : System.Web.UI.Page
    {
        protected ObteVel.BLL.ProxyInfo bllProxy;
        protected Members bllMember;
        public ObteVel.Model.ProxyInfo Proxy { get; set; }

        protected override void OnPreInit(EventArgs e)
        {
            ObteVel.Model.ProxyInfo info = ProxyAuth.GetPermission();
            if (info == null)
            {
                // Passing true ends the response here, so the base handler does not run.
                this.Page.Response.Redirect("/MLogin.aspx", true);
                return;
            }
            Proxy = info;
            base.OnPreInit(e);
        }

        protected string FormatMoney(object num)
        {
            return PublicFunction.FormatMoney(num.ToString());
        }

        public MobileAdminBase()
        {
            this.bllProxy = new ObteVel.BLL.ProxyInfo();
            this.bllMember = new Members();
        }
    }
}
