/*
 * Page listing the operators under the signed-in proxy, with a text box for filtering by a numeric
 * ID. The list comes from BLL.Operator.GetOperatorList, called with the proxy ID alone or together
 * with the parsed box value. Button1_Click first sends a control call through SocketAPI to the
 * configured socket server before listing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ObteVel.Common;
using ObteVel.ProxyWeb.Public;
using QPServiceAPI;

namespace ObteVel.ProxyWeb.SysRoot
{
    public class WebForm1 : AdminBase
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Button Button2;
        protected TextBox TextBox1;
        protected Button Button3;
        protected Repeater reptDataPager;

        private BLL.Operator bllOperator = new BLL.Operator();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
                BindData();
        }

        protected void BindData()
        {
            // Unfiltered list for the signed-in proxy, set by AdminBase before Page_Load.
            this.reptDataPager.DataSource = bllOperator.GetOperatorList(base.Proxy.ProxyID); 
            reptDataPager.DataBind();
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            try
            {
                // The socket address and port come from SystemSetHelper. The control call is sent
                // with fixed arguments before the list is refreshed.
                SocketAPI s = new SocketAPI(SystemSetHelper.GetSocketIp(), SystemSetHelper.GetSocketPort());
                Model.ProxyInfo Proxy = ProxyAuth.GetPermission();
                //账号操作通知
                s.SocketGameControl("", "",16053, 19921204, "YOUR_CONTROL_KEY", 0, 0, 2);
                // An empty box lists everything. Otherwise int.Parse must succeed, and a failure
                // here lands in the empty catch, so the grid is left unchanged with no message.
                if ( this.TextBox1.Text != "")
                {
                    this.reptDataPager.DataSource = bllOperator.GetOperatorList(base.Proxy.ProxyID,int.Parse(TextBox1.Text));
                }
                else
                {
                    this.reptDataPager.DataSource = bllOperator.GetOperatorList(base.Proxy.ProxyID);
                }
            reptDataPager.DataBind();
            }
            catch (Exception)
            { 
            }
            
        }

        /// <summary>
        /// Same filtering as Button1_Click without the socket call; a non-numeric ID shows an error
        /// message instead.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.TextBox1.Text != "")
                {
                    this.reptDataPager.DataSource = bllOperator.GetOperatorList(base.Proxy.ProxyID,int.Parse(TextBox1.Text));
                reptDataPager.DataBind();
                }
                else
                {
                    this.reptDataPager.DataSource = bllOperator.GetOperatorList(base.Proxy.ProxyID);
                    reptDataPager.DataBind();
                }
            }
            catch 
            {
                MessageBox.Show(this.Page, "用户ID输入错误！");
            }
        }

        protected void Button3_Click(object sender, EventArgs e)
        {
            try
            {
                
                // Always parses the box, so an empty box also shows the input error instead of
                // listing everything.
                this.reptDataPager.DataSource = bllOperator.GetOperatorList(base.Proxy.ProxyID, int.Parse(TextBox1.Text));
                reptDataPager.DataBind();
            }
            catch
            {
                MessageBox.Show(this.Page, "用户ID输入错误！");
            }
        }
    }
}
