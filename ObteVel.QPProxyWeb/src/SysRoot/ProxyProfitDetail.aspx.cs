/*
 * Shows profit totals for a proxy and its lower-level proxies over an optional date range, in a
 * paged list. On first load, the query-string criteria go into hidden fields, and the data is then
 * bound. Later pager postbacks rebind from those fields alone. Binding queries the profit list
 * twice: once for the record count and once for the current page plus a totals table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObteVel.BLL;
using ObteVel.Model;
using ObteVel.Common;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyProfitDetail : AdminBase
    {
        /// <summary>
        /// Used by BindData for the lower-proxy check and for both profit-list queries.
        /// </summary>
        ObteVel.BLL.ProxyInfo bllProxyInfo = new ObteVel.BLL.ProxyInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip this, so the hidden fields keep the first request's criteria.
            if (!IsPostBack)
            {
                InitSearchParams();
                BindData();
            }
        }

        /// <summary>
        /// BindData reads only these hidden fields, so this must run before the first bind.
        /// </summary>
        private void InitSearchParams()
        {
            hdStartTime.Value = Request.QueryString["StartTime"];
            hdEndTime.Value = Request.QueryString["EndTime"];
            hdOrderByType.Value = OrderByType;
            hdOrderByField.Value = OrderByField;
            hdSearchPorxyId.Value = Request.QueryString["ProxyId"];
            hdSearchPorxyAccount.Value = Request.QueryString["ProxyAccount"];
            hdSearchPorxyLevel.Value = Request.QueryString["ProxyLevel"];
            hdHandleType.Value = Request.QueryString["HandleType"];
        }

        protected void BindData()
        {
            string handleTypeText = "";
            DateTime? startTime = null;
            DateTime? endTime = null;

            // Sets the label shown in the summary sentence; any other code leaves it empty.
            switch (hdHandleType.Value)
            {
                case "S"://统计
                    handleTypeText = "统计";
                    break;
                case "R"://代理统计
                    handleTypeText = "代理统计";
                    break;
                default:
                    break;
            }

            // Placeholders {0} and {1} get the date bounds, or 不限 when a bound is blank, and {2}
            // gets the label.
            searchInfo.InnerText = string.Format(hdSearchPorxyLevel.Value + "]，账号[" + hdSearchPorxyAccount.Value + "]，{2}汇总从{0}至{1}（含当日）的盈利，结果如下:",
                string.IsNullOrWhiteSpace(hdStartTime.Value) ? "不限" : hdStartTime.Value, string.IsNullOrWhiteSpace(hdEndTime.Value) ? "不限" : hdEndTime.Value, handleTypeText);

            // A blank bound stays null, which passes that side to the query as unset.
            if (!string.IsNullOrWhiteSpace(hdStartTime.Value.Trim()))
                startTime = DateTime.Parse(hdStartTime.Value);
            if (!string.IsNullOrWhiteSpace(hdEndTime.Value.Trim()))
                endTime = DateTime.Parse(hdEndTime.Value);
            // Defaults to the logged-in proxy and switches only when IsLowerProxy accepts the
            // requested ID; otherwise its own data is shown.
            int proxyID = Proxy.ProxyID;
            //只能查看本级及下级代理
            if (!string.IsNullOrWhiteSpace(hdSearchPorxyId.Value) && bllProxyInfo.IsLowerProxy(Proxy.ProxyID, Convert.ToInt32(hdSearchPorxyId.Value)))
                proxyID = Convert.ToInt32(hdSearchPorxyId.Value);

            string userName = string.Empty;
            int handleType = string.IsNullOrWhiteSpace(hdHandleType.Value) ? 0 : Convert.ToInt32(hdHandleType.Value);

            //执行查询，获取总记录数
            int recordCount = int.Parse(bllProxyInfo.GetProxyProfitList(proxyID, startTime, endTime, 0, userName, handleType, 0, 0, 1, null).Tables[0].Rows[0][0].ToString());
            // The query with flag 1 and range 0–0 returns the count in its first cell; the pager
            // derives the page's start and end indexes from it.
            anpDataPager.RecordCount = recordCount;

            int currPageStartRecordIndex = anpDataPager.StartRecordIndex;
            int currPageEndRecordIndex = anpDataPager.EndRecordIndex;

            // Flag 0 with the page's index range and the sort string returns the rows, with totals
            // in the second table.
            DataSet ds = bllProxyInfo.GetProxyProfitList(proxyID, startTime, endTime, 0, userName, handleType, currPageStartRecordIndex, currPageEndRecordIndex, 0, GetOrderByStr());

            // Removes the row for the queried proxy itself and breaks at once, since editing the
            // collection ends the foreach.
            foreach (DataRow item in ds.Tables[0].Rows)
            {
                if (proxyID == 0 && item["ProxyID"].ToString() == Proxy.ProxyID.ToString())
                {
                    ds.Tables[0].Rows.Remove(item);
                    break;
                }
                if (proxyID > 0 && item["ProxyID"].ToString() == proxyID.ToString())
                {
                    ds.Tables[0].Rows.Remove(item);
                    break;
                }
            }
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();

            if (ds.Tables[1] != null && ds.Tables[1].Rows[0] != null)
            {
               DataRow statRow = ds.Tables[1].Rows[0];
                spStatWinLost.InnerText = FormatMoney(statRow["StatWinLost"]);
                spRecNextProxy.InnerText = FormatMoney(statRow["RecNextProxy"]);
                spStatParentProfit.InnerText = FormatMoney(statRow["StatParentProfit"]);
                spParentTotalProfitWinLost2.InnerText = FormatMoney(statRow["ParentTotalProfitWinLost2"]);
                // Both values become Int64 first, e.g. RecNextProxy 500 minus
                // ParentTotalProfitWinLost2 120 gives 380.
                spCurrentProfit.InnerText = FormatMoney(Convert.ToInt64(statRow["RecNextProxy"]) - Convert.ToInt64(statRow["ParentTotalProfitWinLost2"]));
            }
        }

        /// <summary>
        /// Rebinds from the hidden fields for the pager's new page.
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }
    }
}
