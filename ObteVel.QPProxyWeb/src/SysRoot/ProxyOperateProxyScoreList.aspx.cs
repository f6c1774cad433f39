/*
 * Shows a paged list of the score records returned by GetOperatorScoreList for one proxy. The
 * proxyId and op query values are read only on the first load and kept in hidden fields, so pager
 * postbacks reuse them without reading the query string again. Each bind first checks that the
 * target proxy is the current proxy or below it. It then queries twice: once in Count mode to size
 * the pager, and once in Record mode for the current page's range with the sort string.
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
using ObteVel.Common;
using ObteVel.Model.Enum;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public class ProxyOperateProxyScoreList : AdminBase
    {
        #region 变量

        private ObteVel.BLL.ProxyInfo bll = new ObteVel.BLL.ProxyInfo();

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputHidden hdop;
        protected HtmlInputHidden hdproxyId;
        protected HtmlInputHidden hdOrderByType;
        protected HtmlInputHidden hdOrderByField;
        protected Repeater reptDataPager;
        protected Wuqi.Webdiyer.AspNetPager anpDataPager;

        #endregion

        #region 页面加载
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitParameters();
                BindData();
            }
        }
        #endregion
        #region 绑定数据
        private void InitParameters()
        {
            string proxyId = Request.QueryString["proxyId"];
            string operateId = Request.QueryString["op"];

            // Both values must be numeric, or the request is redirected to the proxy list. Passing
            // true to Response.Redirect ends the response, so nothing below runs.
            if (PageValidate.IsNumber(proxyId) && PageValidate.IsNumber(operateId))
            {
                hdproxyId.Value = proxyId;
                hdop.Value = operateId;
            }
            else
            {
                Response.Redirect("ProxyList.aspx", true);
                return;
            }

            // Copies the base page's sort field and direction into hidden fields so they survive
            // pager postbacks.
            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;
        }
        //数据绑定
        protected void BindData()
        {
            int proxyId = Convert.ToInt32(hdproxyId.Value);
            //只能查看本级及下级代理的记录
            if (!bll.IsLowerProxy(Proxy.ProxyID, proxyId))
            {
                Response.Redirect("ProxyList.aspx", true);
                return;
            }
            int opId = Convert.ToInt32(hdop.Value);
            // Any nonzero op value, for example 1 or 2, sets operate to true, and only 0 sets it
            // to false.
            operate = opId == 0 ? false : true;
            // Count mode passes a 0 to 0 range and no order string. The total is read from the
            // first cell of the first row.
            int recordCount = int.Parse(bll.GetOperatorScoreList(proxyId, operate, 0, 0, (short)SPSearchType.Count, (short)BelongToType.Agent, null).Tables[0].Rows[0][0].ToString());
            // RecordCount is set before the start and end indexes are read, so the indexes are
            // computed against the current total.
            anpDataPager.RecordCount = recordCount;
            int fromRecordIndex = anpDataPager.StartRecordIndex;
            int toRecordIndex = anpDataPager.EndRecordIndex;

            DataSet ds = bll.GetOperatorScoreList(proxyId, operate, fromRecordIndex, toRecordIndex, (short)SPSearchType.Record, (short)BelongToType.Agent, GetOrderByStr());
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }
        #endregion

        /// <summary>
        /// Each page change reruns BindData, so the access check and the record count are repeated
        /// on every page.
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

        public bool operate { get; set; }
    }
}
