/*
 * Shows sent bonus records of the logged-in proxy, filtered by an optional proxy ID, a time range
 * and a summary switch. The first load fills the filter boxes from the query string, with today as
 * the default range, and binds. The query button and page changes bind again from the posted
 * filter values. Each bind counts the rows, sets the pager and fetches the current page, then
 * shows it in the detail repeater or, in summary mode, in the second repeater.
 */
using ObteVel.BLL;
using ObteVel.Common;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;
using ObteVel.Model.Enum;
namespace ObteVel.ProxyWeb.SysRoot
{
    public partial class SendBounsDetail : ObteVel.ProxyWeb.Public.AdminBase
    {
        #region 属性
        /// <summary>
        /// Business object for both GetSendBonusDetail calls.
        /// </summary>
        ProxyInfo bllProxyInfo = new ProxyInfo();
        #endregion

        #region 加载
        /// <summary>
        /// 加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                InitParameter();
                BindData();
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void InitParameter()
        {
            ProxyIdText.Value = Request.QueryString["ProxyIdText"];
            string ddlQueryType = string.IsNullOrWhiteSpace(Request.QueryString["ddlQueryType"]) ? "0" : Request.QueryString["ddlQueryType"];
            // Missing times default to the start and end of the current day as yyyy-MM-dd HH:mm:ss
            // text, which BindData later parses back.
            string startTime = string.IsNullOrWhiteSpace(Request.QueryString["txtStartTime"]) ? DateTime.Now.ToString("yyyy-MM-dd 00:00:00") : Request.QueryString["txtStartTime"];
            string endTime = string.IsNullOrWhiteSpace(Request.QueryString["txtEndTime"]) ? DateTime.Now.ToString("yyyy-MM-dd 23:59:59") : Request.QueryString["txtEndTime"];
            txtStartTime.Value = startTime;
            txtEndTime.Value = endTime;
            // Summary mode is on only when isSummaryChecked equals TRUE, ignoring case: "true"
            // turns it on, while "1" or a missing value leaves it off.
            isSummaryChecked.Checked = (string.IsNullOrWhiteSpace(Request.QueryString["isSummaryChecked"]) ? 0 : Request.QueryString["isSummaryChecked"].ToUpper() == "TRUE" ? 1 : 0) == 1 ? true : false;
            this.hdOrderByField.Value = OrderByField;
            this.hdOrderByType.Value = OrderByType;
        }
        #endregion

        #region 数据绑定
        /// <summary>
        /// 数据绑定
        /// </summary>
        protected void BindData()
        {
            int userid;
            string strProxyId = ProxyIdText.Value.Trim();
            // TryParse leaves userid at 0 on failure, so an empty box queries with 0.
            int.TryParse(strProxyId,out  userid);
            // Non-empty text that is not a positive integer, such as "abc" or "-3", is replaced
            // with the fixed value 999999999, while "42" is passed as 42.
            if (!string.IsNullOrWhiteSpace(strProxyId) && !(userid > 0))
            {
                userid = 999999999;
            }
            // Blank boxes fall back to a range from ten years ago up to now; non-empty text that
            // DateTime.Parse cannot read throws.
            DateTime startTime = txtStartTime.Value.Trim() != "" ? DateTime.Parse(txtStartTime.Value) : System.DateTime.Now.AddYears(-10);
            DateTime endTime = txtEndTime.Value.Trim() != "" ? DateTime.Parse(txtEndTime.Value) : System.DateTime.Now;
            bool isSummary = isSummaryChecked.Checked;
            //总条数
            int totalCount = int.Parse(bllProxyInfo.GetSendBonusDetail(Proxy.ProxyID, userid, startTime, endTime, isSummary, 0, 0, (short)SPSearchType.Count, null).Tables[0].Rows[0][0].ToString());
            // The Count call always passes the logged-in proxy's ID first, then the filters, with
            // a window of 0 to 0 and no sort.
            this.anpDataPager.RecordCount = totalCount;
            //开始索引
            int startIndex = this.anpDataPager.StartRecordIndex;
            //结束索引
            int endIndex = this.anpDataPager.EndRecordIndex;
            //当前页数据
            DataSet dsSource = bllProxyInfo.GetSendBonusDetail(Proxy.ProxyID, userid, startTime, endTime, isSummary, startIndex, endIndex, (short)SPSearchType.Record, GetOrderByStr());
            // The dataset goes to one repeater and the other is hidden: reptDataPager shows detail
            // rows when summary is off, and Repeater2 shows the rows when it is on.
            if (!isSummary)
            {
                reptDataPager.Visible = true;
                Repeater2.Visible = false;
                this.reptDataPager.DataSource = dsSource;
                this.reptDataPager.DataBind();
            }
            else
            {
                reptDataPager.Visible = false;
                Repeater2.Visible = true;
                this.Repeater2.DataSource = dsSource;
                this.Repeater2.DataBind();
            }
        }
        #endregion

        #region 事件
        /// <summary>
        /// 页码更改
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }
        /// <summary>
        /// Binds again from the current box values; the pager's current page is not changed here.
        /// </summary>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            BindData();
        }
        #endregion
    }//class_end
}
