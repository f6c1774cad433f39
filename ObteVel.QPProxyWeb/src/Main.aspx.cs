/*
 * Code-behind for the Main page; its Page_Load is empty, so the page runs no server-side logic of
 * its own.
 */
using ObteVel.Common;
using ObteVel.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace ObteVel.QPProxyWeb
{
    public partial class Main : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
