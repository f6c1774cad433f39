/*
 * Lets a logged-in proxy create a member account under itself. The trimmed username and password
 * are length-checked, and the name is rejected if a proxy or a member already uses it. The
 * password is then MD5-hashed and the account is created through the business layer. The returned
 * code picks an error message or, on success, refreshes permissions and redirects to the member
 * list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ObteVel.Common;

namespace ObteVel.QPProxyWeb.MSysRoot
{
    public partial class MemberAdd : MobileAdminBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The male option is preselected on the first load.
                this.sexman.Checked = true;
            }
        }

        /// <summary>
        /// 提交表单添加会员信息
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            string userName = txtUserName.Value.Trim();
            string password = txtPassword.Value.Trim();

            // The sex code is 0 when sexman is checked and 1 otherwise.
            int sex = sexman.Checked ? 0 : 1;

            string hostip = Request.UserHostAddress;

            ObteVel.BLL.ProxyInfo bllproxy = new ObteVel.BLL.ProxyInfo();
            // The proxy is loaded before validation, and its ProxyID becomes the new member's
            // parent ID.
            var modelproxy = bllproxy.GetModel(this.Proxy.ProxyID);

            // Length is measured after trimming and must be 6 to 10 characters inclusive.
            if (string.IsNullOrWhiteSpace(userName) || userName.Length < 6 || userName.Length > 10)
            {
                MessageBox.Show(this, "长度6-10位字符");
                return;
            }

            if (string.IsNullOrWhiteSpace(password) || password.Length < 5 || password.Length > 20)
            {
                MessageBox.Show(this, "密码长度要求是5到20位");
                return;
            }

            //唯一用户名检查
            if (bllproxy.GetModel(userName) != null || new ObteVel.BLL.Members().GetModel(userName) != null)
            {
                // Reached when a proxy or a member already has this name.
                ObteVel.Common.MessageBox.Show(this, "该银行账号重复，请更换一个在尝试添加");
                return;
            }

            try
            {
                // Only the MD5 hash of the trimmed password is passed on.
                string mcryptPassword = ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(password);

                BLL.Members memberBll = new BLL.Members();
         
                int result = memberBll.AddMemberToGameUser(userName, mcryptPassword, Proxy.account, string.Empty, string.Empty,
                                                      sex, modelproxy.ProxyID, hostip, string.Empty, Proxy.account,
                                                      Common.GameRequest.GetNetworkMAC());

                // A result of 0 or 1 is a failure; any other value counts as success.
                switch (result)
                {
                    case 0:
                        ObteVel.Common.MessageBox.Show(this, "系统繁忙，请住后重试");
                        break;
                    case 1:
                        {
                            ObteVel.Common.MessageBox.Show(this, "该银行账号重复，请更换一个在尝试添加");
                        }
                        break;
                    default:
                        // Permissions are re-fetched before redirecting, so the new member is
                        // reflected.
                        ProxyAuth.RetryGetPermission();
                        ObteVel.Common.MessageBox.ShowAndRedirect(this, "添加成功", "MemberManage.aspx");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from hashing or creating the account is shown to the user, and the
                // page stays open.
                ObteVel.Common.MessageBox.Show(this, ex.Message);
            }
        }


    }
}
