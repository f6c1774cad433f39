/*
 * Lists pay orders for the signed-in proxy, filtered by a status radio list and paged by
 * AspNetPager. BindData calls GetUserPayOrders twice: first in count mode to size the pager, then
 * for the rows in the pager's current index range. The first GET seeds the filter and sort fields
 * from the query string and base-class sort properties. Paging and a change of status each rebind.
 * GetOrderStatus and GetBelongName are public helpers for formatting row values.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using ObteVel.Common;
using ObteVel.BLL;
using ObteVel.ProxyWeb.Public;


namespace ObteVel.ProxyWeb.SysRoot
{
    public partial class PayOrderManage : AdminBase
    {
        /// <summary>
        /// Business objects shared by every method in one request; a new page instance creates them
        /// on each request.
        /// </summary>
        PayOrder bllOrder = new PayOrder();
        BLL.Members memberBll = new BLL.Members();
        ProxyInfo proxyInfoBll = new ProxyInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                InitParameter();
                BindData();
            }
        }

        #region 初始化参数
        private void InitParameter()
        {
            // A missing or blank rblOrderStatus parameter defaults the filter to "0".
            string _orderStatus = string.IsNullOrWhiteSpace(Request.QueryString["rblOrderStatus"]) ? "0" : Request.QueryString["rblOrderStatus"];
            this.rblOrderStatus.SelectedValue = _orderStatus;

            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;
        }
        #endregion

        protected void BindData()
        {
            // The selected value must be an integer; a non-numeric list value would throw here.
            int _queryState = Int32.Parse(rblOrderStatus.SelectedValue);
            // A user ID of 0 is passed to the query.
            int _userid = 0;

            //获得总记录数
            int recordCount = Int32.Parse(bllOrder.GetUserPayOrders(_userid, _queryState, 0, 0, null, 0, 1, Proxy.ProxyID, 0, null).Tables[0].Rows[0][0].ToString());

            // RecordCount must be set before StartRecordIndex and EndRecordIndex are read, because
            // the pager derives both indices from it.
            anpDataPager.RecordCount = recordCount;
            int start = anpDataPager.StartRecordIndex;
            int end = anpDataPager.EndRecordIndex;

            // Page mode: the count flag is 0, the range is start..end, and the base-class sort
            // string is added.
            DataSet ds = bllOrder.GetUserPayOrders(_userid, _queryState, start, end, null, 0, 0, Proxy.ProxyID, 0, GetOrderByStr());

            this.reptDataPager.DataSource = ds;
            this.reptDataPager.DataBind();
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            this.BindData();
        }
        protected void rblOrderStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BindData();
        }

        /// <summary>
        /// Maps "-1", "0" and "1" to display text; any other ID, including null, yields an empty
        /// string.
        /// </summary>
        public string GetOrderStatus(string StatusId)
        {
            string _str = "";

            switch(StatusId)
            {
                case "-1" :
                    _str = "取消订单"; 
                    break;
                case "0":
                    _str = "待处理"; 
                    break;
                case "1":
                    _str = "完成"; 
                    break;
            }

            return _str;
        }

        /// <summary>
        /// Two lookups per call: the member, then the proxy named by its belongsAgent. For proxy 12
        /// with account "abc" it returns "12(abc)".
        /// </summary>
        public string GetBelongName(int userid)
        {
            ObteVel.Model.Members memberModel = memberBll.GetModel(userid);
            ObteVel.Model.ProxyInfo ProxyModel = proxyInfoBll.GetModel(memberModel.belongsAgent);
            return ProxyModel.ProxyID + "(" + ProxyModel.account + ")";
        }

    }
}
