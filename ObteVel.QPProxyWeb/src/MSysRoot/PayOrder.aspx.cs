/*
 * Lists the current proxy's pay orders page by page, filtered by an order status kept in a hidden
 * field. Each bind reads that status and picks a label for it. It then asks the business layer
 * once for the total count and once for the current page's rows, and writes the label back to the
 * page. A static helper turns a status id string into a display name.
 */
using ObteVel.BLL;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ObteVel.QPProxyWeb.MSysRoot
{
    public class PayOrder : MobileAdminBase
    {
        private ObteVel.BLL.PayOrder bllPayOrder = new ObteVel.BLL.PayOrder();

        protected HtmlForm Form1;
        protected HtmlGenericControl searchText;
        protected HtmlInputHidden hiddenQueryType;
        protected Button btnQuery;
        protected Repeater reptDataPager;
        protected Wuqi.Webdiyer.AspNetPager anpDataPager;

        /// <summary>
        /// 绑定订单列表
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                this.BindData();
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        protected void BindData()
        {
            string searchLabel = null;
            int RecordCount = 0;
            int orderStatus;
            searchLabel = searchText.InnerText;
            // A non-numeric value makes Convert.ToInt32 throw, and nothing in this method catches
            // it.
            orderStatus = Convert.ToInt32(hiddenQueryType.Value);

            // Only 0, 1 and -1 get a label. Any other status keeps the text already shown in
            // searchText, which was read above.
            switch (orderStatus)
            {
                case 0:
                    searchLabel = "已付款";
                    break;
                case 1:
                    searchLabel = "代付款";
                    break;
                case -1:
                    searchLabel = "未付款";
                    break;
            }

            // This is the count call: flag 1 with a 0 to 0 range returns the total in the first
            // cell. The page call below passes flag 0 and the range the pager computes once
            // RecordCount is set.
            RecordCount = int.Parse(bllPayOrder.GetUserPayOrders(0, orderStatus, 0, 0, null, 0, 1, Proxy.ProxyID, 0, null).Tables[0].Rows[0][0].ToString());

            anpDataPager.RecordCount = RecordCount;

            int StartRecord = anpDataPager.StartRecordIndex;
            int EndRecord = anpDataPager.EndRecordIndex;

            DataSet ds = bllPayOrder.GetUserPayOrders(0, orderStatus, StartRecord, EndRecord, null, 0, 0, Proxy.ProxyID, 0, null);

            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();

            searchText.InnerText = searchLabel;
        }

        /// <summary>
        /// 页码滚动
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            this.BindData();
        }

        /// <summary>
        /// 搜索
        /// </summary>
        protected void rblOrderStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BindData();
        }

        /// <summary>
        /// 获得订单状态
        /// </summary>
        public static string GetOrderStatus(string StatusId)
        {
            // Maps "-1", "0" and "1" to names. Any other id, null included, returns the empty
            // string.
            string statusName = "";
            switch (StatusId)
            {
                case "-1":
                    statusName = "全部";
                    break;
                case "0":
                    statusName = "未付款";
                    break;
                case "1":
                    statusName = "已付款";
                    break;
            }

            return statusName;
        }
    }
}
