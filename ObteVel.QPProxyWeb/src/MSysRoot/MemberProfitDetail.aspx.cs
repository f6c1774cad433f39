/*
 * Shows one proxy account's member record detail and totals, scoped to the logged-in proxy.
 * Filters arrive in the query string once and are kept in hidden fields after that, so pager
 * postbacks rerun the same query. BindData calls GetMemberWinLostScoreList twice: first for a row
 * count that sizes the pager, then for the current page's rows plus a totals row.
 */
using System;
using System.Data;

namespace ObteVel.QPProxyWeb.MSysRoot
{
    /// <summary>
    /// Member Profit Detail
    /// </summary>  
    public partial class MemberProfitDetail : ObteVel.QPProxyWeb.MobileAdminBase
    {
        /// <summary>
        /// The new modifier hides an inherited member of the same name, so this page uses its own
        /// instance.
        /// </summary>
        private readonly new ObteVel.BLL.ProxyInfo bProxy = new ObteVel.BLL.ProxyInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                hdStartTime.Value = Request.QueryString["dtStartTime"];
                hdEndTime.Value = Request.QueryString["dtEndTime"];
                hdSearchPorxyId.Value = Request.QueryString["ProxyId"];
                hdSearchPorxyAccount.Value = Request.QueryString.Get("Account");
                hdSearchPorxyLevel.Value = Request.QueryString["ProxyLevel"];
                hdHandleType.Value = Request.QueryString["HandleType"];
                BindData();
            }
        }

        protected void BindData()
        {
            string search = "投注";
            // Only "1" and "2" change the label; any other value, including empty, keeps the
            // default.
            switch (hdHandleType.Value)
            {
                case "1":
                    search = "返点";
                    break;
                case "2":
                    search = "反水";
                    break;
            }
            // Blank dates get fixed display text in this header only; the query below receives
            // null for them.
            searchInfo.InnerText = string.Format(this.hdSearchPorxyLevel.Value + "代理" + this.hdSearchPorxyAccount.Value + "的{0}～{1}{2}明细", string.IsNullOrWhiteSpace(hdStartTime.Value) ? "2014-01-01" : hdStartTime.Value, string.IsNullOrWhiteSpace(this.hdEndTime.Value) ? "至今" : this.hdEndTime.Value, search);

            int gameId = -1;
            // Text that cannot be parsed throws here; blank values become null or 0.
            DateTime? dtStartTime = string.IsNullOrWhiteSpace(hdStartTime.Value) ? null : (DateTime?)DateTime.Parse(hdStartTime.Value);
            DateTime? dtEndTime = string.IsNullOrWhiteSpace(hdEndTime.Value) ? null : (DateTime?)DateTime.Parse(hdEndTime.Value);
            int searchProxyId = string.IsNullOrWhiteSpace(hdSearchPorxyId.Value) ? 0 : System.Convert.ToInt32(hdSearchPorxyId.Value);
            string searchProxyAccount = hdSearchPorxyAccount.Value.Trim();
            int handleType = string.IsNullOrWhiteSpace(hdHandleType.Value) ? 0 : System.Convert.ToInt32(hdHandleType.Value);
            // With range 0–0 and flag 1, the first cell of the first table is read as the total;
            // RecordCount is set first so the start and end indexes reflect it.
            anpDataPager.RecordCount = int.Parse(this.bProxy.GetMemberWinLostScoreList(this.Proxy.ProxyID, dtStartTime, dtEndTime, searchProxyId, searchProxyAccount, handleType, 0, 0, 1, gameId, null).Tables[0].Rows[0][0].ToString());
            int start = anpDataPager.StartRecordIndex;
            int end = anpDataPager.EndRecordIndex;
            // Flag 0 returns the rows for the index range; the repeater is bound to the whole
            // DataSet.
            DataSet ds = this.bProxy.GetMemberWinLostScoreList(this.Proxy.ProxyID, dtStartTime, dtEndTime, searchProxyId, searchProxyAccount, handleType, start, end, 0, gameId, null);
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();

            // The first row of the second table holds the totals for the four spans.
            if (ds.Tables[1] != null && ds.Tables[1].Rows[0] != null)
            {
                DataRow drStat = ds.Tables[1].Rows[0];
                spStatWinLost.InnerText = FormatMoney(drStat["WinGold"]);
                spRecNextProxy.InnerText = FormatMoney(drStat["DownBonus"]);
                spStatParentProfit.InnerText = FormatMoney(drStat["ParProfit"]);
                spParentTotalProfitWinLost2.InnerText = FormatMoney(drStat["winTaxGold"]);
            }
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }
    }
}
