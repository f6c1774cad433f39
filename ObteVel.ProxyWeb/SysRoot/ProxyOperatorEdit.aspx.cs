/*
 * Edits an existing operator of the logged-in proxy. The first load reads the oid query value,
 * keeps it in the submit button's CommandArgument and fills the form through BindUserInfo. The
 * submit postback reads the ID back, loads the stored model, overwrites the editable fields and
 * saves through Update, whose result 0 means success.
 */
using ObteVel.Common;
using ObteVel.Common.DEncrypt;
using ObteVel.Model;
using System;
using System.Web.UI;

namespace ObteVel.ProxyWeb.SysRoot
{
    /// <summary>
    /// proxy操作
    /// </summary>
    public partial class ProxyOperatorEdit : ObteVel.ProxyWeb.Public.AdminBase
    {
        /// <summary>
        /// Used by the load-time fetch and by the submit-time fetch and update.
        /// </summary>
        BLL.Operator bllOperator = new BLL.Operator();


        /// <summary>
        /// 加载时
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                int oid = 0;
                string strOid = Request.QueryString["oid"];
                // A missing oid redirects to Index.aspx. A non-numeric oid leaves oid at 0, so
                // BindUserInfo(0) runs and CommandArgument is left unset.
                if (String.IsNullOrEmpty(strOid))
                    Response.Redirect("Index.aspx");
                if (PageValidate.IsNumber(strOid))
                {
                    oid = Convert.ToInt32(strOid);
                    // CommandArgument is kept in view state, which is how the ID survives until
                    // the submit postback.
                    btnSubmit.CommandArgument = oid.ToString();
                }
                BindUserInfo(oid);
            }
        }
        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // Parses the ID stored on the first load; the query string is not read again here.
            int operatorId = int.Parse(this.btnSubmit.CommandArgument);
            string pwd = null;
            string operatePwd = null;
            string qq = txtQQ.Value;
            string phone = txtPhone.Value;
            bool isEnabled = cbIsEnabled.Checked;
            string operateIp = Request.UserHostAddress;
            string quota = txtQuotaScore.Value;
            long quotaScore = 0;
            if (!Int64.TryParse(quota, out quotaScore))
            {
                MessageBox.Show(this, "限额填写错误！");
                return;
            }
            if (quotaScore < 0)
            {
                MessageBox.Show(this, "限额填写错误！");
                return;
            }
            // A blank password box leaves pwd or operatePwd null on the model passed to Update; a
            // filled box is trimmed and then hashed.
            if (txtPassword.Value.Trim() != "")
            {
                pwd = TextEncrypt.MD5EncryptPassword(txtPassword.Value.Trim());
            }
            if (txtPassword0.Value.Trim() != "")
            {
                operatePwd = TextEncrypt.MD5EncryptPassword(txtPassword0.Value.Trim());
            }
            // Starting from the stored record keeps the fields not set below, such as Account, as
            // they were loaded.
            Model.Operator model = bllOperator.GetModel(operatorId);
            model.OperatorId = operatorId;
            model.ProxyId = Proxy.ProxyID;
            model.Password = pwd;
            model.OperatePassword = operatePwd;
            model.QQ = qq;
            model.WeChat = phone;
            model.IsEnabled = isEnabled;
            model.QuotaScore = quotaScore;
            int result = bllOperator.Update(model, operateIp);
            // Unlike Add on the create page, here 0 is success, and any other value is logged with
            // the raw URL as a database failure.
            switch (result)
            {
                case 0:
                    MessageBox.ShowAndRedirect(this, "客服信息修改成功！", "/SysRoot/ProxyOperatorManage.aspx");
                    break;
                default:
                    MessageBox.Show(this, "数据库操作操作失败");
                    LogHelper.Log().ErrorFormat("{0} 数据库操作失败", this.Request.RawUrl);
                    break;
            }
        }

        /// <summary>
        /// 绑定用户信息
        /// </summary>
        /// <param name="userid"></param>
        protected void BindUserInfo(int userid)
        {
            Model.Operator model = bllOperator.GetModel(userid);
            //只显示本代理的操作员
            if (model != null && model.ProxyId == Proxy.ProxyID)
            {
                // Runs only for an existing operator owned by the logged-in proxy; for any other
                // ID the form is left blank.
                txtUserName.Value = model.Account;
                txtQQ.Value = model.QQ;
                txtPhone.Value = model.WeChat;
                cbIsEnabled.Checked = model.IsEnabled;
                txtQuotaScore.Value = model.QuotaScore.ToString();
            }
        }


    }//class_end
}
