/*
 * Shows an operator-side member search with filters for member id or keyword, proxy id or account,
 * and lock state, plus paging and optional totals. On the first GET, BindParam copies query-string
 * values into the filter controls, and then BindData reads those controls. BindData asks the
 * business layer for a count row, sizes the pager, fetches the current page and, if requested, the
 * summed totals. Later postbacks from the Query button or the pager rerun only BindData, using the
 * posted control values.
 */
using System;
using System.Web.UI;
using ObteVel.Common;

namespace ObteVel.QPProxyWeb.OpRoot
{
    /// <summary>
    /// 会员查询
    /// </summary>
    public partial class Members : OpAdminBase
    {
        BLL.Members bll = new BLL.Members();
        BLL.ProxyInfo proxyBLL = new BLL.ProxyInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // BindParam must run first because BindData builds its parameters from the
                // controls that BindParam fills.
                BindParam();
                BindData();
            }
        }

        /// <summary>
        /// 绑定查询条件
        /// </summary>
        private void BindParam()
        {
            var proxyQueryType = string.IsNullOrWhiteSpace(Request.QueryString["proxyQueryType"]) ? "" : Request.QueryString["proxyQueryType"];
            txtProxyId.Value = Request.QueryString["proxyid"];
            var queryType = string.IsNullOrWhiteSpace(Request.QueryString["queryType"]) ? "" : Request.QueryString["queryType"];
            txtKeyword.Value = Request.QueryString["q"];
            var locktype = string.IsNullOrWhiteSpace(Request.QueryString["locktype"]) ? "" : Request.QueryString["locktype"];
            // Only a "team" value equal to "ON" in any letter case, such as "on", ticks the box; a
            // missing or other value leaves it unticked.
            isStat.Checked = string.IsNullOrWhiteSpace(Request.QueryString["team"]) ? false : Request.QueryString["team"].ToUpper() == "ON" ? true : false;
            ddlProxyQueryType.SelectedValue = proxyQueryType;
            ddlQueryType.SelectedValue = queryType;
            ddlLockType.SelectedValue = locktype;
            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;
        }

        /// <summary>
        /// 绑定查询数据
        /// </summary>
        protected void BindData()
        {
            var pid = Request.QueryString["pid"];
            // A "pid" value replaces the "proxyid" text only on the first load, so later postbacks
            // keep whatever the user typed.
            if (!IsPostBack && !string.IsNullOrWhiteSpace(pid))
            {
                txtProxyId.Value = pid;
            }
            // These defaults are what gets passed when the matching input is left empty.
            int userId = 0, proxyId = 0, lockType = -1;//锁定状态
            string value = "";

            #region getParameter
            switch (ddlQueryType.SelectedValue)
            {
                case "":
                    if (txtKeyword.Value.Trim() != "")
                    {
                        if (PageValidate.IsNumber(txtKeyword.Value.Trim()))
                        {
                            userId = Convert.ToInt32(txtKeyword.Value.Trim());
                        }
                        else
                        {
                            // A non-numeric keyword in id mode becomes 999999999, the same value
                            // used below when no proxy account is found.
                            userId = 999999999;
                        }
                    }
                    break;
                case "1":
                    // In mode "1" the keyword is sent as text and userId stays 0.
                    if (txtKeyword.Value.Trim() != "")
                    {
                        value = txtKeyword.Value.Trim();
                    }
                    break;
            }

            switch (ddlProxyQueryType.SelectedValue)
            {
                case "":
                    if (txtProxyId.Value.Trim() != "")
                    {
                        if (PageValidate.IsNumber(txtProxyId.Value.Trim()))
                        {
                            proxyId = Convert.ToInt32(txtProxyId.Value.Trim());
                        }
                        else
                        {
                            proxyId = 999999999;
                        }
                    }
                    break;
                case "1":
                    if (txtProxyId.Value.Trim() != "")
                    {
                        var proxyAccount = txtProxyId.Value.Trim();
                        // Account mode resolves the typed account to its numeric ProxyID before
                        // querying.
                        var proxyModel = proxyBLL.GetModel(proxyAccount);
                        if (proxyModel == null)
                        {
                            proxyId = 999999999;//没有找到对应代理时直接强行查询不存在的代理
                            break;
                        }
                        proxyId = proxyModel.ProxyID;
                    }
                    break;
            }
            #endregion

            // An empty or non-numeric selection gives -1, so "" becomes -1 and "2" becomes 2.
            lockType = int.TryParse(ddlLockType.SelectedValue, out lockType) ? lockType : -1;
            // With a range of 0 to 0 and flag 1, the list call returns one cell holding the total
            // count. That count is stored in the pager before StartRecordIndex and EndRecordIndex
            // are read below.
            var userCount = int.Parse(bll.GetMemberList(Proxy.ProxyID, value, userId, 0, 0, 1, proxyId, lockType, null).Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = userCount;

            // This repeats the same filters with flag 0, the pager's current record range and the
            // sort string.
            var ds = bll.GetMemberList(Proxy.ProxyID, value, userId, anpDataPager.StartRecordIndex, anpDataPager.EndRecordIndex, 0, proxyId, lockType, GetOrderByStr());
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
            //如果勾选了统计并且结果集大于0
            if (isStat.Checked && ds.Tables[0].Rows.Count > 0)
            {

                // This call takes no paging range, so the totals cover every filtered member and
                // not only the shown page, and it also passes the caller's ProxyLevel.
                var stat = bll.GetMemberStat(
                    Proxy.ProxyID, Proxy.ProxyLevel, value, userId, proxyId, lockType);
                var drDataStat = stat.Tables[0].Rows[0];
                totalUpScoreSpan.InnerText = FormatMoney(drDataStat["totalUpScore"]);
                totalDownScoreSpan.InnerText = FormatMoney(drDataStat["totalDownScore"]);
                totalWinSpan.InnerText = FormatMoney(drDataStat["totalWin"]);
                totalScoreSpan.InnerText = FormatMoney(drDataStat["totalScore"]);
                statTr.Visible = true;
            }
            else
            {
                // The totals row stays hidden when the box is unticked or the current page has no
                // rows.
                statTr.Visible = false;
            }
        }

        /// <summary>
        /// 分页事件
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

        /// <summary>
        /// 查询
        /// </summary>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            BindData();
        }
    }
}
