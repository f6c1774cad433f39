/*
 * Shows a paged list from ProxyInfo.GetProxyList for the signed-in proxy's id. BindData first asks
 * for the count (flag 1) to size the pager, then requests the rows between the pager's start and
 * end indexes (flag 0). It runs on first load and on each page change.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObteVel.ProxyWeb.MSysRoot
{
    using BLL;
    using Model;
    using System.Data;
    using ObteVel.ProxyWeb.Public;

    public partial class ProxyManage : MobileAdminBase
    {
        private BLL.ProxyInfo bllProxy = new BLL.ProxyInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindData();
            }
        }

        protected void BindData()
        {
            //获取总行数
            int recordCount = int.Parse(bllProxy.GetProxyList(Proxy.ProxyID, string.Empty, -1, 0, 0, 1, null, -1, -1, null).Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = recordCount;
            int startIndex = anpDataPager.StartRecordIndex;
            int endIndex = anpDataPager.EndRecordIndex;

            DataSet ds = bllProxy.GetProxyList(Proxy.ProxyID, string.Empty, -1, startIndex, endIndex, 0, null, -1, -1, null);
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }
    }
}
