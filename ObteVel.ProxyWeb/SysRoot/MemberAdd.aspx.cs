/*
 * Creates a game member under the logged-in proxy. Form values are trimmed, the password is
 * MD5-hashed through TextEncrypt, and the name is checked against proxy accounts before
 * Members.AddMemberToGameUser does the insert. Its result picks the message: 0 means failure, 1
 * means a duplicate account, and any other value means success. On success, proxy permissions are
 * reloaded and the browser goes to the member list.
 */
namespace ObteVel.ProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using ObteVel.Common;
    using ObteVel.Common.DEncrypt;
    using ObteVel.Model;
    using ObteVel.ProxyWeb.Public;
    using System;
    using System.Runtime.CompilerServices;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class MemberAdd : AdminBase
    {
        protected HtmlForm form1;
        protected Button btnSubmit;
        protected RequiredFieldValidator rfvPassword;
        protected RequiredFieldValidator rfvUserName;
        protected RegularExpressionValidator revUserName;
        protected HtmlInputText txtPassword;
        protected HtmlInputText txtPhone;
        protected HtmlInputText txtQQ;
        protected HtmlInputText txtRealName;
        protected HtmlInputText txtUserName;

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string returnStr = "";
            string mName = this.txtUserName.Value.Trim();
            string mPWD = TextEncrypt.MD5EncryptPassword(this.txtPassword.Value.Trim());
            string mRealName = this.txtRealName.Value.Trim();
            string mTel = this.txtPhone.Value.Trim();
            string mQQ = this.txtQQ.Value.Trim();
            // Sex is 1 only when the posted "sex" field is exactly "1"; a missing or different
            // value gives 0.
            int mSex = (base.Request["sex"] == "1") ? 1 : 0;
            string mCreateIP = base.Request.UserHostAddress;
            ObteVel.BLL.ProxyInfo bllProxy = new ObteVel.BLL.ProxyInfo();
            // The proxy is reloaded from storage by the session ProxyID, and its ProxyID is what
            // gets passed to the insert.
            ObteVel.Model.ProxyInfo proxyModel = bllProxy.GetModel(base.Proxy.ProxyID);
            if (returnStr != "")
            {
                MessageBox.Show(this, returnStr);
            }
            else
            {
                ObteVel.BLL.Members members = new ObteVel.BLL.Members();
                int result = 0;
                // This lookup uses ProxyInfo.GetModel(string), so it matches proxy accounts. A
                // clash with an existing member comes back as result 1 instead.
                if (bllProxy.GetModel(mName) != null)
                {
                    MessageBox.Show(this, "会员账号已存在！");
                }
                else
                {
                    try
                    {
                        // base.Proxy.account is passed twice, third and tenth, along with the
                        // value of GameRequest.GetNetworkMAC(). A null proxyModel would throw here
                        // and be caught below.
                        result = members.AddMemberToGameUser(mName, mPWD, base.Proxy.account, mTel, mQQ, mSex, proxyModel.ProxyID, mCreateIP, mRealName, base.Proxy.account, GameRequest.GetNetworkMAC());
                        switch (result)
                        {
                            case 0:
                                MessageBox.Show(this, "会员添加失败！");
                                return;

                            case 1:
                                MessageBox.Show(this, "会员账号已存在！");
                                return;
                        }
                        // Permissions are refreshed only on the success path, before the redirect.
                        ProxyAuth.RetryGetPermission();
                        MessageBox.ShowAndRedirect(this, "会员添加成功！", "/SysRoot/Members.aspx");
                    }
                    catch (Exception exception)
                    {
                        // Any exception from the insert or the refresh is shown to the user as its
                        // raw message.
                        MessageBox.Show(this, exception.Message);
                    }
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
