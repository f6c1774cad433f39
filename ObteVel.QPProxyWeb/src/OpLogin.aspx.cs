/*
 * Handles the operator login form. A cached failure counter blocks attempts once it reaches 5.
 * Credentials are checked by the BLL login call using an MD5 hash of the password. A successful,
 * unfrozen login caches the operator through ProxyAuth and redirects to admin/index.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using ObteVel.Common;
using ObteVel.BLL;
using ObteVel.Model;
using MivaNex;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.QPProxyWeb
{
    [DGLWebAuth]
    public partial class OpLogin : System.Web.UI.Page
    {
        /// <summary>
        /// Cache key holding the failed-login count that both counter methods read and write.
        /// </summary>
        public string lockcachekey = "plogin-";
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnLogin_Click(object sender, EventArgs e)
        {
            string username = txtUserName.Value.Trim();
            string userpsd = txtUserPassword.Value.Trim();
            string ip = Request.UserHostAddress;
            // Checked before hashing or calling the login, so a locked-out form never reaches the
            // BLL.
            if (GetLoginErrorCount() >= 5)
            {
                MessageBox.Show(this, "您连续5次输入错误超过，请稍候再登陆");
                btnLogin.Visible = false;
                return;
            }
            int tryLoginCount = 0;
            string newpsd = ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(userpsd);
            ObteVel.BLL.Operator bll = new ObteVel.BLL.Operator();
            ProxyOperator model = bll.ProxyOperatorLogin(username, newpsd, ip, out tryLoginCount);
            if (model != null)
            {
                // A frozen account is neither cached nor counted as a failure.
                if (!model.freezeState)
                {
                    ProxyAuth.SetOperatorCache(model);
                    MessageBox.ShowAndRedirects(this.Page, "", "admin/index.aspx");
                }
                else
                {
                    MessageBox.Show(this, "该账号已经被冻结，请与管理员联系");
                }
                return;
            }
            //记录登陆错误信息
            AddLoginErrorCount();
            // Re-read after the increment: a count of 4 becomes 5 here, so this attempt shows the
            // lockout message, clears both fields and hides the button.
            if (GetLoginErrorCount() < 5)
            {
                MessageBox.Show(this, "用户名或密码错误");
                return;
            }
            MessageBox.Show(this, "您连续5次输入错误超过，请稍候再登陆");
            txtUserName.Value = "";
            txtUserPassword.Value = "";
            btnLogin.Visible = false;
        }
        /// <summary>
        /// 获得当前绑定的登录的错误次数
        /// </summary>
        protected int GetLoginErrorCount()
        {
            int loginErrCount = 0;
            object errCount = PublicFunction.GetCache(lockcachekey);
            if (errCount != null)
            {
                loginErrCount = Convert.ToInt32(errCount);
            }
            return loginErrCount;
        }
        /// <summary>
        /// 增加一次登录失效的次数
        /// </summary>
        protected void AddLoginErrorCount()
        {
            object obj = PublicFunction.GetCache(lockcachekey);
            {
                // A missing cache entry counts as 0, so the first failure stores 1.
                int count = obj == null ? 0 : Convert.ToInt32(obj);
                PublicFunction.SetCache(lockcachekey, count + 1);
            }
        }
    }
}
