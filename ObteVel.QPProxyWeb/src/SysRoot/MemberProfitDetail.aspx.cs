/*
 * Shows member win/loss and profit rows for the current proxy, filtered by time range, searched
 * proxy id and account, and handle type, with totals underneath. On first load, InitQueryParams
 * copies query-string values and the inherited ordering into hidden inputs. BindData reads only
 * those hidden inputs, so later postbacks such as page changes keep the same filters and ordering.
 * BindData builds a summary line, converts the filters, asks ProxyInfo for a count and then for
 * one page of rows plus a statistics table, and writes four totals into spans.
 */
namespace ObteVel.QPProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using ObteVel.Common;
    using ObteVel.Model;
    using Wuqi.Webdiyer;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class MemberProfitDetail : AdminBase
    {
        private ObteVel.BLL.ProxyInfo proxyInfoBll = new ObteVel.BLL.ProxyInfo();
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlGenericControl searchInfo;
        protected HtmlInputHidden hdOrderByType;
        protected HtmlInputHidden hdOrderByField;
        protected HtmlInputHidden hdStartTime;
        protected HtmlInputHidden hdEndTime;
        protected HtmlInputHidden hdSearchPorxyId;
        protected HtmlInputHidden hdSearchPorxyAccount;
        protected HtmlInputHidden hdSearchPorxyLevel;
        protected HtmlInputHidden hdHandleType;
        protected Repeater reptDataPager;
        protected HtmlGenericControl spStatWinLost;
        protected HtmlGenericControl spRecNextProxy;
        protected HtmlGenericControl spStatParentProfit;
        protected HtmlGenericControl spParentTotalProfitWinLost2;
        protected AspNetPager anpDataPager;

        /// <summary>
        /// 页面初始加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                this.InitQueryParams();
                this.BindData();
            }
        }

        /// <summary>
        /// Runs only on first load. Later requests rely on the hidden inputs to carry the values
        /// forward.
        /// </summary>
        private void InitQueryParams()
        {
            this.hdStartTime.Value = base.Request.QueryString["茾茻茹茴荸荼荿茲"];
            this.hdEndTime.Value = base.Request.QueryString["茹芃苉茽苰茴荽荿苒苈"];
            this.hdSearchPorxyId.Value = base.Request.QueryString["苘苀苁医苆"];
            this.hdSearchPorxyAccount.Value = base.Request.QueryString["苩苤苅苄苗茁茾苄茻苆茴茰芀芁苠"];
            this.hdSearchPorxyLevel.Value = base.Request.QueryString["荡荢花茽荤茿"];
            this.hdHandleType.Value = base.Request.QueryString["茹芀茽茾醲茳茴茳茻"];
            // OrderByField and OrderByType are inherited, and storing them here keeps the ordering
            // stable across postbacks.
            this.hdOrderByField.Value = this.OrderByField;
            this.hdOrderByType.Value = this.OrderByType;
        }

        protected void BindData()
        {
            // This label stays in place when the handle type matches neither known value, which
            // includes the case where it is blank.
            string handleTypeText = "荇茮菀萷范";
            string handleType = this.hdHandleType.Value;
            if (handleType != null)
            {
                if (handleType == "HANDLE_TYPE_A")
                {
                    handleTypeText = "HANDLE_TYPE_A_TEXT";
                }
                else if (handleType == "HANDLE_TYPE_B")
                {
                    handleTypeText = "苑菔茿菋菍";
                }
            }

            // The three arguments fill the placeholders with start time, end time and handle-type
            // label. A blank time is replaced by fixed text.
            this.searchInfo.InnerText = string.Format(this.hdSearchPorxyLevel.Value + "LEVEL_SEPARATOR" + this.hdSearchPorxyAccount.Value + "蔴苇范蔶蒳菉蒴蔣葰蓿苇苐",
                string.IsNullOrWhiteSpace(this.hdStartTime.Value) ? "蔇蓜葌苇苄葌葽莳芃菉" : this.hdStartTime.Value,
                string.IsNullOrWhiteSpace(this.hdEndTime.Value) ? "蔇菌蒵芃葵苇葮芃葽荺" : this.hdEndTime.Value,
                handleTypeText);
            // The value stays at -1 and is passed to both queries.
            int searchType = -1;

            DateTime? startTime;
            // A blank start time is passed as null. Any other text goes through DateTime.Parse,
            // which throws on text it cannot read.
            if (string.IsNullOrWhiteSpace(this.hdStartTime.Value.Trim()))
            {
                startTime = null;
            }
            else
            {
                startTime = new DateTime?(DateTime.Parse(this.hdStartTime.Value));
            }

            DateTime? endTime;
            if (string.IsNullOrWhiteSpace(this.hdEndTime.Value.Trim()))
            {
                endTime = null;
            }
            else
            {
                endTime = new DateTime?(DateTime.Parse(this.hdEndTime.Value));
            }

            // A blank id or handle type becomes 0. Any other text goes through Convert.ToInt32.
            int searchProxyId = string.IsNullOrWhiteSpace(this.hdSearchPorxyId.Value) ? 0 : Convert.ToInt32(this.hdSearchPorxyId.Value);
            string searchProxyAccount = this.hdSearchPorxyAccount.Value.Trim();
            int handleTypeValue = string.IsNullOrWhiteSpace(this.hdHandleType.Value) ? 0 : Convert.ToInt32(this.hdHandleType.Value);

            // As in the row query, a flag of 1 with both indexes at 0 and no ordering returns the
            // total count in the first cell.
            int recordCount = int.Parse(this.proxyInfoBll.GetMemberWinLostScoreList(this.Proxy.ProxyID, startTime, endTime, searchProxyId, searchProxyAccount, handleTypeValue, 0, 0, 1, searchType, null).Tables[0].Rows[0][0].ToString());
            this.anpDataPager.RecordCount = recordCount;

            // The indexes are 1-based and come from the pager once RecordCount is set. For
            // example, 25 records at 10 per page on page 3 give start 21 and end 25.
            int startIndex = this.anpDataPager.StartRecordIndex;
            int endIndex = this.anpDataPager.EndRecordIndex;
            // A flag of 0 with the ordering from the inherited GetOrderByStr returns the page rows
            // in table 0 and the totals in table 1.
            DataSet ds = this.proxyInfoBll.GetMemberWinLostScoreList(this.Proxy.ProxyID, startTime, endTime, searchProxyId, searchProxyAccount, handleTypeValue, startIndex, endIndex, 0, searchType, this.GetOrderByStr());
            this.reptDataPager.DataSource = ds;
            this.reptDataPager.DataBind();

            // The totals are written only when the second table has a first row.
            if (ds.Tables[1] == null || ds.Tables[1].Rows[0] == null)
            {
                return;
            }

            DataRow statRow = ds.Tables[1].Rows[0];
            // Each total goes through the inherited FormatMoney before it is shown.
            this.spStatWinLost.InnerText = this.FormatMoney(statRow["萎范葪萅萃"]);
            this.spRecNextProxy.InnerText = this.FormatMoney(statRow["荔荇荀荻莥莻"]);
            this.spStatParentProfit.InnerText = this.FormatMoney(statRow["莬莣莦茿莴萈"]);
            this.spParentTotalProfitWinLost2.InnerText = this.FormatMoney(statRow["萎萇萄蒀萀萈"]);
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            // Rebinding reads the filters from the hidden inputs, so every page shows the same
            // search.
            this.BindData();
        }
    }
}
