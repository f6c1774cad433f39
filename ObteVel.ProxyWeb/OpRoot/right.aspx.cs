/*
 * Plain page with an empty Page_Load, so it runs no code and serves only its markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace ObteVel.ProxyWeb.OpRoot
{
    public partial class right : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
