/*
 * Edits an existing game member belonging to the signed-in proxy. On the first GET the page reads
 * the userid query value and stores it in the submit button's CommandArgument, so it survives the
 * postback in view state, then fills the form through BindUserInfo. On submit, the handler
 * transforms any newly entered passwords and resolves an optional new parent proxy. It passes
 * everything to ModifyMemberToGameUser and turns the result code into a message, logging
 * unexpected codes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObteVel.Common;
using ObteVel.Model;
using ObteVel.BLL;

namespace ObteVel.QPProxyWeb.OpRoot
{
    public partial class MemberEdit : OpAdminBase
    {
        /// <summary>
        /// Used by BindUserInfo when the page first loads; the submit handler builds its own
        /// instance.
        /// </summary>
        private BLL.Members memberBLL = new BLL.Members();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                int userId = 0;
                string userid = Request.QueryString["userid"];
                if (string.IsNullOrEmpty(userid))
                {
                    // A redirect with endResponse set to true stops the request here, so the code
                    // below never sees a missing id.
                    Response.Redirect("/ErrorPage.aspx", true);
                }
                // A non-numeric id leaves userId at 0 and CommandArgument unset, and the form is
                // still bound with id 0.
                if (PageValidate.IsNumber(userid))
                {
                    userId = System.Convert.ToInt32(userid);
                    btnSubmit.CommandArgument = userId.ToString();
                }
                BindUserInfo(userId);
            }
        }

        /// <summary>
        /// 提交修改
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string msg = "";
            string password = "";   //用户密码
            string bankPassword = string.Empty;
            string realName = txtRealName.Value.Trim();
            string phone = txtPhone.Value.Trim(); //联系电话
            string qq = txtQQ.Value.Trim();      //qq
            /*代理商Id*/
            string belongsProxyId = txtBelongsProxyId.Value.Trim();
            string regIP = Request.UserHostAddress;//IP地址
            // Blank password fields stay empty strings and are passed on untransformed; only
            // non-blank input goes through MD5EncryptPassword.
            if (txtPassword.Value.Trim() != "")
            {
                password = ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(txtPassword.Value.Trim());
            }
            if (txtBankPassword.Value.Trim() != "")
            {
                bankPassword = ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(txtBankPassword.Value.Trim());
            }
            ObteVel.BLL.ProxyInfo proxyBLL = new ObteVel.BLL.ProxyInfo();
            int proxyId = 0;
            ObteVel.Model.ProxyInfo proxyModel = null;
            // A blank parent field keeps proxyId at 0. A non-blank one must resolve through
            // GetModel, or the edit is abandoned with a message and the field is cleared and
            // focused.
            if (!string.IsNullOrEmpty(belongsProxyId))
            {
                proxyModel = proxyBLL.GetModel(belongsProxyId);
                if (proxyModel == null)
                {
                    msg += "<br>" + "指定的上级代理不存在！<br>";
                    txtBelongsProxyId.Value = "";
                    txtBelongsProxyId.Focus();
                }
                else
                {
                    proxyId = proxyModel.ProxyID;
                }
            }
            if (msg != "")
            {
                MessageBox.Show(this, msg);
                return;
            }
            /*游戏数据库：账号ID*/
            int userId = System.Convert.ToInt32(btnSubmit.CommandArgument);

            BLL.Members memberBLL = new BLL.Members();
            //修改会员信息
            int resultCode = memberBLL.ModifyMemberToGameUser(Proxy.ProxyID, userId, password, realName, phone, qq, proxyId, regIP, Proxy.Account, bankPassword);

            // Only 5 means success. A 1 reports a game-server login failure, and every other code,
            // such as 0, shows a generic failure and logs the submitted values, passwords
            // excluded.
            switch (resultCode)
            {
                case 1:
                    MessageBox.Show(this, "登陆游戏服务器失败，请检查代理商账户和玩家账号！ ");
                    break;
                case 5:
                    MessageBox.ShowAndRedirect(this, "修改成功！", "Members.aspx");
                    break;
                default:
                    MessageBox.Show(this, "修改失败，请重新尝试！");
                    LogHelper.Log().ErrorFormat("修改会员失败：url={0}, proxyId={1}, userId={2}, realName={3}, phone={4}, qq={5}, belongsProxyId={6}, ip={7}",
                        Request.RawUrl, Proxy.ProxyID, userId, realName, phone, qq, proxyId, regIP);
                    break;
            }
        }


        /// <summary>
        /// 绑定用户信息
        /// </summary>
        protected void BindUserInfo(int userid)
        {
            #region

            // Only the first returned row is used; if none come back, the controls keep their
            // markup values.
            DataSet ds = memberBLL.GetMemberList(Proxy.ProxyID, null, userid,
                1, 1, 0, 0, -1, null);

            if (ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                txtUserName.Value = dr["userid"].ToString();
                txtRealName.Value = dr["NickName"].ToString();
                txtQQ.Value = dr["qq"].ToString();
                txtPhone.Value = dr["telephone"].ToString();
                ltTax.Text = dr["Revenue"].ToString();
                ltUpScore.Text = dr["ToUpScore"].ToString();
                txtBelongsProxyId.Value = dr["ProxyID"].ToString();
                ltRecommendUserName.Text = dr["userid"].ToString();
                ltDownScore.Text = dr["InsureScore"].ToString();
                ltTotalWin.Text = dr["TotalWin"].ToString();
                ltScore.Text = dr["Score"].ToString();
                // Status 0 displays as enabled, and any other value, including an empty one,
                // displays as disabled.
                ltUserStatus.Text = dr["Status"].ToString() == "0" ? "启用" : "禁用";
                ltRegisterDate.Text = dr["RegisterDate"].ToString();
            }
            #endregion
        }
    }
}
