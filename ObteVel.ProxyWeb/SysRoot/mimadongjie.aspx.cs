/*
 * Lets only the proxy with ProxyID 1 reset another proxy's password. Page_Load sends every other
 * proxy to the login page, and each button handler repeats the check. Button1 MD5-hashes TextBox2
 * and stores it for the proxy whose ID is typed in TextBox1. Button2 writes the fixed string
 * "888888" for that proxy and reports it as a freeze (冻结). A return of 1 from UpdatePassword is
 * treated as success.
 */
namespace ObteVel.ProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using ObteVel.Common;
    using ObteVel.Common.DEncrypt;
    using ObteVel.ProxyWeb.Public;
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class mimadongjie : AdminBase
    {
        protected HtmlForm form1;
        protected HtmlHead Head1;
        protected Button Button1;
        protected Button Button2;
        protected TextBox TextBox1;
        protected TextBox TextBox2;
        public int maxLevel = 0;
        private ProxyInfo bllProxy = new ProxyInfo();

        protected void Button1_Click(object sender, EventArgs e)
        {
            int proxyID = Proxy.ProxyID;
            if (proxyID == 1)
            {
                string newPassword = TextEncrypt.MD5EncryptPassword(this.TextBox2.Text);
                // int.Parse throws on a blank or non-numeric ID, and this handler has no catch.
                int targetProxyId = int.Parse(this.TextBox1.Text);
                int result = this.bllProxy.UpdatePassword(targetProxyId, newPassword);
                if (result == 1)
                {
                    MessageBox.Show(this.Page, "修改成功！");
                }
                else
                {
                    MessageBox.Show(this.Page, "密码修改失败，请联系管理员！");
                }
            }
            else
            {
                MessageBox.Show(this.Page, "权限不足：请联系管理员！");
            }
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            int proxyID = Proxy.ProxyID;
            if (proxyID == 1)
            {
                string str = TextEncrypt.MD5EncryptPassword(this.TextBox2.Text);
                // The target ID is parsed the same way as in Button1_Click, with the same
                // exception on bad input.
                int targetProxyId = int.Parse(this.TextBox1.Text);
                int result = this.bllProxy.UpdatePassword(targetProxyId, "888888");
                if (result == 1)
                {
                    MessageBox.Show(this.Page, "冻结成功！");
                }
                else
                {
                    MessageBox.Show(this.Page, "冻结失败！");
                }
            }
            else
            {
                MessageBox.Show(this.Page, "权限不足：请联系管理员！");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            int proxyID = Proxy.ProxyID;
            // Redirect with endResponse true stops the request before any button handler runs for
            // other proxies.
            if (proxyID != 1)
            {
                base.Response.Redirect("/Login.aspx", true);
            }
        }
    }
}
