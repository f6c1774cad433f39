/*
 * Creates a new operator account under the logged-in proxy from the form fields. The submit
 * handler validates the quota, hashes both passwords, builds the model and passes it with the
 * client IP to the business layer's Add. It then reports a duplicate account or redirects to the
 * operator list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObteVel.BLL;
using ObteVel.Model;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;

namespace ObteVel.ProxyWeb.SysRoot
{
    /// <summary>
    /// 代理后台 添加客服
    /// </summary>
    public partial class ProxyOperatorAdd : ObteVel.ProxyWeb.Public.AdminBase
    {
        #region 加载

        /// <summary>
        /// 加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        #endregion

        #region 自定方法

        /// <summary>
        /// 确定提交
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string userName = txtUserName.Value;
            string pwd = txtPassword.Value;
            string operatePwd = txtOperatePassword.Value;
            string qq = txtQQ.Value;
            string phone = txtPhone.Value;
            DateTime regTime = System.DateTime.Now;
            string authority = null;
            bool isEnabled = cbIsEnabled.Checked;
            string regIp = Request.UserHostAddress;
            string quota = txtQuotaScore.Value;
            // The quota must parse as a 64-bit integer and be zero or more: "abc" or an empty box
            // fails TryParse, "-5" parses but is rejected below, and "0" is accepted.
            long quotaScore = 0;
            if (!Int64.TryParse(quota, out quotaScore))
            {
                MessageBox.Show(this, "限额填写错误！");
                return;
            }
            if (quotaScore < 0)
            {
                MessageBox.Show(this, "限额填写错误！");
                return;
            }
            Model.Operator model = new Model.Operator();
            // The new operator is tied to the proxy that is logged in, not to any value taken from
            // the form or URL.
            model.ProxyId = Proxy.ProxyID;
            model.Account = userName;
            // The model receives only the MD5EncryptPassword result of each typed password, not
            // the typed text.
            model.Password = TextEncrypt.MD5EncryptPassword(pwd);
            model.OperatePassword = TextEncrypt.MD5EncryptPassword(operatePwd);
            model.QQ = qq;
            // The phone box is stored in the WeChat field.
            model.WeChat = phone;
            model.RegDate = regTime;
            model.Authority = authority;
            model.IsEnabled = isEnabled;
            model.QuotaScore = quotaScore;
            BLL.Operator bllOperator = new BLL.Operator();
            int result = bllOperator.Add(model, regIp);
            // Add returning 0 means the account already exists; every other value is treated as
            // success.
            switch (result)
            {
                case 0:
                    MessageBox.Show(this, "客服账号已存在！");
                    break;
                default:
                    MessageBox.ShowAndRedirect(this, "客服添加成功！", "/SysRoot/ProxyOperatorManage.aspx");
                    break;
            }
        }
        #endregion
    }//class_end
}
