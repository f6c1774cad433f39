/*
 * Creates an operator account under the logged-in proxy from the submitted form. Page_Load does
 * nothing, and all work happens on submit. The quota is checked as a non-negative whole number.
 * Both passwords are hashed with MD5EncryptPassword, and the model is saved through the BLL Add
 * together with the client IP. A result of 0 is reported as an existing account. Any other result
 * shows success and redirects to the operator management page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;
using ObteVel.Model;
using ObteVel.BLL;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public class ProxyOperatorAdd : AdminBase
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputText txtUserName;
        protected RegularExpressionValidator revUserName;
        protected RequiredFieldValidator rfvUserName;
        protected HtmlInputText txtPassword;
        protected RequiredFieldValidator rfvPassword;
        protected HtmlInputText txtOperatePassword;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected HtmlInputText txtQuotaScore;
        protected HtmlInputText txtPhone;
        protected HtmlInputText txtQQ;
        protected CheckBox cbIsEnabled;
        protected Button btnSubmit;

        /// <summary>
        /// 站点根路径
        /// </summary>
        private const string AdminForumPath = "/";

        protected void Page_Load(object sender, EventArgs e)
        {

        }



        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string account = txtUserName.Value;
            string password = txtPassword.Value;
            string operatePassword = txtOperatePassword.Value;


            DateTime regDate = DateTime.Now;
            // New operators are saved with no authority value.
            string authority = null;
            bool enabled = cbIsEnabled.Checked;
            string ip = Request.UserHostAddress;

            // 验证额度
            string score = txtQuotaScore.Value;

            long quotaScore = 0;
            // TryParse fails on empty, non-numeric or out-of-range text. Negative values are also
            // rejected, for example "-5" parses to -5 and is refused, while "0" is accepted.
            if (!long.TryParse(score, out quotaScore) || quotaScore < 0)
            {
                MessageBox.Show(this, Resources.Msg.QPMsg_ProxyAddR11);
                return;
            }

            string qq = txtQQ.Value;
            string phone = txtPhone.Value;
            ObteVel.Model.Operator model = new ObteVel.Model.Operator();
            // The new operator is owned by the proxy that is currently logged in.
            model.ProxyId = Proxy.ProxyID;
            model.Account = account;
            // Only the hashed forms of the login and operate passwords are stored in the model.
            model.Password = TextEncrypt.MD5EncryptPassword(password);
            model.OperatePassword = TextEncrypt.MD5EncryptPassword(operatePassword);
            model.RegDate = regDate;
            model.Authority = authority;
            model.IsEnabled = enabled;
            model.QuotaScore = quotaScore;
            model.QQ = qq;
            // The value typed in the phone box is stored in the WeChat property.
            model.WeChat = phone;
            int result = new ObteVel.BLL.Operator().Add(model, ip);
            // Add returning 0 is taken to mean the account name is already in use.
            if (result == 0)
            {
                MessageBox.Show(this, Resources.Msg.QPMsg_ExistAccount);
                return;
            }
            // With AdminForumPath "/", this redirects to "/SysRoot/ProxyOperatorManage.aspx".
            MessageBox.ShowAndRedirect(this, Resources.Msg.QPMsg_OperBasicSuccess, AdminForumPath + "SysRoot/ProxyOperatorManage.aspx");
        }
    }
}
