/*
 * Page that looks up members of the signed-in proxy through BLL.Members.GetZJH, filtered by a
 * numeric user ID typed into TextBox1. The unfiltered BindData is not called from Page_Load, so
 * the grid starts empty and is filled only by Button1_Click.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using ObteVel.Common;
using ObteVel.Model;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.ProxyWeb.SysRoot
{
    public class zjh : AdminBase
    {
        protected HtmlForm form1;
        protected TextBox TextBox1;
        protected Button Button1;
        protected Repeater reptDataPager;

        private BLL.Members bllMember = new BLL.Members();
        private BLL.ProxyInfo proxyInfoBll = new BLL.ProxyInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // InitParameter does nothing, so the first load binds no data.
                InitParameter();
                
            }
        }

        //初始化
        private void InitParameter()
        {
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        protected void BindData()
        {
            // Unfiltered query for the proxy; nothing in this page calls it.
            DataSet ds = bllMember.GetZJH(base.Proxy.ProxyID);

            
            reptDataPager.DataSource = ds;

            reptDataPager.DataBind();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            try
            {
                // A non-numeric or empty box makes int.Parse throw, which shows the input error
                // and leaves the grid unchanged.
                DataSet ds = bllMember.GetZJH(base.Proxy.ProxyID, int.Parse(TextBox1.Text));

                reptDataPager.DataSource = ds;

                reptDataPager.DataBind(); 
            }
            catch
            {
                MessageBox.Show(this.Page, "用户ID输入错误！");
            }
        }
    }
}
