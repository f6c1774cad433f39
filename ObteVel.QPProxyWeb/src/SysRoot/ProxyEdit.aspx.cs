/*
 * Lets the signed-in proxy view and change one proxy account chosen by the ProxyID query string.
 * On first load the id is accepted only if it is numeric and IsLowerProxy places it at the
 * caller's own or a lower level. The accepted id is kept in the submit button's CommandArgument,
 * which carries it across postbacks, and BindUserInfo fills the form. On submit the handler checks
 * the profit proportion and that the account exists, then calls ProxyInfo.Update. A return of 0
 * counts as success; any other value is logged.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;
using ObteVel.Model;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyEdit : AdminBase
    {
        /// <summary>
        /// Business-layer object used by both the load and the submit paths.
        /// </summary>
        private ObteVel.BLL.ProxyInfo bll = new ObteVel.BLL.ProxyInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (string.IsNullOrEmpty(Request.QueryString["ProxyID"]))
                {
                    // The true argument ends the response at once, so the return only marks the
                    // path's end.
                    Response.Redirect("ErrorCenter.aspx?enums=LinkURLException", true);
                    return;
                }
                int proxyId = 0;
                string proxyid = Request.QueryString["ProxyID"];

                // When either check fails, proxyId stays 0, CommandArgument is left unset and
                // BindUserInfo looks up id 0.
                if (PageValidate.IsNumber(proxyid) && bll.IsLowerProxy(Proxy.ProxyID, Convert.ToInt32(proxyid)))    //代理商验证：只能查看本级及下级代理
                {
                    proxyId = Convert.ToInt32(proxyid);
                    btnSubmit.CommandArgument = proxyId.ToString();
                }
                BindUserInfo(proxyId);
            }
        }


        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // Reads the id saved at first load rather than the query string, so a postback edits
            // the account that passed the level check.
            int proxyId = Convert.ToInt32(btnSubmit.CommandArgument);

            #region 增加验证盈利所占比
            string message = "";

            int profitProportion = 0;
            string qq;
            string realName;
            string phone;
            string pwd = string.Empty;

            realName = txtRealName.Value.Trim();
            phone = txtPhone.Value.Trim();
            qq = txtQQ.Value.Trim();
            // A blank password box leaves pwd empty instead of hashing an empty string.
            if (txtPassword.Value.Trim() != "")
            {
                pwd = TextEncrypt.MD5EncryptPassword(txtPassword.Value.Trim());
            }

            string str_profitProportion = txtProfitProportion.Value.Trim();

            // Same rule as on creation: only an entry above the caller's own proportion is
            // rejected, and the box is cleared for re-entry.
            if (Proxy.ProfitProportion < Convert.ToInt32(str_profitProportion))
            {
                message += "盈利所占比必须小于您的比例！<br />";
                txtProfitProportion.Value = "";
                txtProfitProportion.Focus();
            }

            #endregion

            if (!bll.Exists(proxyId))
            {
                message += "代理商不存在！";
            }

            // Messages accumulate, so a single alert reports both a bad proportion and a missing
            // account.
            if (message != "")
            {
                MessageBox.Show(this, message);
                return;
            }

            // The parsed entry goes in the last argument; the local profitProportion is still 0 at
            // this point.
            int ret = bll.Update(proxyId, pwd, realName, phone, qq, profitProportion, Request.UserHostAddress, Proxy.account, cbAuthority.Checked ? 1 : 0, null, Convert.ToInt32(str_profitProportion));
            if (ret == 0)
            {
                MessageBox.ShowAndRedirect(this, "代理商编辑成功", "ProxyManage.aspx");
                return;
            }

            MessageBox.Show(this, "代理商编辑失败！");
            // Any new password is masked as asterisks in the log, and the return code is recorded
            // with the other inputs.
            ObteVel.Common.LogHelper.Log().ErrorFormat("代理商编辑：原界面上输入的组建号：{0}；后台ID：{1}；密码：{2}；真实姓名：{3}；电话：{4}；QQ：{5}；盈利所占比：{6}；修改IP：{7}；返回值：{8}",
            Request.RawUrl, Proxy.ProxyID, string.IsNullOrEmpty(pwd) ? string.Empty : "******", realName, phone, qq, profitProportion, Request.UserHostAddress, ret);
        }

        /// <summary>
        /// Loads at most one row from GetProxyList for the given id. If no row comes back, the
        /// method returns and every field stays blank. Otherwise the row is copied into the
        /// controls, and Authority and UserStatus show as ticked or frozen only when they equal
        /// "1".
        /// </summary>
        protected void BindUserInfo(int userid)
        {
            DataSet ds = bll.GetProxyList(userid, null, -1, 1, 1, 0, null, -1, -1, null);

            DataRow dr;

            if (ds.Tables[0].Rows.Count > 0)
            {
                dr = ds.Tables[0].Rows[0];
                txtUserName.Value = dr["WebLoginID"].ToString();
                txtRealName.Value = dr["CnName"].ToString();
            }
            else
            {
                return;
            }

            txtQQ.Value = dr["QQ"].ToString();
            txtPhone.Value = dr["Phone"].ToString();
            cbAuthority.Checked = dr["Authority"].ToString() == "1";
            txtProfitProportion.Value = dr["ProfitProportion"].ToString();
            ltBelongsProxy.Text = dr["ParentWebLoginID"].ToString();
            ltMemberCount.Text = dr["MemberCount"].ToString();
            ltScore.Text = dr["Score"].ToString();
            ltActiveMember.Text = dr["ActiveMember"].ToString();
            ltRegDate.Text = dr["RegDate"].ToString();
            ltUserStatus.Text = dr["UserStatus"].ToString() == "1" ? "冻结" : "正常";
        }
    }
}
