/*
 * Creates a game member under the current proxy. btnAdd_Click checks the account and password
 * lengths and rejects a name already used by a proxy or a member. It then calls
 * AddMemberToGameUser with an MD5 hash of the password and maps the returned code to a message.
 */
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.Common.BaseConfig;
using ObteVel.Common.DEncrypt;
using ObteVel.ProxyWeb.Public;
using System;
using System.Web.UI.WebControls;

namespace ObteVel.ProxyWeb.MSysRoot
{
    public partial class MemberAdd : MobileAdminBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Male is the default choice on first load.
                sexman.Checked = true;
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            string username = txtUserName.Value.Trim();
            string password = txtPassword.Value.Trim();

            // Both checks run on trimmed input: accounts need 6 to 10 characters, passwords 5 to
            // 20.
            if (string.IsNullOrWhiteSpace(username) || username.Length < 6 || username.Length > 10)
            {
                MessageBox.Show(this, "帐号填写有误！");
                return;
            }
            if (string.IsNullOrWhiteSpace(password) || password.Length < 5 || password.Length > 20)
            {
                MessageBox.Show(this, "密码填写有误！");
                return;
            }
            //性别 1-女，0-男
            short sex = sexman.Checked ? (short)0 : (short)1;
            string registerip = Request.UserHostAddress;

            ProxyInfo proxyBll = new ProxyInfo();
            var proxyInfo = proxyBll.GetModel(Proxy.ProxyID);

            ObteVel.BLL.Members member = new ObteVel.BLL.Members();
            // The name is looked up in both the proxy and the member records, so a name taken in
            // either is refused here.
            var existingProxy = proxyBll.GetModel(username);
            var existingMember = member.GetModel(username);
            if (existingProxy != null || existingMember != null)
            {
                MessageBox.Show(this, "会员账号已存在！");
                return;
            }

            int result = 0;
            try
            {
                string md5pwd = TextEncrypt.MD5EncryptPassword(password);
                result = member.AddMemberToGameUser(username, md5pwd, Proxy.account, string.Empty, string.Empty, sex, proxyInfo.ProxyID, registerip, string.Empty, Proxy.account, GameRequest.GetNetworkMAC());

                // 0 means failure and 1 a duplicate; any other value is success, after which
                // RetryGetPermission runs before redirecting to the member list.
                switch (result)
                {
                    case 0:
                        MessageBox.Show(this, "会员添加失败！");
                        break;
                    case 1:
                        MessageBox.Show(this, "会员账号已存在！");
                        break;
                    default:
                        ProxyAuth.RetryGetPermission();
                        MessageBox.ShowAndRedirect(this, "会员添加成功！", "/MSysRoot/Members.aspx");
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }
    }
}
