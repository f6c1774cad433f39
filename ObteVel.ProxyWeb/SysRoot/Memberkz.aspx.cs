/*
 * Page class with a button, a text box and a Members business object. Page_Load is empty and the
 * class defines no event handlers, so its behaviour comes from AdminBase and the markup.
 */
namespace ObteVel.ProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using ObteVel.ProxyWeb.Public;
    using QPServiceAPI;
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class Memberkz : AdminBase
    {
        private ObteVel.BLL.Members bllmember = new ObteVel.BLL.Members();
        protected HtmlForm form1;
        protected Button Button1;
        protected TextBox TextBox1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
