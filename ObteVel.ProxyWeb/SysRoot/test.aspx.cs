/*
 * Page_Load is empty; this page has no code-behind logic beyond the page itself.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace ObteVel.ProxyWeb.SysRoot
{
    public partial class test : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

      


    }
}
