/*
 * Shows a paged, filterable list of proxies under the signed-in proxy, with optional totals. On
 * the first request InitQuery copies query-string values into the filter controls and BindData
 * runs. After that, the query button and pager events call BindData again, and it reads those
 * controls each time. BindData turns the parent and proxy id-or-name filters and the lock type
 * into arguments. It then asks ProxyInfo for a row count, then for the current page, and, if
 * requested, for summary totals.
 */
namespace ObteVel.QPProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using ObteVel.Common;
    using ObteVel.Model;
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Wuqi.Webdiyer;

    /// <summary>
    /// Holds no filter state in fields, so each postback rebinds from the posted controls and
    /// hidden inputs.
    /// </summary>
    public class ProxyManage : AdminBase
    {
        /// <summary>
        /// Business-layer object behind the count, page, statistics and maximum-level queries on
        /// this page.
        /// </summary>
        private ObteVel.BLL.ProxyInfo proxyInfo = new ObteVel.BLL.ProxyInfo();
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlGenericControl addBtn;
        protected DropDownList ddlParentProxyQueryType;
        protected HtmlInputText txtParentProxyId;
        protected DropDownList ddlProxyQueryType;
        protected HtmlInputText txtProxyId;
        protected DropDownList ddlLockType;
        protected HtmlInputCheckBox isStat;
        protected Button btnQuery;
        protected HtmlInputHidden hdOrderByType;
        protected HtmlInputHidden hdOrderByField;
        protected Repeater reptDataPager;
        protected HtmlTableRow statTr;
        protected HtmlGenericControl totalScoreSpan;
        protected HtmlGenericControl totalMembersSpan;
        protected AspNetPager anpDataPager;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            this.BindData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void BindData()
        {
            // These stay at 0 and empty when the matching text box is blank or no known query type
            // is selected.
            int parentProxyId = 0;
            string parentProxyName = string.Empty;
            int proxyId = 0;
            string proxyName = "";
            // The -1 is always replaced by TryParse below, which yields 0 when the selected value
            // does not parse.
            short lockType = -1;
            string parentQueryType = this.ddlParentProxyQueryType.SelectedValue;
            if (parentQueryType != null)
            {
                // Type "0" reads the box as an id: "42" gives parentProxyId 42, while text such as
                // "abc" gives the fixed 999999999 with an empty name.
                if (parentQueryType == "0")
                {
                    string parentText = this.txtParentProxyId.Value.Trim();
                    if (parentText != "")
                    {
                        if (PageValidate.IsNumber(parentText))
                        {
                            parentProxyId = Convert.ToInt32(parentText);
                        }
                        else
                        {
                            parentProxyId = 999999999;
                            parentProxyName = string.Empty;
                        }
                    }
                }
                else if (parentQueryType == "1")
                {
                    // Type "1" filters by name and sets the id to -1 alongside it.
                    parentProxyName = this.txtParentProxyId.Value.Trim();
                    parentProxyId = -1;
                }
            }
            // The proxy filter follows the same rules as the parent filter: numeric text becomes
            // an id, other text becomes 999999999, and type "1" gives a name with id -1.
            string queryType = this.ddlProxyQueryType.SelectedValue;
            if (queryType != null)
            {
                if (queryType == "0")
                {
                    string proxyText = this.txtProxyId.Value.Trim();
                    if (proxyText != "")
                    {
                        if (PageValidate.IsNumber(proxyText))
                        {
                            proxyId = Convert.ToInt32(proxyText);
                        }
                        else
                        {
                            proxyId = 999999999;
                            proxyName = string.Empty;
                        }
                    }
                }
                else if (queryType == "1")
                {
                    proxyName = this.txtProxyId.Value.Trim();
                    proxyId = -1;
                }
            }
            short.TryParse(this.ddlLockType.SelectedValue, out lockType);
            // The first call passes start and end 0 and flag 1 and returns the total in its first
            // cell. RecordCount is set before StartRecordIndex and EndRecordIndex are read, so the
            // page range matches the current filters.
            this.anpDataPager.RecordCount = int.Parse(this.proxyInfo.GetProxyList(base.Proxy.ProxyID, proxyName, proxyId, 0, 0, 1, null, lockType, parentProxyId, parentProxyName
                ).Tables[0].Rows[0][0].ToString());
            int startIndex = this.anpDataPager.StartRecordIndex;
            int endIndex = this.anpDataPager.EndRecordIndex;
            // The second call passes flag 0, this page's index range and the sort string, and
            // fetches only the rows for this page.
            DataSet proxyList = this.proxyInfo.GetProxyList(
                base.Proxy.ProxyID, proxyName, proxyId, startIndex, endIndex, 0, GetOrderByStr(), lockType, parentProxyId,
                parentProxyName);
            this.reptDataPager.DataSource = proxyList;
            this.reptDataPager.DataBind();
            // Totals are fetched only when the box is ticked and the page has at least one row.
            // Otherwise the totals row is hidden, so figures from an earlier bind are not left
            // showing.
            if (isStat.Checked && proxyList.Tables[0].Rows.Count > 0)
            {
                DataSet stats = this.proxyInfo.GetProxyStat(base.Proxy.ProxyID, proxyName, proxyId, lockType, parentProxyId, parentProxyName);
                DataRow statRow = stats.Tables[0].Rows[0];
                // Both totals go through FormatMoney, the member count included.
                this.totalScoreSpan.InnerText = FormatMoney(statRow["TotalScore"]);
                this.totalMembersSpan.InnerText = FormatMoney(statRow["TotalMembers"]);
                this.statTr.Visible = true;
            }
            else
            {
                this.statTr.Visible = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            this.BindData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request sets up filters and binds. Postbacks rely on btnQuery_Click
            // or the pager event to rebind.
            if (!base.IsPostBack)
            {
                this.InitQuery();
                // The add button is hidden when the current proxy is already at the level
                // GetMaxProxyLevel reports.
                if (this.proxyInfo.GetMaxProxyLevel() == base.Proxy.ProxyLevel)
                {
                    this.addBtn.Visible = false;
                }
                this.BindData();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitQuery()
        {
            // A missing or blank value defaults each of the three drop-downs to "0". The text
            // boxes take the raw value, which is null when the parameter is absent.
            this.ddlParentProxyQueryType.SelectedValue = string.IsNullOrWhiteSpace(this.Request.QueryString[LeftS("cGFyZW50UHJveHlRdWVyeVR5cGU=")]) ? "0" : this.Request.QueryString[LeftS("cGFyZW50UHJveHlRdWVyeVR5cGU=")];
            this.txtParentProxyId.Value = this.Request.QueryString[LeftS("cGFyZW50UXVlcnlDb250ZW50")];
            this.ddlProxyQueryType.SelectedValue = string.IsNullOrWhiteSpace(this.Request.QueryString[LeftS("cXVlcnlUeXBl")]) ? "0" : this.Request.QueryString[LeftS("cXVlcnlUeXBl")];
            this.txtProxyId.Value = this.Request.QueryString[LeftS("cXVlcnlDb250ZW50")];
            this.ddlLockType.SelectedValue = string.IsNullOrWhiteSpace(this.Request.QueryString[LeftS("Zm9yd2FyZFByb3h5SWQ=")]) ? "0" : this.Request.QueryString[LeftS("Zm9yd2FyZFByb3h5SWQ=")];
            // The box is ticked only when that parameter is present and its upper-cased value
            // equals the expected string.
            this.isStat.Checked = !string.IsNullOrWhiteSpace(this.Request.QueryString[LeftS("YWN0aW9uSWQ=")]) && (this.Request.QueryString[LeftS("YWN0aW9uSWQ=")].ToUpper() == LeftS("T1BZRC1DSElOQS1PTElNQ0PvvrvvvrFXXkBCLUlT"));
            // The sort field and direction from the base page are copied into hidden inputs that
            // are posted with the form.
            this.hdOrderByField.Value = this.OrderByField;
            this.hdOrderByType.Value = this.OrderByType;
        }
    }
}
