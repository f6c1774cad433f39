/*
 * Handles the mobile sign-in form with the desktop login's steps: empty-input check, a
 * five-failure lockout, an MD5-hashed password passed with the client address to
 * BLL.ProxyInfo.ProxyLogin, and refusal of frozen accounts. Success caches the account through
 * ProxyAuth and redirects to the mobile index page. The failure counter lives in
 * JalsarioCache.Default under the SessionCache type and the key in lockcachekey.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ObteVel.Common;
using ObteVel.Common.Cache;
using ObteVel.Common.DEncrypt;
namespace ObteVel.QPProxyWeb { 
    public class MLogin : System.Web.UI.Page
    {
        /// <summary>
        /// Key of the failure counter in JalsarioCache; both counter methods read it at each call.
        /// </summary>
        public string lockcachekey;

        protected HtmlForm Form1;
        protected HtmlInputText txtUserName;
        protected HtmlInputPassword txtUserPassword;
        protected Button btnLogin;

        /// <summary>
        /// No first-load setup here, and unlike the desktop page no mobile redirect check.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 移动界面登陆事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnLogin_Click(object sender, EventArgs e)
        {
            string userName = txtUserName.Value.Trim();
            string pwd = txtUserPassword.Value.Trim();
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(pwd))
            {
                MessageBox.Show(this, "用户名及密码不能为空!");
                return;
            }
            // Refuses to authenticate once five failures are stored, and hides the button.
            if (GetLoginErrorCount() >= 5)
            {
                MessageBox.Show(this, "密码输入错误次数太多,请联系管理员解除登陆限制!");
                btnLogin.Visible = false;
                return;
            }
            string userHostAddress = Request.UserHostAddress;
            BLL.ProxyInfo bll = new BLL.ProxyInfo();
            string pwdMd5 = TextEncrypt.MD5EncryptPassword(pwd);
            int proxyID = 0;
            Model.ProxyInfo modProxyInfo = bll.ProxyLogin(userName, pwdMd5, userHostAddress, out proxyID);
            if (modProxyInfo != null)
            {
                // Frozen accounts are turned away without caching them or counting a failure.
                if (modProxyInfo.freezeState)
                {
                    MessageBox.Show(this, "该账号未开通上网权限！");
                    return;
                }
                ProxyAuth.SetProxyInfoCache(modProxyInfo);
                MessageBox.ShowAndRedirects(this.Page, "", "~/MSysRoot/Index.aspx");
            }
            else
            {
                AddLoginErrorCount();
                // Re-read after incrementing, so four stored failures plus this one reach 5 and
                // lock the form now rather than on the next click.
                if (GetLoginErrorCount() >= 5)
                {
                    MessageBox.Show(this, "密码输入错误次数太多,请联系管理员解除登陆限制!");
                    txtUserName.Value = "";
                    txtUserPassword.Value = "";
                    btnLogin.Visible = false;
                }
                else
                {
                    MessageBox.Show(this, "账号或者密码错误，请重新输入!");
                }
                return;
            }
        }

        /// <summary>
        /// 获得登陆错误次数
        /// </summary>
        /// <returns></returns>
        protected int GetLoginErrorCount()
        {
            int count = 0; ;
            //记录登录失败的次数 Session["LoginErrCount"]
            object errObj = ObteVel.Common.Cache.JalsarioCache.Default.Get<SessionCache>(lockcachekey);
            // A null entry means nothing stored, so the count stays 0.
            if (errObj != null)
            {
                count = Convert.ToInt32(errObj);
            }
            return count;
        }

        /// <summary>
        /// 添加登陆错误次数
        /// </summary>
        protected void AddLoginErrorCount()
        {
            object errObj = JalsarioCache.Default.Get<SessionCache>(lockcachekey);
            int count;
            if (errObj == null)
            {
                count = 0;
            }
            else
            {
                count = Convert.ToInt32(errObj);
            }
            // Saves the count plus one under the same key, e.g. 3 becomes 4.
            JalsarioCache.Default.Save<SessionCache>(lockcachekey, (count + 1));
        }
    }
}
