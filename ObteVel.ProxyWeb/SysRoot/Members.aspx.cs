/*
 * Searches and pages the members visible to the logged-in proxy. Members can be matched by numeric
 * ID or name, owning proxies by numeric ID or account name, and a lock-type list narrows results.
 * InitParameter seeds the controls from the query string on first load. BindData turns them into
 * GetMemberList arguments, calling once for the count and once for the current page range. When
 * the statistics box is checked and the page has rows, GetMemberStat supplies the totals shown in
 * a summary row.
 */
namespace ObteVel.ProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using ObteVel.Common;
    using ObteVel.ProxyWeb.Public;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Wuqi.Webdiyer;

    public class Members : AdminBase
    {
        private ObteVel.BLL.Members bllMember = new ObteVel.BLL.Members();
        protected HtmlForm form1;
        protected HtmlInputCheckBox isStat;
        protected HtmlInputHidden hdOrderByField;
        protected HtmlInputHidden hdOrderByType;
        protected HtmlInputText txtKeyword;
        protected HtmlInputText txtProxyId;
        protected Button btnQuery;
        protected AspNetPager anpDataPager;
        protected DropDownList ddlLockType;
        protected DropDownList ddlProxyQueryType;
        protected DropDownList ddlQueryType;
        protected HtmlGenericControl allTaxSpan;
        protected HtmlGenericControl totalDownScoreSpan;
        protected HtmlGenericControl totalScoreSpan;
        protected HtmlGenericControl totalUpScoreSpan;
        protected HtmlGenericControl totalWinSpan;
        protected HtmlTableRow statTr;
        protected Repeater reptDataPager;
        private ObteVel.BLL.ProxyInfo proxyInfoBll = new ObteVel.BLL.ProxyInfo();

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            this.BindData();
        }

        protected void BindData()
        {
            // requestProxyId overrides txtProxyId only on the first GET, after InitParameter has
            // set it; later postbacks keep the typed value.
            string strProxy = Request.QueryString["requestProxyId"];
            if (!IsPostBack && !string.IsNullOrWhiteSpace(strProxy))
            {
                txtProxyId.Value = strProxy;
            }

            int uid = 0;
            string uName = "";
            int ProxyId = 0;
            string pName = "";
            // noSuchId replaces a filter when the input cannot give an ID, meaning a non-numeric
            // ID keyword or an unknown proxy account. Example: keyword "abc" with query type 0
            // gives uid 999999999 rather than the 0 used for a blank box.
            int noSuchId = 999999999;
            // Query type 0 filters by member ID and 1 by member name; any other value applies
            // neither.
            if (ddlQueryType.SelectedValue == "0")
            {
                if (txtKeyword.Value.Trim() != "" && PageValidate.IsNumber(txtKeyword.Value.Trim()))
                {
                    uid = Convert.ToInt32(txtKeyword.Value.Trim());
                }
                else if (txtKeyword.Value.Trim() != "" && !PageValidate.IsNumber(txtKeyword.Value.Trim()))
                {
                    uid = noSuchId;
                }
            }
            else if (ddlQueryType.SelectedValue == "1")
            {
                if (txtKeyword.Value.Trim() != "")
                    uName = txtKeyword.Value.Trim();
            }

            // Proxy type 0 takes a numeric proxy ID; type 1 resolves an account name through
            // ProxyInfo.GetModel.
            if (ddlProxyQueryType.SelectedValue == "0")
            {
                if (txtProxyId.Value.Trim() != "" && PageValidate.IsNumber(txtProxyId.Value.Trim()))
                {
                    ProxyId = Convert.ToInt32(txtProxyId.Value.Trim());
                }
                else if (txtProxyId.Value.Trim() != "" && !PageValidate.IsNumber(txtProxyId.Value.Trim()))
                {
                    ProxyId = noSuchId;
                }
            }
            else if (ddlProxyQueryType.SelectedValue == "1")
            {
                if (txtProxyId.Value.Trim() != "")
                {
                    pName = txtProxyId.Value.Trim();
                    ObteVel.Model.ProxyInfo proxy = proxyInfoBll.GetModel(pName);

                    if (proxy != null)
                    {
                        ProxyId = proxy.ProxyID;
                    }
                    else
                    {
                        ProxyId = noSuchId;
                    }
                }
            }
            int lockType = -1;
            // If parsing fails, lockType ends up 0, not -1, because TryParse always writes its out
            // value.
            int.TryParse(ddlLockType.SelectedValue, out lockType);

            //获取总条数
            int recordCount = int.Parse(bllMember.GetMemberList(Proxy.ProxyID, uName, uid, 0, 0, 1, ProxyId, lockType, null).Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = recordCount;
            int startIndex = anpDataPager.StartRecordIndex;
            int endIndex = anpDataPager.EndRecordIndex;
            DataSet ds = this.bllMember.GetMemberList(Proxy.ProxyID, uName, uid, startIndex, endIndex, 0, ProxyId, lockType, this.GetOrderByStr());
            this.reptDataPager.DataSource = ds;
            this.reptDataPager.DataBind();
            // The totals query gets the same filters plus ProxyLevel but no paging. Its first row
            // feeds the five spans, and the summary row is hidden when the box is unchecked or the
            // page is empty.
            if (this.isStat.Checked)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow row = this.bllMember.GetMemberStat(base.Proxy.ProxyID, base.Proxy.ProxyLevel, uName, uid, ProxyId, lockType).Tables[0].Rows[0];
                    this.allTaxSpan.InnerText = this.FormatMoney(row["allTax"]);
                    this.totalUpScoreSpan.InnerText = this.FormatMoney(row["totalUpScore"]);
                    this.totalDownScoreSpan.InnerText = this.FormatMoney(row["totalDownScore"]);
                    this.totalWinSpan.InnerText = this.FormatMoney(row["totalWin"]);
                    this.totalScoreSpan.InnerText = this.FormatMoney(row["totalScore"]);
                    this.statTr.Visible = true;
                }
                else
                {
                    this.statTr.Visible = false;
                }
            }
            else
            {
                this.statTr.Visible = false;
            }
        }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            // Rebinds using the filter values as currently posted.
            this.BindData();
        }

        private void InitParameter()
        {
            // Missing query values default to "0" for all three drop-downs, and isStat is checked
            // only for a case-insensitive "true".
            string proxyQueryType = string.IsNullOrWhiteSpace(Request.QueryString["ddlProxyQueryType"]) ? "0" : Request.QueryString["ddlProxyQueryType"];
            this.txtProxyId.Value = base.Request.QueryString["txtProxyId"];
            string queryType = string.IsNullOrWhiteSpace(Request.QueryString["ddlQueryType"]) ? "0" : Request.QueryString["ddlQueryType"];
            this.txtKeyword.Value = base.Request.QueryString["txtKeyword"];
            string lockType = string.IsNullOrWhiteSpace(Request.QueryString["ddlLockType"]) ? "0" : Request.QueryString["ddlLockType"];
            isStat.Checked = (base.Request.QueryString["isStat"] != null && base.Request.QueryString["isStat"].ToUpper() == "TRUE") ? true : false;
            this.ddlProxyQueryType.SelectedValue = proxyQueryType;
            this.ddlQueryType.SelectedValue = queryType;
            this.ddlLockType.SelectedValue = lockType;
            this.hdOrderByField.Value = this.OrderByField;
            this.hdOrderByType.Value = this.OrderByType;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                this.InitParameter();
                this.BindData();
            }
        }
    }
}
