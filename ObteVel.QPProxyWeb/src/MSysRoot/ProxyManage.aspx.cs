/*
 * Shows the current proxy's records in a repeater one pager page at a time. BindData runs on the
 * first request and again on each pager page change. It first asks bllProxy.GetProxyList for a
 * total count and hands that to the pager. It then asks again for only the rows between the
 * pager's start and end record indexes.
 */
using System;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;

namespace ObteVel.QPProxyWeb.MSysRoot
{
    /// <summary>
    /// 代理商管理页面。
    /// </summary>
    public class ProxyManage : MobileAdminBase
    {
        protected HtmlForm Form1;
        protected Repeater reptDataPager;
        protected AspNetPager anpDataPager;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                this.BindData();
            }
        }

        protected void BindData()
        {
            AspNetPager pager = this.anpDataPager;
            int recordCount;

            // This call passes 1 in the sixth argument and zeros for the range, and the result is
            // read as a single number from the first cell of the first table; int.Parse throws if
            // that cell is not numeric.
            recordCount = int.Parse(this.bllProxy.GetProxyList(this.Proxy.ProxyID, string.Empty, -1, 0, 0, 1, null, -1, -1, null).Tables[0].Rows[0][0].ToString());
            pager.RecordCount = recordCount;

            // The indexes are read after RecordCount is set, because the pager derives them from
            // the count and its current page.
            int start = pager.StartRecordIndex;
            int end = pager.EndRecordIndex;

            DataSet ds = this.bllProxy.GetProxyList(this.Proxy.ProxyID, string.Empty, -1,
                start, end, 0, null, -1, -1, null);
            this.reptDataPager.DataSource = ds;
            this.reptDataPager.DataBind();
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            this.BindData();
        }
    }
}
