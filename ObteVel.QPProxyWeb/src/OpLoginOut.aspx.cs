/*
 * Logs the operator out through ProxyAuth as soon as the page loads, then redirects to the login
 * page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObteVel.QPProxyWeb
{
    public partial class OpLoginOut : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ProxyAuth.OpLoginOut();
            this.Response.Redirect("OpLogin.aspx");
        }
    }
}
