/*
 * Shows one member's details and saves changes to them. On the first load, Page_Load takes a
 * numeric id from the query string, keeps it in btnSubmit.CommandArgument and fills the form
 * through BindUserInfo. On submit, btnSubmit_Click reads the id back from that argument and hashes
 * any passwords that are not blank. It resolves the optional owning proxy ID and calls
 * ModifyMemberToGameUser. A non-zero result shows a refusal and writes the request details to the
 * error log.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class MemberEdit : AdminBase
    {
        /// <summary>
        /// Shared instance used by BindUserInfo; btnSubmit_Click creates its own Members object
        /// instead.
        /// </summary>
        private ObteVel.BLL.Members MemberBLL = new ObteVel.BLL.Members();

        protected void Page_Load(object sender, EventArgs e)
        {
            //会员帐号
            int userid = 0;
            string id = Request.QueryString["id"];
            // A missing or non-numeric id on the first load redirects with endResponse true, so
            // nothing after runs; on a postback userid stays 0 and the id comes from
            // CommandArgument instead.
            if (PageValidate.IsNumber(id))
            {
                userid = Convert.ToInt32(id);
            }
            else
            {
                if (!IsPostBack)
                {
                    Response.Redirect("MemberManage.aspx", true);
                }
            }

            //判断是否页面第一次加载，且参数不为空，库已经查询
            if (!IsPostBack && string.IsNullOrEmpty(id) == false)
            {
                //查找当前代理下指定id用户
                btnSubmit.CommandArgument = userid.ToString();
                // Button.CommandArgument is kept in view state, so the id set above survives to
                // the click handler without re-reading the query string.
                BindUserInfo(userid);
            }
        }

        /// <summary>
        /// 确认提交
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string message = "";
            string strPassword = "";
            string strBankPassword = "";
            string nickName = "", strPhone = "", strQQ = "";


            // A blank bank password is passed on as an empty string rather than as the hash of an
            // empty string; the login password below is treated the same way.
            if (txtBankPassword.Value.Trim() != "")
            {
                strBankPassword = ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(txtBankPassword.Value.Trim());
            }

            strPassword = txtPassword.Value.Trim();
            if (txtPassword.Value.Trim() != "" && strPassword != "")
                strPassword = ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(txtPassword.Value.Trim());

            // Null values from the inputs become empty strings, so the modify call always gets
            // non-null text.
            nickName = (txtRealName.Value == null) ? "" : txtRealName.Value.Trim();
            strPhone = (txtPhone.Value == null) ? "" : txtPhone.Value.Trim();
            strQQ = (txtQQ.Value == null) ? "" : txtQQ.Value.Trim();

            string belongsProxyId = txtBelongsProxyId.Value.Trim();

            //查询该代理ID是否存在
            int belongsProxyIndex = 0;
            // A blank box leaves belongsProxyIndex at 0. Any other text is looked up by ID. An
            // unknown ID clears and focuses the box and adds a message, which stops the submit
            // below.
            if (!string.IsNullOrEmpty(belongsProxyId))
            {
                ObteVel.BLL.ProxyInfo proxyBll = new ObteVel.BLL.ProxyInfo();
                ObteVel.Model.ProxyInfo belongsModel = proxyBll.GetModel(belongsProxyId);
                if (belongsModel == null)
                {
                    message += "该ID不存在！\\n";
                    txtBelongsProxyId.Value = "";
                    txtBelongsProxyId.Focus();
                }
                else
                    belongsProxyIndex = belongsModel.ProxyID;
            }


            if (message != "")
            {
                MessageBox.Show(this, message);
                return;
            }
            // The member id comes from the argument stored at first load, not from the current
            // query string.
            int userid = Convert.ToInt32(btnSubmit.CommandArgument);

            ObteVel.BLL.Members m_MemberBLL = new ObteVel.BLL.Members();
            // The operating proxy's ID is passed first, followed by the member id, the new values,
            // the resolved proxy index, the caller's IP and the operator account.
            int result = m_MemberBLL.ModifyMemberToGameUser(Proxy.ProxyID, userid, strPassword, nickName, strPhone, strQQ, belongsProxyIndex, Request.UserHostAddress, Proxy.account, strBankPassword);
            switch (result)
            {
                case 0: //成功
                    MessageBox.ShowAndRedirect(this, "设置会员信息成功", "MemberManage.aspx");
                    break;
                default:
                    MessageBox.Show(this, "您不能修改当前用户！");
                    // The password is logged as asterisks, so neither the plain text nor the hash
                    // reaches the log.
                    ObteVel.Common.LogHelper.Log().ErrorFormat("\r请求URL:{0}\r操作ID:{1}\r会员ID:{2}\r密码:{3}\r昵称:{4}\r电话:{5}\r手机号:{6}\r归属代理ID:{7}\r操作ip:{8}\r", Request.RawUrl, Proxy.ProxyID, userid, "******", nickName, strPhone, strQQ, belongsProxyIndex, Request.UserHostAddress);
                    break;
            }
        }

        #region 初始化用户信息
        /// <summary>
        /// 初始化用户信息
        /// </summary>
        protected void BindUserInfo(int userid)
        {
            // With no Proxy, nothing is bound and the form stays empty.
            if (Proxy != null)
            {
                // The query is scoped to the current proxy's ID together with the user id, and
                // only the first returned row is used; if no row comes back, the controls keep
                // their defaults.
                DataSet ds = MemberBLL.GetMemberList(Proxy.ProxyID, null, userid,1, 1, 0, 0, -1, null);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    this.txtUserName.Value = dr["UserName"].ToString();
                    this.txtRealName.Value = (dr["NickName"] == DBNull.Value) ? "" : dr["NickName"].ToString();
                     this.txtPhone.Value=(dr["Phone"] == DBNull.Value) ? "" : dr["Phone"].ToString();
                    this.txtQQ.Value = (dr["Qq"] == DBNull.Value) ? "" : dr["Qq"].ToString();
                    // This column has no DBNull check; DBNull.ToString() yields an empty string,
                    // so a null value shows blank.
                    this.txtBelongsProxyId.Value = dr["BelongProxyID"].ToString();
                    this.ltRecommendUserName.Text = (dr["Proxy"] == DBNull.Value) ? "" : dr["Proxy"].ToString();
                    this.ltTotalWin.Text = (dr["TotalWin"] == DBNull.Value) ? "" : dr["TotalWin"].ToString();
                    this.ltTax.Text = (dr["TotalDraw"] == DBNull.Value) ? "" : dr["TotalDraw"].ToString();
                    this.ltUpScore.Text=(dr["TotalTurnin"] == DBNull.Value) ? "" : dr["TotalTurnin"].ToString();
                    this.ltDownScore.Text = (dr["TotalTurnOut"] == DBNull.Value) ? "" : dr["TotalTurnOut"].ToString();
                    this.ltScore.Text = (dr["Score"] == DBNull.Value) ? "" : dr["Score"].ToString();
                    // Status "1" shows 正常 (normal), any other non-null value shows 禁止登录 (login
                    // forbidden), and null shows nothing.
                    this.ltUserStatus.Text = (dr["Status"] == DBNull.Value) ? "" : (dr["Status"].ToString() == "1" ? "正常" : "禁止登录");
                    this.ltRegisterDate.Text=(dr["RegisterDate"] == DBNull.Value) ? "" : dr["RegisterDate"].ToString();
                }
            }
        }
        #endregion
    }
}
