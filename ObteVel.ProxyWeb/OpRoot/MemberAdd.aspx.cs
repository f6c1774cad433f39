/*
 * Creates a member account under the logged-in proxy when the submit button is clicked. It sends
 * the entered fields and the hashed password to BLL.Members.AddMemberToGameUser and reports the
 * result in a message box.
 */
using ObteVel.BLL;
using ObteVel.Model;
using ObteVel.Common.DEncrypt;
using ObteVel.Common;
using ObteVel.ProxyWeb.Public;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace ObteVel.ProxyWeb.OpRoot
{
    public partial class MemberAdd : OpAdminBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string resultMsg = "";
            string username = txtUserName.Value.Trim();
            string password = TextEncrypt.MD5EncryptPassword(txtPassword.Value.Trim());
            string realname = txtRealName.Value.Trim();
            string phone = txtPhone.Value.Trim();
            string qq = txtQQ.Value.Trim();
            // Sex is 1 only when the posted value is exactly "1"; anything else, including no
            // value, gives 0.
            int sex = Request["sex"]=="1"?1:0;//性别这里默认女
            string ip = Request.UserHostAddress;

            BLL.ProxyInfo proxybll = new BLL.ProxyInfo();
            Model.ProxyInfo proxyinfo = proxybll.GetModel(Proxy.ProxyID);
            if (resultMsg != "")
            {
                MessageBox.Show(this, resultMsg);
            }
            else
            {
                BLL.Members MemberInfobll = new BLL.Members();
                int status = 0;
                // If BLL.ProxyInfo finds a record for this user name, the add is not attempted.
                if (proxybll.GetModel(username) != null)
                {
                    MessageBox.Show(this, "会员账号已存在！");

                }
                else
                {
                    status = MemberInfobll.AddMemberToGameUser(username, password, Proxy.account, phone, qq, sex, proxyinfo.ProxyID, ip, realname, Proxy.Account, GameRequest.GetNetworkMAC());
                    // Status 0 means failure and 1 means the account exists. Any other value is
                    // success, which refreshes the proxy's permission data and redirects to the
                    // members list.
                    switch (status)
                    {
                        case 0:
                            MessageBox.Show(this, "会员添加失败！");
                            break;
                        case 1:
                            MessageBox.Show(this, "会员账号已存在！");
                            break;
                        default:
                            ProxyAuth.RetryGetPermission();
                            MessageBox.ShowAndRedirect(this, "会员添加成功！", "/SysRoot/Members.aspx");
                            break;
                    }
                }
            }
        }
    }
}
