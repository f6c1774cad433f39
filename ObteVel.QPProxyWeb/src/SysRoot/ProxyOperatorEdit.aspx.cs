/*
 * Edits one operator of the current Proxy. On first load, Page_Load stores the numeric userid
 * query value in btnSubmit.CommandArgument and BindUserInfo fills the form. On submit,
 * btnSubmit_Click reads that id back, checks the quota, hashes any entered passwords, copies the
 * form onto the model from bll.GetModel and saves it with bll.Update.
 */
using System;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;
using ObteVel.Model;
using ObteVel.BLL;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyOperatorEdit : AdminBase
    {
        private ObteVel.BLL.Operator bll = new ObteVel.BLL.Operator();

        protected void Page_Load(object sender, EventArgs e)
        {
            int id = 0;

            // The form is bound only on the first request, so on postback the controls keep the
            // values the user submitted for the click handler to read.
            if (!Page.IsPostBack)
            {
                string userid = Request.QueryString["userid"];

                if (string.IsNullOrEmpty(userid))
                {
                    // Passing true ends the response here, so BindUserInfo is not reached without
                    // a userid.
                    Response.Redirect("ProxyIndex.aspx", true);
                }
                else if (PageValidate.IsNumber(userid))
                {
                    id = Convert.ToInt32(userid);

                    btnSubmit.CommandArgument = id.ToString();
                }

                // A non-numeric userid leaves id at 0 and CommandArgument unset, and the form is
                // then bound for id 0.
                BindUserInfo(id);
            }
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            int userId = int.Parse(btnSubmit.CommandArgument);

            string password = null;
            string operatePassword = null;
            string txt_qq = txtQQ.Value;
            string txt_weixin = txtPhone.Value;

            bool isEnabled = cbIsEnabled.Checked;
            string ip = Request.UserHostAddress;

            string quotaScore = txtQuotaScore.Value;
            long scoreQuota = 0;

            if (!long.TryParse(quotaScore, out scoreQuota))
            {
                MessageBox.Show(this, "用户积分格式不正确！");

                return;
            }

            // long.TryParse accepts negatives such as "-5", so they are rejected here with the
            // same message.
            if (scoreQuota < 0)
            {
                MessageBox.Show(this, "用户积分格式不正确！");
                return;
            }

            // A blank or whitespace-only field leaves the value null; otherwise the trimmed text
            // is hashed by TextEncrypt.MD5EncryptPassword.
            if (txtPassword.Value.Trim() != "")
            {
                password = TextEncrypt.MD5EncryptPassword(txtPassword.Value.Trim());
            }

            if (txtPassword0.Value.Trim() != "")
            {
                operatePassword = TextEncrypt.MD5EncryptPassword(txtPassword0.Value.Trim());
            }

            ObteVel.Model.Operator userInfo = bll.GetModel(userId);

            userInfo.OperatorId = userId;
            userInfo.ProxyId = Proxy.ProxyID;
            userInfo.Password = password;
            userInfo.OperatePassword = operatePassword;

            userInfo.IsEnabled = isEnabled;
            userInfo.QQ = txt_qq;
            userInfo.WeChat = txt_weixin;
            userInfo.QuotaScore = scoreQuota;

            int row = bll.Update(userInfo, ip);

            // A return of 0 from Update counts as success and redirects to the operator list; any
            // other value shows a failure message and logs the request URL.
            if (row == 0)
            {
                MessageBox.ShowAndRedirect(this, "编辑成功", "ProxyOperatorManage.aspx");
            }
            else
            {
                MessageBox.Show(this, "编辑失败！");
                LogHelper.Log().ErrorFormat("编辑操作员失败，地址：{0}", Request.RawUrl);
            }
        }

        protected void BindUserInfo(int userid)
        {
            ObteVel.Model.Operator userInfo = bll.GetModel(userid);

            // Fields are filled only when the operator exists and its ProxyId matches the current
            // Proxy.
            if (userInfo != null && userInfo.ProxyId == Proxy.ProxyID)
            {
                txtUserName.Value = userInfo.Account;
                txtQuotaScore.Value = userInfo.QuotaScore.ToString();


                txtPhone.Value = userInfo.WeChat;//微信帐号
                cbIsEnabled.Checked = userInfo.IsEnabled;
                txtQQ.Value = userInfo.QQ;
            }
        }
    }
}
