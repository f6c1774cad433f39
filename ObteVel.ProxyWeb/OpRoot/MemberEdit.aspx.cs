/*
 * Lets a proxy view and edit one member, identified by the uid query string. On first load the id
 * is kept in the submit button's CommandArgument, and BindUserInfo fills the form from
 * BLL.Members.GetMemberList. On submit the handler reads that id back and checks the optional new
 * owning proxy account. It then calls ModifyMemberToGameUser and reports the status code.
 */
using ObteVel.BLL;
using ObteVel.Model;
using ObteVel.Common.DEncrypt;
using ObteVel.Common;
using ObteVel.ProxyWeb.Public;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace ObteVel.ProxyWeb.OpRoot
{
    public partial class MemberEdit : OpAdminBase
    {
        /// <summary>
        /// Used by BindUserInfo; the submit handler creates its own instance.
        /// </summary>
        BLL.Members bllmember = new BLL.Members();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                int userid = 0;
                string paramid = Request.QueryString["uid"];
                // A missing uid redirects to main.aspx and ends the response.
                if (string.IsNullOrEmpty(paramid))
                    Response.Redirect("main.aspx", true);
                // The id goes into CommandArgument because that property is kept in view state and
                // is still there on the submit postback. A non-numeric uid leaves userid at 0.
                if (PageValidate.IsNumber(paramid))
                {
                    userid = Convert.ToInt32(paramid);
                    btnSubmit.CommandArgument = userid.ToString();

                }
                BindUserInfo(userid);
            }
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string resultMsg = "";
            string username = txtUserName.Value.Trim();
            string password = "";
            string bankpassword = string.Empty;
            string realname = txtRealName.Value.Trim();
            string phone = txtPhone.Value.Trim();
            string qq = txtQQ.Value.Trim();
            string belongsproxyid = txtBelongsProxyId.Value.Trim();
            string ip = Request.UserHostAddress;
            // A blank password or bank password is passed as an empty string instead of a hash.
            if (txtPassword.Value.Trim() != "")
            {
                password = TextEncrypt.MD5EncryptPassword(txtPassword.Value.Trim());
            }
            if (txtBankPassword.Value.Trim() != "")
            {
                bankpassword = TextEncrypt.MD5EncryptPassword(txtBankPassword.Value.Trim());
            }
            BLL.ProxyInfo bll = new BLL.ProxyInfo();
            int NewProxyId = 0;
            // A blank proxy account leaves NewProxyId at 0. A given account must exist; otherwise
            // the box is cleared and focused, and the handler returns before any update.
            if (!string.IsNullOrEmpty(belongsproxyid))
            {
                var pmodel = bll.GetModel(belongsproxyid);
                if (pmodel == null)
                {
                    resultMsg += "代理账号不存在！\\n";
                    txtBelongsProxyId.Value = "";
                    txtBelongsProxyId.Focus();
                }
                else
                {
                    NewProxyId = pmodel.ProxyID;
                }
            }
            if (resultMsg != "")
            {
                MessageBox.Show(this, resultMsg);
                return;
            }
            int userId = Convert.ToInt32(btnSubmit.CommandArgument);


            BLL.Members MemberInfobll = new BLL.Members();

            var status = MemberInfobll.ModifyMemberToGameUser(Proxy.ProxyID, userId, password, realname, phone, qq, NewProxyId, ip, Proxy.Account,bankpassword);
            // Status 5 is success, and 1 means the member was not found or the proxy has no rights
            // over it. Any other value is logged.
            switch (status)
            {
                case 5:
                    MessageBox.ShowAndRedirect(this, "会员信息提交成功！", "/SysRoot/Members.aspx");
                    break;
                case 1:
                    MessageBox.Show(this, "不存在的会员或者当前代理不为一级代理且不是直属会员！");
                    break;
                default:
                    MessageBox.Show(this, "数据库操作操作失败");
                    // The log shows "******" in place of the password when one was entered and
                    // leaves out the bank password.
                    LogHelper.Log().ErrorFormat("{0} 数据库操作失败,方法：BLL.Members.ModifyMemberToGameUser(ProxyID,userid, password, realName, phone, qq, NewProxyId, ip);参数: {1},{2},{3},{4},{5},{6},{7},{8}!", Request.RawUrl, Proxy.ProxyID, userId, password == "" ? "" : "******", realname, phone, qq, NewProxyId, ip);
                    break;
            }
        }

        protected void BindUserInfo(int userid)
        {
            // The query is scoped to the current proxy's ProxyID; when it returns no row, the form
            // stays empty.
            DataSet ds = bllmember.GetMemberList(Proxy.ProxyID, null, userid, 1, 1, 0, 0, -1);
            if (ds.Tables[0].Rows.Count > 0)
            {
                var dr = ds.Tables[0].Rows[0];

                txtUserName.Value = dr["UserName"].ToString();
                txtRealName.Value = dr["RealName"].ToString();
                txtQQ.Value = dr["IM"].ToString();
                txtPhone.Value = dr["Cellphone"].ToString();
                txtBelongsProxyId.Value = dr["Proxy"].ToString();
                ltRecommendUserName.Text = dr["RecommendUserName"].ToString();
                ltDownScore.Text = dr["DownScore"].ToString();
                ltScore.Text = dr["Score"].ToString();
                ltTax.Text = dr["Tax"].ToString();
                ltTotalWin.Text = dr["TotalWin"].ToString();
                ltUpScore.Text = dr["UpScore"].ToString();
                // A Disabled value of "0" shows as 可用 (usable); any other value shows 不可用.
                ltUserStatus.Text = dr["Disabled"].ToString() == "0" ? "可用" : "不可用";
                ltRegisterDate.Text = dr["RegisterDate"].ToString();
            }
        }
    }
}
