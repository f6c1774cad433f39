/*
 * Shows and updates one member for the logged-in proxy. On first load, Page_Load takes uid from
 * the query string, keeps it in the submit button's CommandArgument, and BindUserInfo fills the
 * inputs and read-only literals. On submit, blank password fields stay empty instead of being
 * hashed, and a typed owning-proxy account is resolved to its ID. ModifyMemberToGameUser then
 * applies the change: 5 means success, 1 means the member is missing or not a direct member, and
 * any other value is reported as a database failure.
 */
namespace ObteVel.ProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using ObteVel.Common;
    using ObteVel.Common.DEncrypt;
    using ObteVel.Model;
    using ObteVel.ProxyWeb.Public;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class MemberEdit : AdminBase
    {
        private ObteVel.BLL.Members bllmember = new ObteVel.BLL.Members();
        protected HtmlForm form1;
        protected HtmlHead Head1;
        protected Button btnSubmit;
        protected HtmlInputText txtBankPassword;
        protected HtmlInputText txtBelongsProxyId;
        protected HtmlInputText txtPassword;
        protected HtmlInputText txtPhone;
        protected HtmlInputText txtQQ;
        protected HtmlInputText txtRealName;
        protected HtmlInputText txtUserName;
        protected Literal ltDownScore;
        protected Literal ltRecommendUserName;
        protected Literal ltRegisterDate;
        protected Literal ltScore;
        protected Literal ltTax;
        protected Literal ltTotalWin;
        protected Literal ltUpScore;
        protected Literal ltUserStatus;

        protected void BindUserInfo(int userid)
        {
            // The query is scoped to the current proxy and this user ID and asks for the range 1
            // to 1. Only row 0 is read, and an empty result leaves the form blank.
            DataSet memberList = this.bllmember.GetMemberList(base.Proxy.ProxyID, null, userid, 1, 1, 0, 0, -1, null);
            if (memberList.Tables[0].Rows.Count > 0)
            {
                DataRow row = memberList.Tables[0].Rows[0];
                this.txtUserName.Value = row["UserName"].ToString();
                this.txtRealName.Value = row["RealName"].ToString();
                this.txtQQ.Value = row["IM"].ToString();
                this.txtPhone.Value = row["Cellphone"].ToString();
                this.txtBelongsProxyId.Value = row["Proxy"].ToString();
                this.ltRecommendUserName.Text = row["RecommendUserName"].ToString();
                this.ltDownScore.Text = row["DownScore"].ToString();
                this.ltScore.Text = row["Score"].ToString();
                this.ltTax.Text = row["Tax"].ToString();
                this.ltTotalWin.Text = row["TotalWin"].ToString();
                this.ltUpScore.Text = row["UpScore"].ToString();
                // Disabled equal to "0" shows 可用 (available); any other value shows 不可用
                // (unavailable).
                this.ltUserStatus.Text = row["Disabled"].ToString() == "0" ? "可用" : "不可用";
                this.ltRegisterDate.Text = row["RegisterDate"].ToString();
            }
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string returnStr = "";
            string mName = this.txtUserName.Value.Trim();
            // When a password box is left blank, an empty string is what the update receives in
            // place of a hash.
            string mPWD = "";
            string mPayPwd = string.Empty;
            string mRealName = this.txtRealName.Value.Trim();
            string mTel = this.txtPhone.Value.Trim();
            string mQQ = this.txtQQ.Value.Trim();
            string mBelongsProxyAccount = this.txtBelongsProxyId.Value.Trim();
            string mCreateIP = base.Request.UserHostAddress;
            if (this.txtPassword.Value.Trim() != "")
            {
                mPWD = TextEncrypt.MD5EncryptPassword(this.txtPassword.Value.Trim());
            }
            if (this.txtBankPassword.Value.Trim() != "")
            {
                mPayPwd = TextEncrypt.MD5EncryptPassword(this.txtBankPassword.Value.Trim());
            }

            ObteVel.BLL.ProxyInfo bllProxy = new ObteVel.BLL.ProxyInfo();
            int mBelongsProxyId = 0;
            // A blank proxy account leaves mBelongsProxyId at 0. An unknown account adds an error
            // line, clears and focuses the box, and blocks the update.
            if (!string.IsNullOrEmpty(mBelongsProxyAccount))
            {
                ObteVel.Model.ProxyInfo proxyModel = bllProxy.GetModel(mBelongsProxyAccount);
                if (proxyModel == null)
                {
                    returnStr = returnStr + "代理账号不存在！" + @"\n";
                    this.txtBelongsProxyId.Value = "";
                    this.txtBelongsProxyId.Focus();
                }
                else
                {
                    mBelongsProxyId = proxyModel.ProxyID;
                }
            }
            if (returnStr != "")
            {
                MessageBox.Show(this, returnStr);
            }
            else
            {
                // CommandArgument was set in Page_Load and is carried to this postback in view
                // state.
                int userId = Convert.ToInt32(this.btnSubmit.CommandArgument);
                ObteVel.BLL.Members members = new ObteVel.BLL.Members();
                switch (members.ModifyMemberToGameUser(base.Proxy.ProxyID, userId, mPWD, mRealName, mTel, mQQ, mBelongsProxyId, mCreateIP, base.Proxy.account, mPayPwd))
                {
                    case 5:
                        MessageBox.ShowAndRedirect(this, "会员信息提交成功！", "/SysRoot/Members.aspx");
                        return;

                    case 1:
                        MessageBox.Show(this, "会员不存在或者不是直属会员！");
                        return;
                }
                MessageBox.Show(this, "数据库操作操作失败");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {

                int userId = 0;

                string uid = base.Request.QueryString["uid"];
                // Redirect with endResponse true ends the request, so a missing uid never reaches
                // BindUserInfo. A non-numeric uid falls through with userId 0 and no
                // CommandArgument.
                if (string.IsNullOrEmpty(uid))
                {
                    base.Response.Redirect("Index.aspx", true);
                }
                if (PageValidate.IsNumber(uid))
                {
                    userId = Convert.ToInt32(uid);
                    this.btnSubmit.CommandArgument = userId.ToString();
                }
                this.BindUserInfo(userId);
            }
        }
    }
}
