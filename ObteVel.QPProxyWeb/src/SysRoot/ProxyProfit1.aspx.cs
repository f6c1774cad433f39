/*
 * Lists profit records for the signed-in proxy a page at a time. BindData builds filter values
 * from the date, query-type, keyword and handle-type controls. It first calls GetProxyProfitList
 * in counting mode to get the total. It hands that total to the pager, then calls again for just
 * the pager's record range and binds the result to the repeater. The first load, a page change and
 * a query all rebind the same way.
 */
using System;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObteVel.Common;
using ObteVel.BLL;
using System.Web.Security;



namespace ObteVel.QPProxyWeb.SysRoot
{
    public class ProxyProfit1 : AdminBase
    {
        private ObteVel.BLL.ProxyInfo proxyInfoSer = new ObteVel.BLL.ProxyInfo();

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputText txtBeginTime;
        protected HtmlInputText txtEndTime;
        protected DropDownList ddlQueryType;
        protected HtmlInputText txtKeyword;
        protected DropDownList ddlHandleType;
        protected Button btnQuery;
        protected Repeater reptDataPager;
        protected Wuqi.Webdiyer.AspNetPager anpDataPager;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // On the first load there is no query-string prefill; the handle type is simply
                // reset to "0".
                ddlHandleType.SelectedValue = "0";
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

            handleType = Convert.ToInt32(ddlHandleType.SelectedValue);
            if (this.txtBeginTime.Value.Trim() != "")
            {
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
                // A non-numeric keyword in ID mode leaves proxyId at 0, and there is no fallback
                // to the current proxy's own ID.
                if (this.txtKeyword.Value.Trim() != "" && PageValidate.IsNumber(this.txtKeyword.Value.Trim()))
                {
                    proxyId = Convert.ToInt32(txtKeyword.Value.Trim());
                }
            }
            else if (this.ddlQueryType.SelectedValue == "1")
            {
                keyword = this.txtKeyword.Value.Trim();
            }
            // The trailing 0, 0, 1 arguments request the count form of the result, read on the
            // next lines.
            DataSet countSet = proxyInfoSer.GetProxyProfitList(Proxy.ProxyID, sTime, eTime, proxyId, keyword, handleType, 0, 0, 1, null);
            var startIndex = 0;
            var endIndex = 0;
            // The total is read from the first cell of table 0; an empty table would throw here.
            int recordCount = int.Parse(countSet.Tables[0].Rows[0][0].ToString());
            // RecordCount must be set before the pager's start and end indexes are read, since
            // they depend on it.
            this.anpDataPager.RecordCount = recordCount;
            startIndex = anpDataPager.StartRecordIndex;
            endIndex = anpDataPager.EndRecordIndex;
            // The same filters are sent again with the pager's index range, so only the current
            // page's rows are returned.
            var pageSet = proxyInfoSer.GetProxyProfitList(Proxy.ProxyID, sTime, eTime, proxyId, keyword, handleType, startIndex, endIndex, 0, null);
            this.reptDataPager.DataSource = pageSet;
            this.reptDataPager.DataBind();
        }

        /// <summary>
        /// Changing the page rebinds with the current filter controls, so the count and range are
        /// recomputed.
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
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
