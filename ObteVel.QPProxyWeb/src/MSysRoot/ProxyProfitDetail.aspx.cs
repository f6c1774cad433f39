/*
 * Shows a paged profit report for the signed-in proxy or one of its lower proxies, with summary
 * totals above the rows. On the first request, Page_Load copies the query-string filters into
 * hidden fields. BindData reads those fields every time it runs, so paging postbacks keep the same
 * filters. BindData calls GetProxyProfitList twice: once for the total count the pager needs, then
 * for the current page's rows and a summary table. Changing the page simply runs BindData again.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using ObteVel.BLL;
using ObteVel.Model;
using Wuqi.Webdiyer;
using ObteVel.Common;

namespace ObteVel.QPProxyWeb.MSysRoot
{
    public partial class ProxyProfitDetail : MobileAdminBase
    {
        //代理商盈利统计
        protected void Page_Load(object sender, EventArgs e)
        {
            // The query string is read only on the first request; on postbacks the hidden fields
            // carry the filter values.
            if (!IsPostBack)
            {
                hdSearchPorxyLevel.Value = Request.QueryString["porxylevel"];
                //开始时间
                hdStartTime.Value = Request.QueryString["starttime"];
                hdHandleType.Value = Request.QueryString["handleType"];
                hdEndTime.Value = Request.QueryString["endtime"];
                hdSearchPorxyId.Value = Request.QueryString["SearchPorxyId"];
                hdSearchPorxyAccount.Value = Request.QueryString["SearchPorxyAccount"];
                BindData();
            }
        }

        //绑定数据
        protected void BindData()
        {
            int TotalCount;
            DateTime? StartTime = string.IsNullOrWhiteSpace(hdStartTime.Value.Trim()) ? (DateTime?)null : DateTime.Parse(hdStartTime.Value);
            DateTime? EndTime = string.IsNullOrWhiteSpace(hdEndTime.Value.Trim()) ? (DateTime?)null : DateTime.Parse(hdEndTime.Value);
            // If no search id is given, or IsLowerProxy rejects it, the report uses the signed-in
            // proxy's own id instead.
            int proxyId = (string.IsNullOrWhiteSpace(hdSearchPorxyId.Value) || !bllProxy.IsLowerProxy(Proxy.ProxyID, Convert.ToInt32(hdSearchPorxyId.Value)) ? Proxy.ProxyID : Convert.ToInt32(hdSearchPorxyId.Value));
            string proxyAccount = string.Empty;
            int HandleType = (string.IsNullOrWhiteSpace(hdHandleType.Value) ? 0 : Convert.ToInt32(hdHandleType.Value));
            // This call passes 1 as the ninth argument and a 0–0 record range, and the first cell
            // of its first table is parsed as the total record count.
            TotalCount = int.Parse(bllProxy.GetProxyProfitList(proxyId, StartTime, EndTime, 0, proxyAccount, HandleType, 0, 0, 1, null).Tables[0].Rows[0][0].ToString());
            //总记录数
            anpDataPager.RecordCount = TotalCount;

            //获取查询到的盈利数据
            var dsProxyInfo = bllProxy.GetProxyProfitList(proxyId, StartTime, EndTime, 0, proxyAccount, HandleType, anpDataPager.StartRecordIndex, anpDataPager.EndRecordIndex, 0, null);

            if (anpDataPager.CurrentPageIndex == 1)
            {
                // Only on page 1 is the first row of the returned table removed before binding.
                dsProxyInfo.Tables[0].Rows.Remove(dsProxyInfo.Tables[0].Rows[0]);
            }

            //数据绑定
            reptDataPager.DataSource = dsProxyInfo;
            //头部统计数据
            if (dsProxyInfo.Tables[1] != null && dsProxyInfo.Tables[1].Rows[0] != null)
            {
                // Header totals come from the first row of the second table.
                var topStatData = dsProxyInfo.Tables[1].Rows[0];
                spStatWinLost.InnerText = FormatMoney(topStatData["StatWinLost"]);
                spRecNextProxy.InnerText = FormatMoney(topStatData["ParentTotalProfit2"]);
                spStatParentProfit.InnerText = FormatMoney(topStatData["StatParentProfit"]);
                spParentTotalProfitWinLost2.InnerText = FormatMoney(topStatData["ParentTotalProfitWinLost2"]);
                // Current profit is ParentTotalProfit2 minus ParentTotalProfitWinLost2, computed
                // as Int64; for example, 500 − 120 gives 380.
                spCurrentProfit.InnerText = FormatMoney(Convert.ToInt64(topStatData["ParentTotalProfit2"]) - Convert.ToInt64(topStatData["ParentTotalProfitWinLost2"]));
            }

            reptDataPager.DataBind();

            string strhandletype = string.Empty;
            // Any handle type other than 1 or 2 leaves the bracketed label empty.
            switch (HandleType)
            {
                case 1:
                    strhandletype = "ScoreApply";
                    break;
                case 2:
                    strhandletype = "YsVideoApply";
                    break;
            }
            // An empty start time is shown as "贵司成立", and an empty end time as "至今".
            searchInfo.InnerText = string.Format("&emsp;&emsp;({0}){1}账号&emsp;{2}&emsp;" + " 统计范围：自{3}起至{4}截[{5}],合计&emsp;", hdSearchPorxyLevel.Value, "代理", hdSearchPorxyAccount.Value, (string.IsNullOrWhiteSpace(hdStartTime.Value) ? "贵司成立" : hdStartTime.Value), string.IsNullOrWhiteSpace(hdEndTime.Value) ? "至今" : hdEndTime.Value, strhandletype);
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            // Rebinding reads the hidden-field filters, so the new page keeps the same search.
            BindData();
        }
    }
}
