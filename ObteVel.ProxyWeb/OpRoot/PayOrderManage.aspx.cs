/*
 * Lists pay orders for members under the signed-in proxy, filtered by an order-status radio list,
 * with paging. The status starts from the query string; a radio change or a page change rebinds.
 * BindData asks GetUserPayOrders for a count and then for the page rows, each time with user 0 and
 * the proxy's ID. Two public helpers turn a status code into display text and a member ID into an
 * ID(account) label. GetBelongName runs two lookups per call.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObteVel.BLL;
using ObteVel.Model;
using ObteVel.ProxyWeb.Public;
using ObteVel.Common;
namespace ObteVel.ProxyWeb.OpRoot
{
    public partial class PayOrderManage : OpAdminBase
    {
        BLL.PayOrder bllOrder = new BLL.PayOrder();

        BLL.Members memberBll = new BLL.Members();
        BLL.ProxyInfo proxyInfoBll = new BLL.ProxyInfo();


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                InitParameter();
                BindData();
            }
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        private void InitParameter()
        {
            // A blank status parameter selects "0".
            string paramOrderStatus = string.IsNullOrWhiteSpace(Request.QueryString["rblOrderStatus"]) ? "0" : Request.QueryString["rblOrderStatus"];

            //radiobutton订单状态选项
            rblOrderStatus.SelectedValue = paramOrderStatus;

            //设置全局参数
            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;
        }

        /// <summary>
        /// 查询并绑定数据
        /// </summary>
        protected void BindData()
        {
            // SelectedValue is parsed with int.Parse, so every radio item needs an integer value.
            int orderStatus = int.Parse(rblOrderStatus.SelectedValue);
            // userId 0 is passed in both calls below.
            int userId = 0;
            //已经绑定到列表中的记录数
            int countRecord = int.Parse(bllOrder.GetUserPayOrders(userId, orderStatus, 0, 0, null, 0, 1,Proxy.ProxyID).Tables[0].Rows[0][0].ToString());
            // The total is set before the indices are read, so the bounds fit the current total.
            anpDataPager.RecordCount = countRecord;
            int iStartRecordIndex = anpDataPager.StartRecordIndex;
            int iEndRecordIndex = anpDataPager.EndRecordIndex;

            //重新设置数据绑定起始行和终止行
            DataSet ds = bllOrder.GetUserPayOrders(userId, orderStatus, iStartRecordIndex, iEndRecordIndex, null, 0, 0, Proxy.ProxyID, 0, GetOrderByStr());
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }

        #region [Wuqi.Webdiyer.AspNetPager]

        /// <summary>
        /// 分页控件的页码更改时间
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

        #endregion

        protected void rblOrderStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindData();
        }

        /// <summary>
        /// Maps "-1", "0" and "1" to their labels. Any other code, including null, returns an empty
        /// string.
        /// </summary>
        public static string GetOrderStatus(string StatusId)
        {
            string statusName = "";
            switch (StatusId)
            {
                case "-1":
                    statusName = "取消订单";
                    break;
                case "0":
                    statusName = "待处理";
                    break;
                case "1":
                    statusName = "完成";
                    break;
            }
            return statusName;
        }

        /// <summary>
        /// Looks up the member, then the proxy named by its belongsAgent, and formats the result as
        /// ID(account). For example, proxy 12 with account abc gives "12(abc)".
        /// </summary>
        public string GetBelongName(int userid)
        { 
            Model.Members member = memberBll.GetModel(userid);
            Model.ProxyInfo proxyInfo = proxyInfoBll.GetModel(member.belongsAgent);
            return proxyInfo.ProxyID +"(" + proxyInfo.account + ")";
        }
    }
}
