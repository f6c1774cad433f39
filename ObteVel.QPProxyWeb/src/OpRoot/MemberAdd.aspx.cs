/*
 * Creates a new game member under the signed-in proxy from the form's fields. On submit, the
 * handler trims the inputs, transforms the password and loads the proxy record. It then refuses a
 * user name that already resolves to a proxy, calls AddMemberToGameUser and turns its result code
 * into a message, redirecting to Members.aspx on success.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObteVel.Model;
using ObteVel.BLL;
using ObteVel.Common;

namespace ObteVel.QPProxyWeb.OpRoot
{
    public partial class MemberAdd : OpAdminBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string msg = "";
            string tbUserName = txtUserName.Value.Trim();                 //用户名
            // Only the output of MD5EncryptPassword is kept, so the plain-text password is never
            // held in a variable of its own.
            string tbPassword = ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(txtPassword.Value.Trim());  //用户密码
            string realName = txtRealName.Value.Trim();                  //真实姓名
            string phone = txtPhone.Value.Trim();              //联系电话
            string tbWeiXin = txtQQ.Value.Trim();                   //微信
            // The checkbox is read from the raw form post: an unchecked box posts nothing, so the
            // lookup yields null and the flag becomes 0.
            int bindingMachines = Request["cbAgbmOption"] == "cbAgbmOption" ? 1 : 0;  //只可以绑定代理商的机器
            string regIP = Request.UserHostAddress;//IP地址
            ObteVel.BLL.ProxyInfo proxyBLL = new ObteVel.BLL.ProxyInfo();
            ObteVel.Model.ProxyInfo proxyModel = proxyBLL.GetModel(Proxy.ProxyID);
            if (msg != "")
            {
                ObteVel.Common.MessageBox.Show(this, msg);
                return;
            }

            BLL.Members memberBLL = new BLL.Members();
            int resultCode = 0;
            // A user name that GetModel finds as a proxy account is refused before any
            // registration is attempted.
            if (proxyBLL.GetModel(tbUserName) != null)
            {
                MessageBox.Show(this, "注册游戏账户失败，请检查代理商账户和玩家账号！ ");
                return;
            }
            try
            {
                //注册会员信息
                string macAddress = ObteVel.Common.GameRequest.GetNetworkMAC();
                // If proxyModel is null, reading its ProxyID throws here and the catch below shows
                // the exception's message.
                resultCode = memberBLL.AddMemberToGameUser(tbUserName, tbPassword,
                    Proxy.account, phone, tbWeiXin, bindingMachines, proxyModel.ProxyID,
                    regIP, realName, Proxy.Account, macAddress);


                // Any code other than 0 and 1 counts as success; for example, 2 refreshes the
                // proxy's permissions and redirects to the member list.
                switch (resultCode)
                {
                    case 0:
                        MessageBox.Show(this, "员工开户失败，请重新尝试！");
                        break;
                    case 1:
                        MessageBox.Show(this, "注册游戏账户失败，请检查代理商账户和玩家账号！ ");
                        break;
                    default:
                        ProxyAuth.RetryGetPermission();
                        MessageBox.ShowAndRedirect(this, "账户操作成功！", "Members.aspx");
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
