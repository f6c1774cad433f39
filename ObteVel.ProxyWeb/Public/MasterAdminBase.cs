/*
 * Base master page for proxy pages: the constructor loads the cached proxy into Proxy or redirects
 * to /MLogin.aspx and ends the response.
 */
using System.Web;
using System.Web.UI;
using ObteVel.Model;

namespace ObteVel.ProxyWeb.Public
{
    public abstract class MasterAdminBase: MasterPage
    {
        public ProxyInfo Proxy { get; set; }

        protected MasterAdminBase()
        {
            var proxy = ProxyAuth.GetPermission();
            if (proxy != null)
            {
                Proxy = proxy;
            }
            else
            {
                HttpContext.Current.Response.Redirect("/MLogin.aspx", true);
            }
        }
    }
}
