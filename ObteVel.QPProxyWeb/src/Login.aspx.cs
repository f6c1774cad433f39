/*
 * Runs the desktop sign-in form: mobile browsers are sent to a configured mobile login, and a
 * click checks the inputs, refuses once five failures are counted, then authenticates through
 * BLL.ProxyInfo with an MD5 hash of the password and the client address. An unfrozen account is
 * cached with ProxyAuth and sent to the home page, while failures accumulate in a cache entry
 * under lockcachekey.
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
using MivaNex;
using ObteVel.ProxyWeb.Public;
namespace ObteVel.QPProxyWeb
{
    [DGLWebAuth]
    public class Login : System.Web.UI.Page
    {
        public static string MobileAppPath = string.Empty;
        /// <summary>
        /// Cache key for the failed-login counter; both counter methods read it at each call, so
        /// its value decides whose failures are counted together.
        /// </summary>
        public string lockcachekey;

        protected HtmlForm form1;
        protected HtmlInputText txtUserName;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected HtmlInputPassword txtUserPassword;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected Button btnLogin;
        protected HtmlGenericControl versionSpan;

        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断是否为手机端，是手机端就自动转入手机版登录界面
            MobileHandle();
            //如果是第一次请求本页面，就进入这段代码
            if (!IsPostBack)
            {
                versionSpan.InnerText = string.Format("上网行为管理系统<br>登录验证 版本{0}-{1}", PublicFunction.AppVersion, PublicFunction.curYear);
            }
        }

        /// <summary>
        /// Redirects only when a MobileAppPath setting exists and the user agent is judged mobile,
        /// so an empty setting turns detection off; it runs on every load, postbacks included, and
        /// the redirect ends the request.
        /// </summary>
        protected void MobileHandle()
        {
            string mobileAppPath = PublicFunction.GetConfigValue("MobileAppPath");
            if (string.IsNullOrEmpty(mobileAppPath))
            {
                return;
            }
            var isMobile = PublicFunction.IsMobile(Request.UserAgent);
            if (isMobile)
            {
                Response.Redirect(mobileAppPath);
            }
        }

        /// <summary>
        /// 登陆事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnLogin_Click(object sender, EventArgs e)
        {
            // Both values are trimmed, so a password with leading or trailing spaces is checked
            // without them, and one of only spaces counts as empty.
            string userName = txtUserName.Value.Trim();
            string pwd = txtUserPassword.Value.Trim();
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(pwd))
            {
                MessageBox.Show(this, "用户名及密码不能为空!");
                return;
            }
            // Checked before authenticating so a client already at five failures gets no further
            // attempt, and the button is hidden.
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
            // A null result is treated as wrong credentials; the out proxyID is not used
            // afterwards.
            Model.ProxyInfo modProxyInfo = bll.ProxyLogin(userName, pwdMd5, userHostAddress, out proxyID);
            if (modProxyInfo != null)
            {
                // A frozen account is refused without being cached and without counting a failure.
                if (modProxyInfo.freezeState)
                {
                    MessageBox.Show(this, "该账号未开通上网权限！");
                    return;
                }
                ProxyAuth.SetProxyInfoCache(modProxyInfo);
                MessageBox.ShowAndRedirects(this, string.Empty, "~/HomePage.aspx");
            }
            else
            {
                // Re-read after incrementing so the fifth failure itself locks the form: with four
                // stored, this one makes five, the fields are cleared and the button hidden.
                AddLoginErrorCount();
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
        /// 获取登录错误数量
        /// </summary>
        /// <returns></returns>
        protected int GetLoginErrorCount()
        {
            int err;
            // A missing entry means no failures yet, so the count starts at 0.
            object LoginErrCount = PublicFunction.GetCache(lockcachekey);
            if (LoginErrCount == null)
            {
                err = 0;
            }
            else
            {
                err = Convert.ToInt32(LoginErrCount);
            }
            return err;
        }

        /// <summary>
        /// 添加登录错误次数
        /// </summary>
        protected void AddLoginErrorCount()
        {
            int err;
            object LoginErrCount = PublicFunction.GetCache(lockcachekey);
            if (LoginErrCount == null)
            {
                err = 0;
            }
            else
            {
                err = Convert.ToInt32(LoginErrCount);
            }
            // Stores the incremented count, e.g. a stored 2 becomes 3.
            PublicFunction.SetCache(lockcachekey, (err + 1));
        }
    }
}
