/*
 * Lists a proxy's pay orders with filtering, paging and optional totals. On the first request,
 * Page_Load fills the filter controls from the query string and then calls BindData. The query
 * button and the pager both call BindData again, which reads the current control values. BindData
 * turns the keyword into a user id and parses the date range. If totals are requested it fills the
 * statistics spans, then asks GetUserPayOrders once for the row count and once for the current
 * page, and binds that page to the repeater. Two static helpers turn status and category codes
 * into display text, some of it HTML.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using ObteVel.Common;
using ObteVel.Model;
using ObteVel.BLL;
//using ObteVel.QPProxyWeb.Common;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class PayOrders : AdminBase
    {
        /// <summary>
        /// 订单文件处理类
        /// </summary>
        private ObteVel.BLL.PayOrder PayOrderBLL = new ObteVel.BLL.PayOrder();

        /// <summary>
        /// 页面载入
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request, so on postbacks the values the user entered are not
            // overwritten by the query string.
            if (!IsPostBack)
            {
                // A missing or blank OrderTypeId falls back to "0"; the same rule applies to
                // OrderCategoryId and querytype below.
                string OrderTypeId = string.IsNullOrWhiteSpace(Request.QueryString["OrderTypeId"]) ? "0" : Request.QueryString["OrderTypeId"];
                drpOrderType.SelectedValue = OrderTypeId;

                string OrderCategoryId = string.IsNullOrWhiteSpace(Request.QueryString["OrderCategoryId"]) ? "0" : Request.QueryString["OrderCategoryId"];
                drpOrderCategory.SelectedValue = OrderCategoryId;

                // Both BeginTime and EndTime default to today's date in yyyy-MM-dd form.
                string beginTime = string.IsNullOrWhiteSpace(Request.QueryString["BeginTime"]) ? DateTime.Now.ToString("yyyy-MM-dd") : Request.QueryString["BeginTime"];
                string queryType = string.IsNullOrWhiteSpace(Request.QueryString["querytype"]) ? "0" : Request.QueryString["querytype"];
                ddlQueryType.SelectedValue = queryType;
                txtKeyword.Value = Request.QueryString["keyword"];
                txtHandlerUserAccount.Value = Request.QueryString["HandlerUserAccount"];
                txtBeginTime.Value = beginTime;
                string endTime = string.IsNullOrWhiteSpace(Request.QueryString["EndTime"]) ? DateTime.Now.ToString("yyyy-MM-dd") : Request.QueryString["EndTime"];
                txtEndTime.Value = endTime;
                // Only the text "true", in any letter case, turns statistics on; a missing, blank
                // or different value leaves the box unchecked.
                isStat.Checked = string.IsNullOrWhiteSpace(Request.QueryString["IsStat"]) ? false : Request.QueryString["IsStat"].ToUpper() == "TRUE";

                //排序类型和字段
                hdOrderByField.Value = OrderByField;
                // The sort field and direction come from the base class and are copied into hidden
                // inputs on the page.
                hdOrderByType.Value = OrderByType;

                // 绑定数据
                BindData();

            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        protected void BindData()
        {
            // Stays 0 when the keyword is empty or the query type is neither "0" nor "1".
            int UserId = 0;
            // Passed unchanged to the statistics call and to both order queries; no control on
            // this page changes it.
            int OrderStatus = 99;
            int OrderType = int.Parse(this.drpOrderType.SelectedValue);
            int OrderCategoryId = int.Parse(this.drpOrderCategory.SelectedValue);
            string keyword = txtKeyword.Value.Trim();
            if (!string.IsNullOrEmpty(keyword))
            {
                // Query type "0" treats the keyword as a numeric player id, and "1" looks it up as
                // a nickname.
                if (ddlQueryType.SelectedValue == "0")
                {
                    if (ObteVel.Common.PageValidate.IsNumber(keyword))
                    {
                        // 按玩家ID查询
                        UserId = Convert.ToInt32(keyword);
                    }
                    else
                    {
                        // A keyword that is not numeric yields the fixed id 999999999 instead of
                        // the 0 used when no keyword is given.
                        UserId = 999999999;
                    }
                }
                else if (ddlQueryType.SelectedValue == "1")
                {
                    // 按昵称查询时,查询该昵称是否存在
                    ObteVel.Model.Members model = (new ObteVel.BLL.Members()).GetModel(keyword);
                    if (model != null)
                    {
                        UserId = model.UserID;
                    }
                    else
                    {
                        // A nickname with no matching member yields the same fixed id as a
                        // non-numeric keyword.
                        UserId = 999999999;
                    }
                }
            }

            //时间限制
            DateTime sBeginTime = Convert.ToDateTime("1900-01-01");
            // The default end is midnight at the start of tomorrow, so the upper bound covers all
            // of today.
            DateTime sEndTime = DateTime.Now.Date.AddDays(1);
            DateTime sInputTime;
            // Text that does not parse leaves the default in place without an error, and a bare
            // yyyy-MM-dd value parses to midnight of that day.
            if (txtBeginTime.Value != "" && DateTime.TryParse(txtBeginTime.Value.Trim(), out sInputTime))
            {
                sBeginTime = sInputTime;
            }
            if (txtEndTime.Value != "" && DateTime.TryParse(txtEndTime.Value.Trim(), out sInputTime))
            {
                sEndTime = sInputTime;
            }

            string soperUserAccount = txtHandlerUserAccount.Value.Trim();

            if (isStat.Checked)
            {
                // 显示统计
                statDiv.Visible = true;
                // Uses the same user, status, operator, date, type, proxy and category filters as
                // the list, but with no paging or sort order.
                DataSet StatUserPayOrderRecords = PayOrderBLL.StatisticUserPayOrders(UserId, OrderStatus, soperUserAccount, sBeginTime, sEndTime, OrderType, Proxy.ProxyID, OrderCategoryId);

                //统计合计
                DataRow total = StatUserPayOrderRecords.Tables[0].Rows[0];

                totalUpScoreSpan.InnerText = FormatMoney(total["totalPaySuccessAmount"]);
                totalUpScoreSpanRMB.InnerText = FormatMoney(total["totalPaySuccessAmountRMB"]);

                totalDownScoreSpan.InnerText = FormatMoney(total["totalPayingAmount"]);
                totalDownScoreSpanRMB.InnerText = FormatMoney(total["totalPayingAmountRMB"]);
            }
            else
            {
                // When statistics are off the totals block is hidden, and the span values from any
                // earlier render are not recalculated.
                statDiv.Visible = false;
            }

            // 统计记录数
            int recordCount = int.Parse(PayOrderBLL.GetUserPayOrders(UserId, OrderStatus, 0, 0, soperUserAccount, sBeginTime, sEndTime, OrderType, 1, Proxy.ProxyID, OrderCategoryId, null).Tables[0].Rows[0][0].ToString());
            // 设置记录总数
            anpDataPager.RecordCount = recordCount;
            // 读取订单
            DataSet PayOrderRecords = PayOrderBLL.GetUserPayOrders(UserId, OrderStatus, 
                anpDataPager.StartRecordIndex, anpDataPager.EndRecordIndex, 
                soperUserAccount, sBeginTime, sEndTime, OrderType, 0, Proxy.ProxyID, 
                OrderCategoryId, GetOrderByStr());

            //绑定数据到Repeater
            reptDataPager.DataSource = PayOrderRecords;
            // 绑定数据
            reptDataPager.DataBind();

        }

        /// <summary>
        /// 页面跳转
        /// </summary>
        protected void anpDataPager_PageChanged(Object sender, EventArgs e)
        {
            // The pager's start and end record indexes already point to the new page when BindData
            // reads them.
            BindData();
        }


        /// <summary>
        /// 状态查询
        /// </summary>
        protected void rblOrderStatus_SelectedIndexChanged(Object sender, EventArgs e)
        {
            BindData();
        }


        /// <summary>
        /// 获得订单状态
        /// </summary>
        public static string GetOrderStatus(string StatusId)
        {
            string status = "";

            // A null or unrecognised code falls to the default case and returns an empty string.
            switch (StatusId)
            {
                // Only the failure state returns inline-styled HTML, so callers receive markup
                // rather than plain text for code "2".
                case "2": status = "<span style='color:red;font-weight:bold;'>失 败</span>"; break;
                case "0": status = "待付款"; break;
                case "1": status = "已付款"; break;
                default: status = ""; break;
            }


            return status;
        }

        /// <summary>
        /// 获得订单类型：金币or欢乐豆
        /// </summary>
        public static string GetOrderCategory(string CategoryId)
        {
            string status = "";

            switch (CategoryId)
            {
                // Codes "0" and "1" each map to a coloured, bold label, and any other value
                // returns an empty string.
                case "0": status = "<span style='color:blue;font-weight:bold;'>欢 乐 豆</span>"; break;
                case "1": status = "<span style='color:red;font-weight:bold;'> 金     币</span>"; break;
                default: status = ""; break;
            }


            return status;
        }

        /// <summary>
        /// Rebinds using whatever the filter controls currently hold, not the query string.
        /// </summary>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            BindData();
        }
    };
};
