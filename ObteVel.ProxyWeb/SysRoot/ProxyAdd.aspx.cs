/*
 * Creates a lower proxy account under the logged-in proxy. On submit it reads the form values and
 * passes the password through TextEncrypt.MD5EncryptPassword. It then checks the requested
 * dividend proportion against the current proxy's own before calling BLL.ProxyInfo.Add. Page_Load
 * only sets the proportion validator's message.
 */
namespace ObteVel.ProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using ObteVel.Common;
    using ObteVel.Common.DEncrypt;
    using ObteVel.Model;
    using ObteVel.ProxyWeb.Public;
    using System;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI;

    public class ProxyAdd : AdminBase
    {
        protected HtmlForm form1;
        protected HtmlInputText txtUserName;
        protected RegularExpressionValidator revUserName;
        protected RequiredFieldValidator rfvUserName;
        protected HtmlInputText txtPassword;
        protected RequiredFieldValidator rfvPassword;
        protected HtmlInputText txtRealName;
        protected RequiredFieldValidator rfvRealName;
        protected HtmlInputText txtPhone;
        protected RequiredFieldValidator rfvPhone;
        protected HtmlInputText txtQQ;
        protected HtmlInputText txtAssignProportion;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected CheckBox cbAuthority;
        protected Button btnSubmit;
        private ObteVel.BLL.ProxyInfo bllProxy = new ObteVel.BLL.ProxyInfo();

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                string proxyAccount = this.txtUserName.Value.Trim();
                string password = TextEncrypt.MD5EncryptPassword(this.txtPassword.Value.Trim());
                string realName = this.txtRealName.Value.Trim();
                string phone = this.txtPhone.Value.Trim();
                string qq = this.txtQQ.Value.Trim();
                // Empty or non-numeric input throws FormatException here, and the outer catch
                // shows it in a message box.
                int assignProportion = Convert.ToInt32(this.txtAssignProportion.Value.Trim());
                // The new proxy is attached through belongsAgent, which holds the current proxy's
                // ID, while superId stays 0.
                int superId = 0;
                int belongsAgent = base.Proxy.ProxyID;
                string ip = base.Request.UserHostAddress;
                string message = "";
                // Only a value strictly above the current proxy's proportion is rejected and an
                // equal value passes; for example, an own proportion of 30 allows 30 but not 31.
                if (base.Proxy.assignProportion < assignProportion)
                {
                    message = message + "下级分红比例不能大于等于自己的分红比例！\\n";
                    this.txtAssignProportion.Value = "";
                    this.txtAssignProportion.Focus();
                }
                if (message != "")
                {
                    MessageBox.Show(this, message);
                }
                else
                {
                    ObteVel.Model.ProxyInfo info = this.bllProxy.GetModel(base.Proxy.ProxyID);
                    int iAuthority = this.cbAuthority.Checked ? 1 : 0;
                    
                    // Add returns 1 when the account already exists and 2 when the owning proxy is
                    // missing. Any other code is treated as success and redirects to the proxy
                    // list.
                    switch (this.bllProxy.Add(proxyAccount, password, realName, phone, qq, assignProportion, superId, belongsAgent, ip, iAuthority, 0))
                    {
                        case 1:
                        MessageBox.Show(this, "代理账号已存在！");
                        break;
                        case 2:
                        MessageBox.Show(this, "所属代理不存在！");
                        break;

                        default:
                        MessageBox.ShowAndRedirect(this, "代理添加成功！", "/SysRoot/ProxyManage.aspx");
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The message shows the range from 0 to the current proxy's own proportion, for
            // example 0-30 when that proportion is 30.
            this.RegularExpressionValidator1.ErrorMessage = "分红比例必须为0-" + base.Proxy.assignProportion + "之间的整数";
        }
    }
}
