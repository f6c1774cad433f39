/*
 * Creates a new proxy whose parent is the signed-in proxy. The click handler checks account and
 * password lengths and keeps the new share proportion at or below the creator's. It then hashes
 * the password with MD5, passes it to ProxyInfo.Add and reports the result code.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObteVel.ProxyWeb.MSysRoot
{
    using BLL;
    using Model;
    using ObteVel.ProxyWeb.Public;
    using System.Data.SqlClient;
    using Common.DEncrypt;
    using Common;

    public partial class ProxyAdd : MobileAdminBase
    {
        BLL.ProxyInfo bllProxy = new BLL.ProxyInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The no-authority radio is the default on first load; authority becomes 1 only
                // when YAuthority is checked.
                NAuthority.Checked = true;
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                string userName = txtUserName.Value.Trim();
                string password = txtPassword.Value.Trim();

                // Lengths are counted after Trim: accounts must have 6 to 10 characters and
                // passwords 5 to 20.
                if (string.IsNullOrWhiteSpace(userName) || userName.Length < 6 || userName.Length > 10)
                {
                    MessageBox.Show(this, "帐号填写有误！");
                    return;
                }

                if (string.IsNullOrWhiteSpace(password) || password.Length < 5 || password.Length > 20)
                {
                    MessageBox.Show(this, "密码填写有误！");
                    return;
                }
                string assignProportion = txtAssignProportion.Value.Trim();
                int belongsAgent = Proxy.ProxyID;
                string ip = Request.UserHostAddress;
                int authority = YAuthority.Checked ? 1 : 0;

                // Convert.ToInt32 throws on an empty or non-numeric proportion, and the catch
                // below shows that exception's message. An equal proportion passes, for example 30
                // against the creator's 30.
                if (Proxy.assignProportion < Convert.ToInt32(assignProportion))
                {
                    txtAssignProportion.Value = "";
                    txtAssignProportion.Focus();
                    MessageBox.Show(this, "下级分红比例不能大于自己的分红比例！");
                    return;
                }

                Model.ProxyInfo model = bllProxy.GetModel(Proxy.ProxyID);

                string psd = TextEncrypt.MD5EncryptPassword(password);

                // Code 1 means the account already exists and 2 means the parent proxy is missing.
                // Every other code is taken as success and redirects to ProxyManage.
                switch (bllProxy.Add(userName, psd, string.Empty, string.Empty, string.Empty, Convert.ToInt32(assignProportion), 0, belongsAgent, ip, authority, 0))
                {
                    case 1:
                        MessageBox.Show(this, "代理账号已存在！");
                        break;
                    case 2:
                        MessageBox.Show(this, "所属代理不存在！");
                        break;
                    default:
                        MessageBox.ShowAndRedirect(this, "代理添加成功！", "/MSysRoot/ProxyManage.aspx");
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }
    }
}
