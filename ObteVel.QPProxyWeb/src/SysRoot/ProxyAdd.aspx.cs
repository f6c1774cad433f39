/*
 * Handles the form the signed-in proxy uses to create a subordinate proxy account. On submit, the
 * handler reads and trims each field, hashes the password with TextEncrypt.MD5EncryptPassword, and
 * rejects a profit proportion above the caller's own. It then calls ProxyInfo.Add with the
 * logged-in proxy as parent. The integer Add returns picks the message: 1 and 2 report
 * referral-code problems, and any other value reports success and redirects to ProxyManage.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;
using ObteVel.Model;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyAdd : AdminBase
    {
        /// <summary>
        /// Business-layer object this page instance uses for proxy data access.
        /// </summary>
        private ObteVel.BLL.ProxyInfo bll = new ObteVel.BLL.ProxyInfo();
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                string userName = txtUserName.Value.Trim();

                string pwd = TextEncrypt.MD5EncryptPassword(txtPassword.Value.Trim());
                string realName = txtRealName.Value.Trim();
                string phone = txtPhone.Value.Trim();
                string qq = txtQQ.Value.Trim();
                string profitProportion = txtProfitProportion.Value.Trim();
                int reMemberCount = 0;
                // The logged-in proxy becomes the parent of the new account.
                int parentProxyId = Proxy.ProxyID;

                string regIp = Request.UserHostAddress;

                #region 增加验证盈利所占比
                string message = string.Empty;

                // Only a value strictly above the caller's own proportion is rejected: with a
                // caller at 30, an entry of 30 passes and 31 fails. Non-numeric input throws here
                // and is handled by the catch below.
                if (Convert.ToInt32(profitProportion) > Proxy.ProfitProportion)
                {
                    message += "盈利所占比必须小于您的比例！<br />";
                }

                if (message != "")
                {
                    txtProfitProportion.Value = "";
                    txtProfitProportion.Focus();
                    MessageBox.Show(this, message);
                    return;
                } 

                #endregion
                bll.GetModel(Proxy.ProxyID);

                // The checkbox is mapped to 1 when ticked and 0 otherwise before being passed to
                // Add.
                int authority = cbAuthority.Checked ? 1 : 0;
                int ret = bll.Add(userName, pwd, realName, phone, qq, 0, reMemberCount, parentProxyId, regIp, authority, Convert.ToInt32(profitProportion));

                // A return of 1 means a wrong referral code and 2 a frozen one; any other value is
                // treated as success.
                switch (ret)
                {
                    case 1:
                        MessageBox.Show(this, "代理商推荐码错误！");
                        break;
                    case 2:
                        MessageBox.Show(this, "代理商推荐码冻结,该代理商已停止运作！");
                        break;
                    default:
                        MessageBox.ShowAndRedirect(this, "添加代理商成功！", "ProxyManage.aspx");
                        break;
                }
            }
            catch (Exception ex)
            {

                // Any exception, including a failed parse of the proportion, is shown to the user
                // as its message.
                ObteVel.Common.MessageBox.Show(this, ex.Message.ToString());
            }
        }
    }
}
