/*
 * Lists the current Proxy's operators in a Repeater, binding on first load and again whenever the
 * pager reports a page change.
 */
using System;

using ObteVel.Common;
using ObteVel.Model;
using ObteVel.BLL;


namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyOperatorManage : AdminBase
    {
        private ObteVel.BLL.Operator bll = new ObteVel.BLL.Operator();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindData();
            }
        }

        protected void BindData()
        {
            // Each bind fetches the full list for Proxy.ProxyID, and no page index is passed.
            reptDataPager.DataSource = bll.GetModelList(Proxy.ProxyID);
            reptDataPager.DataBind();
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            this.BindData();
        }
    }
}
