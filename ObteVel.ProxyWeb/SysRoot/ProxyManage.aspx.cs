/*
 * Lists the sub-proxies of the signed-in proxy. The list can be filtered by parent proxy (ID or
 * account), by proxy (ID or account) and by lock type, with optional totals. InitParameter copies
 * filters from the query string into the controls on the first GET. BindData turns those controls
 * into query arguments and runs GetProxyList once in count mode and once for the current page. It
 * then optionally fetches aggregate totals with the same filters. The pager and the query button
 * both just rebind.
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
    public partial class ProxyManage : AdminBase
    {
        ProxyInfo bllProxy = new ProxyInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                InitParameter();

                //如果已是最大推广代理级别，则不能添加下属推广代理
                if (bllProxy.GetMaxProxyLevel() == Proxy.ProxyLevel)
                {
                    // The add link is hidden when the current proxy already sits at the highest
                    // level GetMaxProxyLevel reports.
                    addBtn.Visible = false;
                }
                BindData(); 
            }
        }

        #region 初始化参数
        private void InitParameter()
        {
            // Each dropdown falls back to "0" when its parameter is missing or blank; the text
            // boxes take the raw parameter value.
            string _parentProxyQueryType = string.IsNullOrWhiteSpace(Request.QueryString["ddlParentProxyQueryType"]) ? "0" : Request.QueryString["ddlParentProxyQueryType"];
            this.ddlParentProxyQueryType.SelectedValue = _parentProxyQueryType;
            this.txtParentProxyId.Value = Request.QueryString["txtParentProxyId"];

            string _proxyQueryType = string.IsNullOrWhiteSpace(Request.QueryString["ddlProxyQueryType"]) ? "0" : Request.QueryString["ddlProxyQueryType"];
            this.ddlProxyQueryType.SelectedValue = _proxyQueryType;
            this.txtProxyId.Value = Request.QueryString["txtProxyId"];

            string _lockType = string.IsNullOrWhiteSpace(Request.QueryString["ddlLockType"]) ? "0" : Request.QueryString["ddlLockType"];
            this.ddlLockType.SelectedValue = _lockType;

            // The checkbox is ticked only when isStat equals "true" in any letter case; any other
            // value, or none, leaves it clear.
            this.isStat.Checked = (string.IsNullOrWhiteSpace(Request.QueryString["isStat"]) ? 0 : (Request.QueryString["isStat"].ToUpper() == "TRUE" ? 1 : 0)) == 1;

            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;
        }
        #endregion

        /// <summary>
        /// Both filter blocks follow one rule. In ID mode an empty box leaves the ID at 0, a
        /// numeric box uses that number, and a non-numeric box sends 999999999. In account mode the
        /// text becomes the name and the ID is -1. For example, "42" gives (42, ""), "abc" gives
        /// (999999999, "") and account "abc" gives (-1, "abc").
        /// </summary>
        protected void BindData()
        {
           
            //推广员ID
            int parentProxyId = 0;
            string parentProxyName = string.Empty;

            switch (ddlParentProxyQueryType.SelectedValue)
            {
                case "0":  //代理商编号
                    // Trim is applied before both the emptiness test and IsNumber, so "  7 " is
                    // read as 7.
                    if (txtParentProxyId.Value.Trim() != "" && PageValidate.IsNumber(txtParentProxyId.Value.Trim()))
                    {
                        parentProxyId = Convert.ToInt32(txtParentProxyId.Value.Trim());
                    }
                    else if(txtParentProxyId.Value.Trim() != "" &&  !PageValidate.IsNumber(txtParentProxyId.Value.Trim()))
                    {
                        parentProxyId = 999999999;
                        parentProxyName = string.Empty;
                    }
                    break;
                case "1":  //代理商账号
                    // In account mode the text is sent even when empty, with ID -1.
                    parentProxyName = txtParentProxyId.Value.Trim();
                    parentProxyId = -1; 
                    break;

            }
            

            //用户ID
            int queryId = 0;
            string queryName = "";
            // Same mapping as the parent filter, applied to the proxy filter.
            switch (ddlProxyQueryType.SelectedValue)
            {
                case "0":  //代理商编号
                    if (txtProxyId.Value.Trim() != "" && PageValidate.IsNumber(txtProxyId.Value.Trim()))
                    {
                        queryId = Convert.ToInt32(txtProxyId.Value.Trim());
                    }
                    else if (txtProxyId.Value.Trim() != "" && !PageValidate.IsNumber(txtProxyId.Value.Trim()))
                    {
                        queryId = 999999999;
                        queryName = string.Empty;
                    }
                    break;
                case "1":  //代理商账号
                    queryName = txtProxyId.Value.Trim();
                    queryId = -1; 
                    break;    
            }

            short lockType = -1;
            // If the selected value does not parse, TryParse sets lockType to 0, overwriting the
            // -1 above.
            short.TryParse(ddlLockType.SelectedValue, out lockType);

            // Count mode: the range is 0,0 with flag 1 and no order string. The total is read from
            // the first cell of the first row.
            int recordCount = Int32.Parse(bllProxy.GetProxyList(Proxy.ProxyID, queryName, queryId, 0, 0, 1,null, lockType, parentProxyId, parentProxyName).Tables[0].Rows[0][0].ToString());

            // Set before reading the indices, which the pager computes from the count.
            anpDataPager.RecordCount = recordCount;
            int start = anpDataPager.StartRecordIndex;
            int end = anpDataPager.EndRecordIndex;

            DataSet ds = bllProxy.GetProxyList(Proxy.ProxyID, queryName, queryId, start, end, 0, GetOrderByStr(), lockType, parentProxyId, parentProxyName);

            //给数据列进行成绩统计
            if (isStat.Checked && ds.Tables[0].Rows.Count>0)
            {
                // Totals use the same filters without paging, so they cover every matching proxy,
                // not just the visible page. They are fetched only when requested and the current
                // page has rows.
                DataSet stat = bllProxy.GetProxyStat(Proxy.ProxyID, queryName, queryId, lockType, parentProxyId, parentProxyName);
                DataRow dr = stat.Tables[0].Rows[0];
                // Both totals go through the base-class FormatMoney, including the member count.
                this.totalScoreSpan.InnerText = FormatMoney(dr["totalScore"]);
                this.totalMembersSpan.InnerText = FormatMoney(dr["totalMembers"]);
                statTr.Visible = true;
            }
            else
            {
                statTr.Visible = false;
            }

            this.reptDataPager.DataSource = ds;
            this.reptDataPager.DataBind();


        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            this.BindData();
        }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            this.BindData();
        }
    }
}
