/*
 * Searches pay orders for the signed-in proxy and shows them a page at a time. Filters come from
 * the query string on first load, and the query button and pager rebind from the current control
 * values. BindData resolves the keyword to a user ID, works out the time range, and asks
 * BLL.PayOrder for a row count to size the AspNetPager. It then fetches only that page's rows and,
 * when the stat box is ticked, the up and down score totals.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using ObteVel.Common;
using ObteVel.ProxyWeb.Public;
using Wuqi.Webdiyer;

namespace ObteVel.ProxyWeb.SysRoot
{
    public class PayOrders : AdminBase
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList drpOrderType;
        protected DropDownList drpOrderCategory;
        protected HtmlInputText txtBeginTime;
        protected HtmlInputText txtEndTime;
        protected DropDownList ddlQueryType;
        protected HtmlInputText txtKeyword;
        protected HtmlInputText txtHandlerUserAccount;
        protected HtmlInputCheckBox isStat;
        protected Button btnQuery;
        protected HtmlInputHidden hdOrderByType;
        protected HtmlInputHidden hdOrderByField;
        protected Repeater reptDataPager;
        protected HtmlGenericControl statDiv;
        protected HtmlGenericControl totalUpScoreSpanRMB;
        protected HtmlGenericControl totalUpScoreSpan;
        protected HtmlGenericControl totalDownScoreSpanRMB;
        protected HtmlGenericControl totalDownScoreSpan;
        protected AspNetPager anpDataPager;

        private BLL.PayOrder bllOrder = new BLL.PayOrder();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Filters are copied from the query string only on the first request. On postbacks the
            // controls keep their posted values and the event handlers call BindData.
            if (!IsPostBack)
            {
                InitParameter();
                BindData();
            }
        }

        //初始化
        private void InitParameter()
        {
            // A blank or missing value falls back to "0" for each dropdown.
            string drpOrderType = string.IsNullOrWhiteSpace(Request.QueryString["drpOrderType"]) ? "0" : Request.QueryString["drpOrderType"];
            this.drpOrderType.SelectedValue = drpOrderType;
            string drpOrderCategory = string.IsNullOrWhiteSpace(Request.QueryString["drpOrderCategory"]) ? "0" : Request.QueryString["drpOrderCategory"];
            this.drpOrderCategory.SelectedValue = drpOrderCategory;
            // With no dates given, the boxes default to today from 00:00:00 to 23:59:59, so the
            // first load shows only today's orders.
            string txtBeginTime = string.IsNullOrWhiteSpace(Request.QueryString["txtBeginTime"]) ? System.DateTime.Now.ToString("yyyy-MM-dd 00:00:00") : Request.QueryString["txtBeginTime"];
            string txtEndTime = string.IsNullOrWhiteSpace(Request.QueryString["txtEndTime"]) ? System.DateTime.Now.ToString("yyyy-MM-dd 23:59:59") : Request.QueryString["txtEndTime"];
            this.txtBeginTime.Value = txtBeginTime;
            this.txtEndTime.Value = txtEndTime;
            string ddlQueryType = string.IsNullOrWhiteSpace(Request.QueryString["ddlQueryType"]) ? "0" : Request.QueryString["ddlQueryType"];
            this.ddlQueryType.SelectedValue = ddlQueryType;
            this.txtKeyword.Value = Request.QueryString["txtKeyword"];
            this.txtHandlerUserAccount.Value = Request.QueryString["txtHandlerUserAccount"];
            // Checked only when the isStat value equals "TRUE" ignoring case; any other value
            // leaves it unchecked.
            this.isStat.Checked = (string.IsNullOrWhiteSpace(Request.QueryString["isStat"]) ? 0 : Request.QueryString["isStat"].ToUpper() == "TRUE" ? 1 : 0) == 1;
            //排序
            this.hdOrderByField.Value = this.OrderByField;
            this.hdOrderByType.Value = this.OrderByType;
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        protected void BindData()
        {
            // Status is fixed at 99 for every query on this page.
            int queryStatus = 99;
            int orderType = int.Parse(drpOrderType.SelectedValue);
            int orderCategory = int.Parse(drpOrderCategory.SelectedValue);
            int queryUserId = 0;
            string strKeyword = txtKeyword.Value.Trim();
            if (!string.IsNullOrEmpty(strKeyword))
            {
                // For query type "0", a numeric keyword is used directly as the user ID.
                if (ddlQueryType.SelectedValue == "0" && PageValidate.IsNumber(strKeyword))
                {
                    queryUserId = int.Parse(strKeyword);

                }
                else if (ddlQueryType.SelectedValue == "0" && !PageValidate.IsNumber(strKeyword))
                {
                    // A non-numeric keyword for type "0", or an account that is not found for type
                    // "1", is replaced by this fixed user ID rather than 0. An empty keyword keeps
                    // 0.
                    queryUserId = 999999999;
                }

                if (ddlQueryType.SelectedValue == "1")
                {
                    //account
                    Model.Members members = new BLL.Members().GetModel(strKeyword);
                    if (members != null)
                    {
                        queryUserId = members.UserID;
                    }
                    else
                    {
                        queryUserId = 999999999;
                    }
                }
            }
            // These are the bounds used when a box is empty or cannot be parsed: a fixed start
            // date and the start of tomorrow as the end.
            DateTime beginTime = Convert.ToDateTime("2015-10-01");
            DateTime endTime = DateTime.Now.Date.AddDays(1);
            DateTime inputTime;
            if (txtBeginTime.Value != "" && DateTime.TryParse(txtBeginTime.Value.Trim(), out inputTime))
                beginTime = inputTime;
            if (txtEndTime.Value != "" && DateTime.TryParse(txtEndTime.Value.Trim(), out inputTime))
                endTime = inputTime;

            string HandleUserAccount = txtHandlerUserAccount.Value.Trim();
            //数据绑定
            int count = int.Parse(bllOrder.GetUserPayOrders(queryUserId, queryStatus, 0, 0, HandleUserAccount, beginTime, endTime, orderType, (short)1, base.Proxy.ProxyID, orderCategory).Tables[0].Rows[0][0].ToString());

            //配置分页
            this.anpDataPager.RecordCount = count;
            // The count query just before this (flag 1, indexes 0 and 0) has its first cell parsed
            // as the total and given to the pager. The start and end record indexes are read only
            // after that, so they match the current page against the current total.
            int startIndex = this.anpDataPager.StartRecordIndex;
            int endIndex = this.anpDataPager.EndRecordIndex;

            // Second query with flag 0 fetches only the rows from startIndex to endIndex, ordered
            // by the query-string sort fragment, or with no explicit order when that fragment is
            // null.
            DataSet ds = bllOrder.GetUserPayOrders(queryUserId, queryStatus, startIndex, endIndex, HandleUserAccount, beginTime, endTime, orderType, (short)0, base.Proxy.ProxyID, orderCategory, this.GetOrderByStr());

            this.reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
            // Totals are computed only when requested. They use the same filters but not the page
            // range, so they cover every matching order.
            if (isStat.Checked)
            {
                DataSet stats = bllOrder.StatisticUserPayOrders(queryUserId, queryStatus, HandleUserAccount, beginTime, endTime, orderType, base.Proxy.ProxyID, orderCategory);
                // Assumes the statistics query returns at least one row holding the four total
                // columns.
                DataRow row_stat = stats.Tables[0].Rows[0];
                this.totalUpScoreSpan.InnerText = FormatMoney(row_stat["totalUpScore"]);
                this.totalUpScoreSpanRMB.InnerText = FormatMoney(row_stat["totalUpScoreRMB"]);
                this.totalDownScoreSpan.InnerText = FormatMoney(row_stat["totalDownScore"]);
                this.totalDownScoreSpanRMB.InnerText = FormatMoney(row_stat["totalDownScoreRMB"]);
                statDiv.Visible = true;
            }
            else
            {
                statDiv.Visible = false;
            }
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

        protected void rblOrderStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindData();
        }

        /// <summary>
        /// Static so the page markup can call it while binding rows; unknown status codes give an
        /// empty label.
        /// </summary>
        public static string GetOrderStatus(string StatusId)
        {
            string StatusTitle = "";
            switch (StatusId)
            {
                case "-1":
                    StatusTitle = "取消订单";
                    break;
                case "0":
                    StatusTitle = "待处理";
                    break;
                case "1":
                    StatusTitle = "完成";
                    break;
                default:
                    break;
            }
            return StatusTitle;
        }

        /// <summary>
        /// Maps category codes "100" to "102" to labels; any other code gives an empty string.
        /// </summary>
        public static string GetOrderCategory(string CategoryId)
        {
            string StatusTitle = "";
            switch (CategoryId)
            {
                case "100":
                    StatusTitle = "后台操作";
                    break;
                case "101":
                    StatusTitle = "实卡充值";
                    break;
                case "102":
                    StatusTitle = "第三方支付";
                    break;
                default:
                    break;
            }
            return StatusTitle;
        }

        /// <summary>
        /// Rebinds from the current control values and resets no page index.
        /// </summary>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            BindData();
        }
    }
}
