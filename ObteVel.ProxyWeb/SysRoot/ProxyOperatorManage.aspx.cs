/*
 * Lists the operators of the logged-in proxy in one repeater. The list is bound on the first load
 * and bound again, with the same query, whenever the page-change event fires.
 */
using System;
using System.Web.UI;
using ObteVel.BLL;

namespace ObteVel.ProxyWeb.SysRoot
{
    /// <summary>
    /// 代理客服管理
    /// </summary>
    public partial class ProxyOperatorManage : ObteVel.ProxyWeb.Public.AdminBase
    {
        //客服
        BLL.Operator bllOperator = new Operator();

        /// <summary>
        /// 加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
                BindData();

        }
        //绑定数据
        protected void BindData()
        {
            // GetModelList receives the logged-in proxy's ID rather than a query value, so the
            // list cannot be pointed at another proxy from the URL.
            reptDataPager.DataSource = bllOperator.GetModelList(Proxy.ProxyID);
            reptDataPager.DataBind();
        }

        /// <summary>
        /// 页码更改
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

    }//class_end
}
