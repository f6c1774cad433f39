/*
 * Lets the logged-in proxy change two separate secrets from one page: the login password and the
 * fund password. Each button handler trims the typed old value, hashes it with
 * TextEncrypt.MD5EncryptPassword and compares the result with the hash held on the shared Proxy
 * object. On a match it hashes the confirmation field, stores that hash on Proxy and writes the
 * whole proxy record back through BLL.ProxyInfo.Update, taking every other field from Proxy. A
 * zero result from Update is treated as failure.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public class ModifyPassword : AdminBase
    {
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.HtmlControls.HtmlInputPassword txtOldPassword;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfvUserName;
		protected System.Web.UI.HtmlControls.HtmlInputPassword txtPassword;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfvPassword;
		protected System.Web.UI.HtmlControls.HtmlInputPassword txtConfirmPassword;
		protected System.Web.UI.WebControls.CompareValidator cvNewPassword;
		protected System.Web.UI.WebControls.Button btnSubmit;
		protected System.Web.UI.HtmlControls.HtmlInputPassword txtBOldPassword;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.HtmlControls.HtmlInputPassword txtBPassword;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.HtmlControls.HtmlInputPassword txtBConfirmPassword;
		protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
		protected System.Web.UI.WebControls.Button btnBSubmit;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string oldPassword = txtOldPassword.Value.Trim();

            // The comparison is between hashes, so the value on Proxy must already be in the same
            // MD5EncryptPassword form; an empty old entry is hashed and compared rather than
            // rejected here.
            if (TextEncrypt.MD5EncryptPassword(oldPassword) != Proxy.password)
            {
                MessageBox.Show(this.Page, "原登录密码错误！");
                return;
            }

            ObteVel.BLL.ProxyInfo proxyLogic = new ObteVel.BLL.ProxyInfo();
            // Only the confirmation field is read for the new value; this handler never reads
            // txtPassword.
            string newPassword = txtConfirmPassword.Value.Trim();
            string ip = Request.UserHostAddress;

            newPassword = TextEncrypt.MD5EncryptPassword(newPassword);
            // Proxy is changed before the database call, so Update receives the new hash in its
            // password argument along with the unchanged profile fields.
            Proxy.password = newPassword;

            // The tenth argument, for the fund password, is null here, while the fund-password
            // handler passes null for the login password instead; authority is turned from bool
            // into 1 or 0.
            int intRes = proxyLogic.Update(Proxy.ProxyID, Proxy.password, Proxy.name, Proxy.phone, Proxy.qq, Proxy.assignProportion,
                ip, Proxy.account, Proxy.authority ? 1 : 0, null, Proxy.ProfitProportion);

            // On failure the message points back to Default.aspx and ProxyAuth.RetryGetPermission
            // runs before returning; Proxy already holds the new hash at this point.
            if (intRes == 0)//0  失败
            {
                MessageBox.ShowAndRedirect(this.Page, "修改登录密码失败！", "Default.aspx");
                ProxyAuth.RetryGetPermission();
                return;
            }

            MessageBox.Show(this.Page, "密码修改成功！");
        }

        protected void btnBSubmit_Click(object sender, EventArgs e)
        {
            string oldPassword = txtBOldPassword.Value.Trim();

            ObteVel.BLL.ProxyInfo proxyLogic;
            string newPassword = txtBConfirmPassword.Value.Trim();
            string ip = Request.UserHostAddress;

            // This is the same hash comparison as the login handler, but against
            // Proxy.BankPassword; the new value and IP are read before the check here.
            if (TextEncrypt.MD5EncryptPassword(oldPassword) != Proxy.BankPassword)
            {
                MessageBox.Show(this.Page, "原资金密码错误！");
                return;
            }

            proxyLogic = new ObteVel.BLL.ProxyInfo();

            newPassword = TextEncrypt.MD5EncryptPassword(newPassword);
            Proxy.BankPassword = newPassword;

            // The new fund hash goes in the tenth argument and the login password argument is
            // null.
            int intRes = proxyLogic.Update(Proxy.ProxyID, null, Proxy.name, Proxy.phone, Proxy.qq, Proxy.assignProportion,
                ip, Proxy.account, Proxy.authority ? 1 : 0, newPassword, Proxy.ProfitProportion);

            if (intRes == 0)
            {
                MessageBox.ShowAndRedirect(this.Page, "修改资金密码失败！", "Default.aspx");
                ProxyAuth.RetryGetPermission();
                return;
            }

            MessageBox.Show(this.Page, "资金密码修改成功！");
        }
    }
}
