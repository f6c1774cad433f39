/*
 * Creates a proxy under the logged-in proxy from a form with a name, password, share ratio and
 * authority flag. The click handler checks each input in turn and stops at the first failure with
 * a message box. It then hashes the password, calls the business layer, and reports success, a
 * duplicate name or any other result. Any exception, such as one from a non-numeric ratio, is
 * shown as its message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ObteVel.QPProxyWeb.MSysRoot
{
    public class ProxyAdd : MobileAdminBase
    {
        protected HtmlForm Form1;
        protected HtmlInputText txtUserName;
        protected HtmlInputText txtPassword;
        protected HtmlInputText txtAssignProportion;
        protected HtmlInputRadioButton YAuthority;
        protected HtmlInputRadioButton NAuthority;
        protected Button btnAdd;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The authority choice defaults to "no" on first display only, so a postback keeps
                // the user's pick.
                NAuthority.Checked = true;
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // After trimming, the name must be 6 to 10 characters and the password 5 to 20.
                string UserName = this.txtUserName.Value.Trim();
                string Password = this.txtPassword.Value.Trim();

                //检测昵称长度
                if (string.IsNullOrWhiteSpace(UserName) || UserName.Length < 6 || UserName.Length > 10)
                {
                    ObteVel.Common.MessageBox.Show(this, "昵称长度不能大于10");
                    return;
                }

                //检测密码长度
                if (string.IsNullOrWhiteSpace(Password) || Password.Length < 5 || Password.Length > 20)
                {
                    ObteVel.Common.MessageBox.Show(this, "密码长度应为5到20位");
                    return;
                }

                // An empty or non-numeric ratio makes Convert.ToInt32 throw below, and the catch
                // shows that message.
                string AssignProportion = this.txtAssignProportion.Value.Trim();

                //分配比例不能超过自身分成比例
                if (Proxy.ProfitProportion < Convert.ToInt32(AssignProportion))
                {
                    // For example, if the own ratio is 30, an input of 40 clears the field and
                    // stops here, while 30 passes.
                    this.txtAssignProportion.Value = "";
                    this.txtAssignProportion.Focus();
                    ObteVel.Common.MessageBox.Show(this, "分配比例不能大于您的分成比例");
                    return;
                }

                this.bllProxy.GetModel(Proxy.ProxyID);

                // The password is passed as its MD5 hash. The current proxy's id and the client
                // address are sent along, and the authority radio becomes 1 or 0.
                int result = this.bllProxy.Add(UserName, ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(Password), string.Empty, string.Empty, string.Empty, 0, 0, Proxy.ProxyID, Request.UserHostAddress, (YAuthority.Checked ? 1 : 0), Convert.ToInt32(AssignProportion));
                //注册代理处理
                if (result == 1)
                {
                    ObteVel.Common.MessageBox.Show(this, "代理添加成功！");
                }
                else if (result == 2)
                {
                    ObteVel.Common.MessageBox.Show(this, "代理姓名重复，请更换代理姓名！");
                }
                else
                {
                    ObteVel.Common.MessageBox.ShowAndRedirect(this, "一些非知名的原因引起异常，请检查！", "Default.aspx");
                }
            }
            catch (Exception ex)
            {
                ObteVel.Common.MessageBox.Show(this, ex.Message);
            }
        }
    }
}
