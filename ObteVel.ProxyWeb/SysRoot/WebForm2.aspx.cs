/*
 * Page limited to the proxy whose ProxyID is 1; any other signed-in proxy is redirected to the
 * login page. It lists entries from BLL.Operator.Getfankui, and the two buttons reload the list,
 * the second first calling Getfankui(1) and then binding Getfankui(88).
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObteVel.Common;
using ObteVel.BLL;
using ObteVel.Model;
using Wuqi.Webdiyer;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.ProxyWeb.SysRoot
{
    public class WebForm2 : AdminBase
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Button Button3;
        protected Button Button1;
        protected Repeater reptDataPager;

        private BLL.Operator bllOperator = new BLL.Operator();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, including postbacks; Redirect with endResponse true stops the
            // request before binding.
            int ProxyID = base.Proxy.ProxyID;
            if(ProxyID != 1)
                Response.Redirect("/Login.aspx",true);
            if (!IsPostBack)
                BindData();
        }

        protected void BindData()
        {
            // The argument 0 is the same one Button_Click uses to reload.
            this.reptDataPager.DataSource = bllOperator.Getfankui(0);
            reptDataPager.DataBind();
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        protected void Button_Click(object sender, EventArgs e)
        {
            try
            {
                // The ID check is repeated inside the handler. Redirect throws a
                // ThreadAbortException that catch (Exception) catches but the runtime raises
                // again, so the request still ends.
                int ProxyID = base.Proxy.ProxyID;
                if (ProxyID != 1)
                {
                    Response.Redirect("/Login.aspx", true);
                    return;
                }
                //更新反馈
                this.reptDataPager.DataSource = bllOperator.Getfankui(0);
                reptDataPager.DataBind();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        protected void Button_Click1(object sender, EventArgs e)
        {
            try
            {
                int ProxyID = base.Proxy.ProxyID;
                if (ProxyID != 1)
                {
                    Response.Redirect("/Login.aspx", true);
                    return;
                }
                // The result of this call is discarded; the grid is bound to the Getfankui(88)
                // result that follows.
                bllOperator.Getfankui(1);
                this.reptDataPager.DataSource = bllOperator.Getfankui(88);
                reptDataPager.DataBind();
            }
            catch (Exception)
            {

            }
        }
    }
}
