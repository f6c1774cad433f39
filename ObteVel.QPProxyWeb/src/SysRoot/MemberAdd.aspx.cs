/*
 * Lets the signed-in proxy (the inherited Proxy) create a member account from the form. On submit
 * it checks the entered user name against proxy records and hashes the trimmed password with the
 * MD5 helper. It then sends every field, the caller's IP and a network MAC to
 * Members.AddMemberToGameUser. The integer it returns becomes either a redirect to
 * MemberManage.aspx or a message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class MemberAdd : AdminBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 确认提交
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string strErr = "";

            //是否代理
            int IsAgentUser = 0;
            // The Request indexer searches query string, form, cookies and server variables; only
            // the exact value "1" marks the new member as an agent, and a missing or different
            // value leaves 0.
            if (this.Request["agents"] == "1")
            {
                IsAgentUser = 1;
            }

            string registerip = Request.UserHostAddress;


            //获取推荐人ID
            ObteVel.BLL.ProxyInfo proxyBll = new ObteVel.BLL.ProxyInfo();
            // The record loaded for the current Proxy.ProxyID supplies the referrer ID passed as
            // proxyModel.ProxyID to the add call below.
            ObteVel.Model.ProxyInfo proxyModel = proxyBll.GetModel(Proxy.ProxyID);

            if (strErr != "")
            {
                MessageBox.Show(this, strErr);
                return;
            }

            string strUserName = txtUserName.Value.Trim();
            //判断当前用户是否存在
            if (proxyBll.GetModel(strUserName) != null)
            {
                MessageBox.Show(this, "此用户名已经存在，请您换一个用户名！");
                return;
            }

            // Only the MD5 hash leaves this page; the plain password is never passed on.
            string strPassWord = ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(txtPassword.Value.Trim());
            string strRealName = txtRealName.Value.Trim();
            string strPhone = txtPhone.Value.Trim();
            string strQQ = txtQQ.Value.Trim();

            //经纪人数据库处理
            ObteVel.BLL.Members memberBll = new ObteVel.BLL.Members();
            try
            {
                // Proxy.account is passed twice, in the third and tenth positions, and the
                // caller's IP comes from Request.UserHostAddress.
                int iResult = memberBll.AddMemberToGameUser(strUserName, strPassWord, Proxy.account, strPhone, strQQ, IsAgentUser, proxyModel.ProxyID, registerip,strRealName, Proxy.account, ObteVel.Common.GameRequest.GetNetworkMAC());
                // 0 shows success and redirects to the list, 1 means the name exists, and any
                // other code shows a generic failure.
                switch (iResult)
                {
                    case 0: //成功
                        MessageBox.ShowAndRedirect(this, "会员添加成功", "MemberManage.aspx");
                        break;
                    case 1:  //当前用户名已经存在
                        ObteVel.Common.MessageBox.Show(this, "此用户名已经存在，请您换一个用户名！");
                        return;
                    default:
                        MessageBox.Show(this, "会员添加失败，请重试！");
                        return;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the add call is shown to the user as its raw message.
                MessageBox.Show(this, ex.Message);
            }
        }
    }
}
