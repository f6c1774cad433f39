/*
 * Edits a lower proxy's profile and dividend proportion. Page_Load reads the pid query value and
 * keeps non-root proxies away from proxy 1. When pid names a proxy below the current one, it
 * stores the ID in the submit button's CommandArgument and shows that proxy's data through
 * BindUserInfo. On submit that stored ID is the target: the proportion is validated, the target
 * must exist, and the update runs only for a direct lower proxy, with the password masked in the
 * log.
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
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI;

    public class ProxyEdit : AdminBase
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputText txtUserName;
        protected HtmlInputText txtPassword;
        protected HtmlInputText txtRealName;
        protected RequiredFieldValidator rfvRealName;
        protected HtmlInputText txtPhone;
        protected RequiredFieldValidator rfvPhone;
        protected HtmlInputText txtQQ;
        protected HtmlInputText txtAssignProportion;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected CheckBox cbAuthority;
        protected Button btnSubmit;
        protected Literal ltScore;
        protected Literal ltMemberCount;
        protected Literal ltActiveMember;
        protected Literal ltBelongsProxy;
        protected Literal ltRegDate;
        protected Literal ltUserStatus;
        private ObteVel.BLL.ProxyInfo bllProxy = new ObteVel.BLL.ProxyInfo();

        /// <summary>
        /// Loads one proxy row through GetProxyList and copies it into the inputs and read-only
        /// literals. When no row comes back, the controls keep their current values.
        /// </summary>
        protected void BindUserInfo(int userid)
        {
            DataSet proxyList = this.bllProxy.GetProxyList(userid, null, -1, 1, 1, 0, null, -1, -1, null);
            if (proxyList.Tables[0].Rows.Count > 0)
            {
                DataRow row = proxyList.Tables[0].Rows[0];
                this.txtUserName.Value = row["account"].ToString();
                this.txtRealName.Value = row["name"].ToString();
                this.txtQQ.Value = row["qq"].ToString();
                this.txtPhone.Value = row["phone"].ToString();
                this.txtAssignProportion.Value = row["AssignProportion"].ToString();
                // Boolean columns are compared as their ToString text, so Authority must be
                // exactly "True", and a freezeState of "False" shows as usable.
                this.cbAuthority.Checked = row["Authority"].ToString() == "True";
                this.ltBelongsProxy.Text = row["BelongsAgentName"].ToString();
                this.ltMemberCount.Text = row["Members"].ToString();
                this.ltScore.Text = row["Score"].ToString();
                this.ltActiveMember.Text = row["ActiveMembers"].ToString();
                this.ltRegDate.Text = row["registerDate"].ToString();
                this.ltUserStatus.Text = (row["freezeState"].ToString() == "False") ? "可用" : "不可用";
            }
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string message = "";
            string password = "";
            string realName = this.txtRealName.Value.Trim();
            string phone = this.txtPhone.Value.Trim();
            string qq = this.txtQQ.Value.Trim();
            string assignProportionText = this.txtAssignProportion.Value.Trim();
            int assignProportion = 0;
            // Errors are appended to message rather than returned at once, so the target check
            // below still runs and every problem shows in one box.
            if (!string.IsNullOrEmpty(assignProportionText) && PageValidate.IsNumber(assignProportionText))
            {
                assignProportion = Convert.ToInt32(assignProportionText);
                // The upper bound comes from ProxyAuth.GetPermission, not from base.Proxy, and an
                // equal value passes; with an own proportion of 30, the value 30 is accepted and
                // 31 is rejected.
                ObteVel.Model.ProxyInfo permission = ProxyAuth.GetPermission();
                if (permission.assignProportion < assignProportion)
                {
                    message = message + "下级分红比例不能大于等于自己的分红比例！\\n";
                    this.txtAssignProportion.Value = "";
                    this.txtAssignProportion.Focus();
                }
                else if ((assignProportion < 0) || (assignProportion > 100))
                {
                    message = message + "分红比例范围必须是在0-100之间的整数！\\n";
                    this.txtAssignProportion.Value = "";
                    this.txtAssignProportion.Focus();
                }
            }
            else
            {
                message = message + "分红比例范围必须是在0-100之间的整数！\\n";
                this.txtAssignProportion.Value = "";
                this.txtAssignProportion.Focus();
            }
            // The target ID is the one Page_Load stored in CommandArgument, not a value read from
            // the query string on this request.
            int proxyID = Convert.ToInt32(this.btnSubmit.CommandArgument);
            if (!this.bllProxy.Exists(proxyID))
            {
                message = message + "非法操作！\\n";
            }
            if (message != "")
            {
                MessageBox.Show(this, message);
            }
            else
            {
                string ip = base.Request.UserHostAddress;
                // When the password box is blank, password stays an empty string for Update.
                if (this.txtPassword.Value.Trim() != "")
                {
                    password = TextEncrypt.MD5EncryptPassword(this.txtPassword.Value.Trim());
                }
                // Only this masked form goes to the log, so the hashed password never appears
                // there.
                string loggedPassword = (password == "") ? "" : "******";
                // Only proxy 1 may edit proxy 1. Any other proxy that tries is sent to the login
                // page, and the request ends.
                if ((base.Proxy.ProxyID != 1) && (proxyID == 1))
                {
                    base.Response.Redirect("/Login.aspx", true);
                }
                else
                {
                    // A target that is below the current proxy but not its direct child gets no
                    // update and no message.
                    if (this.bllProxy.IsDirectLowerProxy(base.Proxy.ProxyID, proxyID))
                    {
                        LogHelper.Log().InfoFormat("{0} 方法：BLL.Update(Proxy.ProxyID, password, realName, phone, qq, AssignProportion, ip);参数: {1},{2},{3},{4},{5},{6},{7}!", new object[] { base.Request.RawUrl, base.Proxy.ProxyID, loggedPassword, realName, phone, qq, assignProportion, ip });
                        int result = this.bllProxy.Update(proxyID, password, realName, phone, qq, assignProportion, ip, base.Proxy.account, this.cbAuthority.Checked ? 1 : 0, null, 0);
                        // Update reports success as 0. Any other code is shown as a database
                        // failure and logged.
                        switch (result)
                        {
                            case 0:
                                MessageBox.ShowAndRedirect(this, "代理信息修改成功！", "/SysRoot/ProxyManage.aspx");
                                return;
                        }
                        MessageBox.Show(this, "数据库操作操作失败");
                        LogHelper.Log().ErrorFormat("{0} 数据库操作失败,，错误代码：{9}方法：BLL.Update(Proxy.ProxyID, password, realName, phone, qq, AssignProportion, ip);参数: {1},{2},{3},{4},{5},{6},{7},{8}!",
                            new object[] { base.Request.RawUrl, base.Proxy.ProxyID, loggedPassword, realName, phone, qq, assignProportion, ip, result });
                    }
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.RegularExpressionValidator1.ErrorMessage = "分红比例必须为0-" + base.Proxy.assignProportion + "之间的整数";
            if (!base.IsPostBack)
            {
                int userid = 0;
                string pid = base.Request.QueryString["pid"];
                int proxyID = base.Proxy.ProxyID;
                // Convert.ToInt32 turns a missing pid into 0, so this branch is taken only when
                // pid parses to 1.
                if ((proxyID != 1) && (Convert.ToInt32(pid) == 1))
                {
                    base.Response.Redirect("/Login.aspx", true);
                }
                else
                {
                    if (string.IsNullOrEmpty(pid))
                    {
                        base.Response.Redirect("Index.aspx", true);
                    }
                    // When pid is not numeric or not below the current proxy, userid stays 0,
                    // CommandArgument stays unset, and BindUserInfo runs with 0.
                    if (PageValidate.IsNumber(pid) && this.bllProxy.IsLowerProxy(base.Proxy.ProxyID, Convert.ToInt32(pid))) // 只能查看本级及下级代理
                    {
                        userid = Convert.ToInt32(pid);
                        this.btnSubmit.CommandArgument = userid.ToString();
                    }
                    this.BindUserInfo(userid);
                }
            }
        }
    }
}
