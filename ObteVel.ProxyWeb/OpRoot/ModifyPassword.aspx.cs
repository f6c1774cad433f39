/*
 * Lets the signed-in proxy change its login password and, separately, its withdrawal password.
 * Each handler hashes the typed old password with MD5EncryptPassword and compares it with the hash
 * held on Proxy. It then hashes the confirmed new value, stores it on Proxy, and writes the
 * proxy's fields back through ProxyInfo.Update. A 0 return from Update is handled as success: the
 * page redirects to the index page and calls ProxyAuth.RetryGetPermission.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObteVel.BLL;
using ObteVel.Model;
using ObteVel.ProxyWeb.Public;
using ObteVel.Common;
using DEncrypt = ObteVel.Common.DEncrypt;

namespace ObteVel.ProxyWeb.OpRoot
{
    public partial class ModifyPassword : OpAdminBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string oldPassword = txtOldPassword.Value.Trim();//旧密码
            // Only the confirmation box is read for the new password; txtPassword is not read by
            // this handler.
            string newPassword = txtConfirmPassword.Value.Trim();//新密码
            string IP = Request.UserHostAddress;		  //客户端IP地址

            // Both sides are hashes, so the stored value must have been produced by the same
            // MD5EncryptPassword routine.
            if (DEncrypt.TextEncrypt.MD5EncryptPassword(oldPassword) != Proxy.password)
            {
                MessageBox.Show(this.Page, "旧密码错误！");
            }
            else
            {
                //修改为新密码
                BLL.ProxyInfo proxyBll = new BLL.ProxyInfo();

                //加密新密码
                newPassword = DEncrypt.TextEncrypt.MD5EncryptPassword(newPassword);
                // The hash is set on Proxy first because the Update call below reads
                // Proxy.password.
                Proxy.password = newPassword;

                // Every other argument is the current Proxy value, and null goes in the withdrawal
                // password slot.
                int rows = proxyBll.Update(Proxy.ProxyID,Proxy.password,Proxy.name,Proxy.phone,Proxy.qq, Proxy.assignProportion, IP, Proxy.account, Proxy.authority?1:0, null, Proxy.ProfitProportion);
                // In this code, a return of 0 from Update is the success branch.
                if (rows == 0)
                {
                    MessageBox.ShowAndRedirect(this.Page, "密码修改成功！","/SysRoot/Index.aspx");
                    ProxyAuth.RetryGetPermission();
                }
                else
                {
                    MessageBox.Show(this.Page, "密码修改失败，请联系管理员！");
                }
            }
        }
        protected void btnBSubmit_Click(object sender, EventArgs e)
        {
            string oldPassword = txtBOldPassword.Value.Trim();//旧提款密码
            string newPassword = txtBConfirmPassword.Value.Trim();//新提款密码
            string IP = Request.UserHostAddress;		  //客户端IP地址

            // The typed old password is checked against BankPassword, not against the login
            // password.
            if (DEncrypt.TextEncrypt.MD5EncryptPassword(oldPassword) != Proxy.BankPassword)
            {
                MessageBox.Show(this.Page, "旧密码错误！");
                return;
            }
            else
            {
                //修改为新密码 
                BLL.ProxyInfo proxyBll = new BLL.ProxyInfo();

                //加密新密码
                newPassword = DEncrypt.TextEncrypt.MD5EncryptPassword(newPassword);
                Proxy.BankPassword = newPassword;

                // Here the login password slot gets null and the new hash goes in the withdrawal
                // slot, the reverse of btnSubmit_Click.
                int rows = proxyBll.Update(Proxy.ProxyID, null, Proxy.name, Proxy.phone, Proxy.qq, Proxy.assignProportion, IP, Proxy.account, Proxy.authority ? 1 : 0, newPassword, Proxy.ProfitProportion);
                if (rows == 0)
                {
                    MessageBox.ShowAndRedirect(this.Page, "密码修改成功！", "/SysRoot/Index.aspx");
                    ProxyAuth.RetryGetPermission();
                }
                else
                {
                    MessageBox.Show(this.Page, "密码修改失败，请联系管理员！");
                }
            
            }
        }
    }
}
