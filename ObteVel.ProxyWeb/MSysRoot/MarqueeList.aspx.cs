/*
 * Lists the current proxy's marquee messages one pager page at a time, on the first load and on
 * each page change.
 */
using ObteVel.BLL;
using System;
using System.Data;
using System.Web.UI;
using Wuqi.Webdiyer;

namespace ObteVel.ProxyWeb.MSysRoot
{
    public partial class MarqueeList : Public.MobileAdminBase
    {
        private ProxyInfo bllProxy = new ProxyInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindData();
            }
        }

        protected void BindData()
        {
            var result = bllProxy.GetMarqueeList(this.Proxy.ProxyID, null, null, 0, 0, 1);
            // Final argument 1 makes GetMarqueeList return a count in the first cell; the second
            // call, with 0 and the pager's record range, fetches that page's rows.
            int recordCount = int.Parse(result.Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = recordCount;

            int startIndex = anpDataPager.StartRecordIndex;
            int endIndex = anpDataPager.EndRecordIndex;

            DataSet ds = bllProxy.GetMarqueeList(this.Proxy.ProxyID, null, null, startIndex, endIndex, 0);
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }
    }
}
