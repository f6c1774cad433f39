/*
 * Page_Load is empty; this page runs no code-behind logic of its own.
 */
using System;
using ObteVel.BLL;

namespace ObteVel.ProxyWeb.SysRoot
{
    public partial class SendBonus : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {            
        }
    }
}
