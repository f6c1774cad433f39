/*
 * Page built on OpAdminBase whose own Page_Load is empty, so it adds no load logic of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using ObteVel.Common;
using ObteVel.Common.DEncrypt;
using ObteVel.Model.Enum;
using ObteVel.ProxyWeb.Public;
namespace ObteVel.ProxyWeb.OpRoot
{
    public partial class top : OpAdminBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
