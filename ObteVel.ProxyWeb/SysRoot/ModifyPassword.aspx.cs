/*
 * Lets a signed-in proxy change either the login password or the bank password. Each handler trims
 * the typed old and confirm values and MD5-hashes the old one to compare against the hash held on
 * the base-class Proxy object. It then writes the hashed confirm value back through
 * ProxyInfo.Update. Both handlers treat a return of 0 as success and refresh permissions
 * afterwards.
 */
using ObteVel.BLL;
using ObteVel.Common.DEncrypt;
using ObteVel.ProxyWeb.Public;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObteVel.ProxyWeb.SysRoot
{
    public partial class ModifyPassword : AdminBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Checks the login password and replaces it. Only txtOldPassword and txtConfirmPassword
        /// are read; txtPassword is not used here.
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string oldPassword = txtOldPassword.Value.Trim();
            string registerIP = Request.UserHostAddress;
            string confirmPwd = txtConfirmPassword.Value.Trim();

            // The stored password is an MD5 hash, so the typed value is hashed before comparing.
            // An empty field is hashed as an empty string and compared the same way.
            if (TextEncrypt.MD5EncryptPassword(oldPassword)!=Proxy.password)
            {
                Common.MessageBox.Show(this.Page, "旧密码错误！");
                return;
            }

            ProxyInfo bllProxy = new ProxyInfo();

            // The in-memory Proxy is updated before the database call, so the next line sends the
            // new hash.
            confirmPwd = TextEncrypt.MD5EncryptPassword(confirmPwd);
            Proxy.password = confirmPwd;

            // Every other profile field is re-sent from the cached Proxy. Authority is converted
            // to 1 or 0. The bank-password argument is null here.
            int result = bllProxy.Update(Proxy.ProxyID, Proxy.password, Proxy.name, Proxy.phone, Proxy.qq, Proxy.assignProportion, registerIP, Proxy.account, Proxy.authority == true ? 1 : 0, null, Proxy.ProfitProportion);
            if (result == 0)
            { 
                Common.MessageBox.ShowAndRedirect(this.Page, "密码修改成功！", "/SysRoot/Index.aspx");
                // Runs after the redirect script is queued, so it reloads the cached permissions
                // with the new password for the next request.
                ProxyAuth.RetryGetPermission();
            }
            else
            {
                Common.MessageBox.Show(this.Page, "密码修改失败，请联系管理员！");
            }
        }

        /// <summary>
        /// Bank-password twin of btnSubmit_Click; it compares against Proxy.BankPassword instead.
        /// </summary>
        protected void btnBSubmit_Click(object sender, EventArgs e)
        {
            string oldPassword = txtBOldPassword.Value.Trim();
            string registerIP = Request.UserHostAddress;
            string confirmPwd = txtBConfirmPassword.Value.Trim();

            if (TextEncrypt.MD5EncryptPassword(oldPassword) != Proxy.BankPassword)
            {
                Common.MessageBox.Show(this.Page, "旧密码错误！");
                return;
            }

            ProxyInfo bllProxy = new ProxyInfo();

            confirmPwd = TextEncrypt.MD5EncryptPassword(confirmPwd);
            Proxy.BankPassword = confirmPwd;

            // Null is passed in the login-password slot and the new hash in the bank-password
            // slot, the reverse of the login handler.
            int result = bllProxy.Update(Proxy.ProxyID, null, Proxy.name, Proxy.phone, Proxy.qq, Proxy.assignProportion, registerIP, Proxy.account, Proxy.authority == true?1:0, confirmPwd, Proxy.ProfitProportion);
            if (result == 0)
            {
                Common.MessageBox.ShowAndRedirect(this.Page, "密码修改成功！", "/SysRoot/Index.aspx");
                ProxyAuth.RetryGetPermission();
            }
            else
            {
                Common.MessageBox.Show(this.Page, "密码修改失败，请联系管理员！");
            }

        }
    }
}
