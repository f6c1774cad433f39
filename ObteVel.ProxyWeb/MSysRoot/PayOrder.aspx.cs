/*
 * Shows pay orders for the signed-in proxy's id, filtered by the status held in hiddenQueryType,
 * one pager page at a time. It also sets the heading to match that status. GetOrderStatus maps
 * status codes to display labels.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObteVel.ProxyWeb.MSysRoot
{
    using BLL;
    using Model;
    using System.Data;
    using ObteVel.ProxyWeb.Public;

    public partial class PayOrder : MobileAdminBase
    {
        private BLL.PayOrder bllOrder = new BLL.PayOrder();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindData();
            }
        }

        protected void BindData()
        {
            string searchValue = searchText.InnerText;
            // Convert.ToInt32 throws on an empty or non-numeric hidden value. Statuses 0, 1 and -1
            // get their own heading, and any other status keeps the current heading text.
            int orderStatus = Convert.ToInt32(hiddenQueryType.Value);
            switch (orderStatus)
            {
                case 0 :
                    searchValue = "未处理订单";
                    break;
                case 1 :
                    searchValue = "已完成订单";
                    break;
                case -1:
                    searchValue = "已取消订单";
                    break;
            }
            // userId 0 is passed to both calls below. The first call, with the count flag set,
            // returns the total in its first cell, which sizes the pager before the second call
            // fetches the current page.
            int userId = 0;
            
            //获取总行数
            int recordCount = int.Parse(bllOrder.GetUserPayOrders(userId, orderStatus, 0, 0, null, 0, 1, Proxy.ProxyID, 0, null).Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = recordCount;
            int startIndex = anpDataPager.StartRecordIndex;
            int endIndex = anpDataPager.EndRecordIndex;

            DataSet ds = bllOrder.GetUserPayOrders(userId, orderStatus, startIndex, endIndex, null, 0, 0, Proxy.ProxyID, 0, null);
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
            searchText.InnerText = searchValue;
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
        /// Returns an empty string for any code other than -1, 0 or 1.
        /// </summary>
        public static string GetOrderStatus(string StatusId)
        {
            string strResult = "";
            switch (StatusId)
            {
                case "-1":
                    strResult = "取消订单";
                    break;
                case "0":
                    strResult = "待处理";
                    break;
                case "1":
                    strResult = "完成";
                    break;
            }
            return strResult;
        }
    }
}
