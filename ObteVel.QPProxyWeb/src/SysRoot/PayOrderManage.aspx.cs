/*
 * Lists the current proxy's pay orders, filtered by a status radio list and shown in pages through
 * a repeater and pager. On first load, InitPage picks the status from the query string or a
 * default and copies the sort settings into hidden inputs, then BindData fills the repeater.
 * BindData runs two queries: one returns the total count for the pager, and the next fetches only
 * the current page's rows in the chosen order. Changing the page or the status rebinds the data,
 * and two helpers build display text for status and owner.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class PayOrderManage : AdminBase
    {
        private ObteVel.BLL.PayOrder payOrderBll = new ObteVel.BLL.PayOrder();
        private ObteVel.BLL.Members membersBll = new ObteVel.BLL.Members();
        private ObteVel.BLL.ProxyInfo proxyInfoBll = new ObteVel.BLL.ProxyInfo();

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected RadioButtonList rblOrderStatus;
        protected HtmlInputHidden hdOrderByType;
        protected HtmlInputHidden hdOrderByField;
        protected Repeater reptDataPager;
        protected AspNetPager anpDataPager;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                InitPage();
                BindData();
            }
        }

        private void InitPage()
        {
            string status;
            // A missing or whitespace-only query value falls back to the default status, so the
            // radio list always gets a value before BindData parses it.
            if (string.IsNullOrWhiteSpace(Request.QueryString[FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(4662)]))
            {
                status = FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(550);
            }
            else
            {
                status = Request.QueryString[FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(4662)];
            }
            rblOrderStatus.SelectedValue = status;
            // The hidden inputs carry the current sort field and direction in the page.
            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;
        }

        protected void BindData()
        {
            int orderStatus = int.Parse(rblOrderStatus.SelectedValue);
            int orderType = 0;

            // With the flag set to 1, the query returns a count, not rows; it is read from the
            // first cell of the first table.
            DataSet countSet = payOrderBll.GetUserPayOrders(0, orderStatus, 0, 0, null, orderType, (short)1, Proxy.ProxyID, 0, null);
            int recordCount = int.Parse(countSet.Tables[0].Rows[0][0].ToString());
            // The record count must be set before the start and end indexes are read, so the
            // pager's range is based on the current total.
            anpDataPager.RecordCount = recordCount;

            int startIndex = anpDataPager.StartRecordIndex;
            int endIndex = anpDataPager.EndRecordIndex;
            // With the flag set to 0, the query returns only the rows from startIndex to endIndex,
            // sorted by GetOrderByStr.
            DataSet ds = payOrderBll.GetUserPayOrders(0, orderStatus, startIndex, endIndex, null, orderType, (short)0, Proxy.ProxyID, 0, GetOrderByStr());

            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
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
        /// Maps the three known status IDs to their labels; null or any other ID gives an empty
        /// string.
        /// </summary>
        public static string GetOrderStatus(string StatusId)
        {
            string result = "";
            if (StatusId == null)
            {
                return result;
            }
            if (StatusId == FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(2660))
            {
                result = FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(4694);
            }
            else if (StatusId == FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(550))
            {
                result = FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(2762);
            }
            else if (StatusId == FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(556))
            {
                result = FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(2772);
            }
            return result;
        }

        /// <summary>
        /// Finds the member, then the proxy named in the member's belongsAgent, and returns that
        /// proxy's ID and account joined with two fixed strings.
        /// </summary>
        public string GetBelongName(int userid)
        {
            ObteVel.Model.Members member = membersBll.GetModel(userid);
            ObteVel.Model.ProxyInfo proxy = proxyInfoBll.GetModel(member.belongsAgent);
            return string.Concat(new object[]
            {
                proxy.ProxyID,
                FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(4706),
                proxy.account,
                FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(4712)
            });
        }
    }
}
