/*
 * Shows profit figures for the signed-in proxy. On the first load, the filter controls are filled
 * from the query string and bound. BindData turns the dates, query type, keyword and handle type
 * into filter values. It then calls GetProxyProfitList twice. The first call applies the proxy-ID
 * filter and keeps the first row of table 0 in row. The second call drops the ID filter and keeps
 * the first row of table 1 in row2.
 */
using System;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObteVel.Common;
using ObteVel.BLL;
using ObteVel.Model;
using System.Web.Security;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public class ProxyProfit : AdminBase
    {
        /// <summary>
        /// First row of table 0 from the filtered query; left null when that table has no rows.
        /// </summary>
        public DataRow row;
        /// <summary>
        /// First row of table 1 from the query run without an ID filter; left null when that table
        /// has no rows.
        /// </summary>
        public DataRow row2;
        private ObteVel.BLL.ProxyInfo proxyInfoSer2 = new ObteVel.BLL.ProxyInfo();

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputText txtBeginTime;
        protected HtmlInputText txtEndTime;
        protected DropDownList ddlQueryType;
        protected HtmlInputText txtKeyword;
        protected DropDownList ddlHandleType;
        protected Button btnQuery;


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The s_d and e_d query-string values prefill the date range, so a link can open
                // the page already filtered.
                this.txtBeginTime.Value = Request.QueryString["s_d"];

                this.txtEndTime.Value = Request.QueryString["e_d"];

                string keyword = Request.QueryString["keyword"];
                string ut_type = Request.QueryString["ut_type"];

                // A keyword passed in the query string is always treated as a proxy ID, so the
                // query type is forced to "0".
                if (!String.IsNullOrWhiteSpace(keyword))
                {
                    this.ddlQueryType.SelectedValue = "0";
                    this.txtKeyword.Value = keyword;

                }
                if (String.IsNullOrWhiteSpace(ut_type))
                {
                    this.ddlHandleType.SelectedValue = "0";
                }
                else
                {
                    this.ddlHandleType.SelectedValue = ut_type;
                }

                BindData();
            }
        }

        //数据绑定
        protected void BindData()
        {
            int proxyId = 0;
            DateTime? sTime = null;
            DateTime? eTime = null;
            int handleType = 0;
            string keyword = "";

            // Convert.ToInt32 throws if the selected handle type is not numeric.
            handleType = Convert.ToInt32(ddlHandleType.SelectedValue);
            if (this.txtBeginTime.Value.Trim() != "")
            {
                // DateTime.Parse throws on text it cannot read as a date, so a malformed date
                // fails the request.
                sTime = DateTime.Parse(this.txtBeginTime.Value);
            }
            if (this.txtEndTime.Value.Trim() != "")
            {
                eTime = DateTime.Parse(this.txtEndTime.Value);
            }
            proxyId = 0;
            keyword = "";
            if (this.ddlQueryType.SelectedValue == "0")
            {
                // Only numeric keywords become a proxy ID in ID mode.
                if (this.txtKeyword.Value.Trim() != "" && PageValidate.IsNumber(this.txtKeyword.Value.Trim()))
                {
                    proxyId = Convert.ToInt32(txtKeyword.Value.Trim());
                }
                else if (this.txtKeyword.Value.Trim() != "")
                {
                    // A non-numeric keyword gets a fixed positive ID instead of staying 0, so the
                    // own-ID fallback below does not apply to it.
                    proxyId = 999999999;
                }
            }
            else if (this.ddlQueryType.SelectedValue == "1")
            {
                keyword = this.txtKeyword.Value.Trim();
            }

            // With no usable filter, the query defaults to the current proxy. For example, an
            // empty keyword in mode "0" leaves proxyId 0 and keyword "", so proxyId becomes
            // Proxy.ProxyID.
            if (proxyId <= 0 && string.IsNullOrWhiteSpace(keyword))
            {
                proxyId = Proxy.ProxyID;
                //查询自己也能看见自己的流水
            }
            DataSet summary = proxyInfoSer2.GetProxyProfitList(Proxy.ProxyID, sTime, eTime, proxyId, keyword, handleType, 0, 1, 0, null);
            if (summary.Tables[0].Rows.Count > 0)
            {
                row = summary.Tables[0].Rows[0];
            }

            // This call passes 0 as the ID filter but keeps the keyword, so row2 does not depend
            // on the typed proxy ID.
            DataSet own = proxyInfoSer2.GetProxyProfitList(Proxy.ProxyID, sTime, eTime, 0, keyword, handleType, 0, 1, 0, null);
            if (own.Tables[1].Rows.Count > 0)
            {
                row2 = own.Tables[1].Rows[0];
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            BindData();
        }
    }
}
