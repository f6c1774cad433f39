/*
 * Shows profit summaries for the logged-in proxy or one of its lower proxies. On the first
 * request, filter controls are filled from the query string and BindData runs; the Query button
 * runs it again. BindData turns the controls into dates, a proxy ID or a keyword, and a status. It
 * then calls GetProxyProfitList twice and keeps one row from each result in the public fields row
 * and row2.
 */
using System.Data;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;
using ObteVel.Common;

namespace ObteVel.QPProxyWeb.MSysRoot
{
    public class ProxyProfit : MobileAdminBase
    {
        /// <summary>
        /// Either field stays null when its table has no rows.
        /// </summary>
        public DataRow row, row2;

        protected HtmlForm Form1;
        protected HtmlGenericControl Span2;
        protected HtmlInputText txtBeginTime;
        protected HtmlInputText txtEndTime;
        protected DropDownList ddlHandleType;
        protected DropDownList ddlQueryType;
        protected HtmlInputText txtKeyword;
        protected Button btnQuery;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Values are copied as given; BindData later runs DateTime.Parse on any non-blank
                // text, which throws if it cannot be parsed.
                this.txtBeginTime.Value = Request.QueryString["beginDate"];
                this.txtEndTime.Value = Request.QueryString["endDate"];

                string kw = Request.QueryString["kw"];
                if (!string.IsNullOrWhiteSpace(kw))
                {
                    this.txtKeyword.Value = kw;
                    // A keyword from the query string forces query type "0", so it is treated as a
                    // proxy ID.
                    this.ddlQueryType.SelectedValue = "0";
                }

                string handleType = Request.QueryString["st"];
                if (!string.IsNullOrWhiteSpace(handleType))
                {
                    this.ddlHandleType.SelectedValue = handleType;
                }
                else
                {
                    // With no "st" parameter, the status list defaults to "0".
                    this.ddlHandleType.SelectedValue = "0";
                }

                this.BindData();
            }
        }

        protected void BindData()
        {
            DateTime? beginDate = null;
            DateTime? endDate = null;
            string queryType;
            int proxyID;
            string keyword;
            int handleStatus;

            if (!string.IsNullOrWhiteSpace(this.txtBeginTime.Value))
            {
                beginDate = DateTime.Parse(this.txtBeginTime.Value);
            }

            if (!string.IsNullOrWhiteSpace(this.txtEndTime.Value))
            {
                endDate = DateTime.Parse(this.txtEndTime.Value);
            }

            proxyID = 0;
            keyword = "";

            queryType = this.ddlQueryType.SelectedValue;
            switch (queryType)
            {
                case "0":
                    // The keyword becomes the proxy ID only if it is numeric and IsLowerProxy
                    // accepts it under the current proxy; for example, "123" that is not a lower
                    // proxy leaves proxyID at 0.
                    if (this.txtKeyword.Value.Trim() != "" 
                        && ObteVel.Common.PageValidate.IsNumber(this.txtKeyword.Value.Trim())
                        && this.bllProxy.IsLowerProxy(this.Proxy.ProxyID, Convert.ToInt32(this.txtKeyword.Value.Trim())))
                    {
                        proxyID = Convert.ToInt32(this.txtKeyword.Value.Trim());
                    }

                    break;

                case "1":
                    if (this.txtKeyword.Value.Trim() != "")
                    {
                        keyword = this.txtKeyword.Value.Trim();
                    }

                    break;
            }

            handleStatus = Convert.ToInt32(this.ddlHandleType.SelectedValue);

            // With neither a valid ID nor a name keyword, the query falls back to the current
            // proxy's own ID.
            if (proxyID <= 0 && string.IsNullOrWhiteSpace(keyword))
            {
                proxyID = this.Proxy.ProxyID;
            }

            // The current proxy is passed first and the chosen proxyID is passed as the filter;
            // only the first row of the first table is kept.
            DataSet profit = this.bllProxy.GetProxyProfitList(this.Proxy.ProxyID,
                beginDate, endDate,
                proxyID, keyword, handleStatus, 0,
                1, 0, null);
            if (profit.Tables[0].Rows.Count > 0)
            {
                this.row = profit.Tables[0].Rows[0];
            }

            // Here the chosen proxyID is passed first and the filter is 0; Tables[1] is read, so
            // this result must hold at least two tables.
            DataSet ds = this.bllProxy.GetProxyProfitList(proxyID,
                beginDate, endDate,
                0, keyword, handleStatus, 0,
                1, 0, null);
            if (ds.Tables[1].Rows.Count > 0)
            {
                this.row2 = ds.Tables[1].Rows[0];
            }
        }

        /// <summary>
        /// The query string is not read again here, so the current control values drive the query.
        /// </summary>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            this.BindData();
        }
    }
}
