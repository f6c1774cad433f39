/*
 * Lists the members visible to the signed-in proxy, with paging and optional totals. Members can
 * be filtered by member ID or username, by proxy ID or account, and by lock state. On first load
 * the filter values come from the query string; on later binds they come from the form controls.
 * BindData turns them into integer and string arguments and calls the member list once for a count
 * and once for the current page. When the statistics box is ticked and the page has rows, a
 * separate stat query fills a totals row.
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
    public partial class Members : OpAdminBase
    {
        BLL.Members bllMember = new BLL.Members();
        BLL.ProxyInfo proxyInfoBll = new BLL.ProxyInfo();
        

        /// <summary>
        /// 页面初始化,初始化数据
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
        /// 初始化参数
        /// </summary>
        private void InitParameter()
        {
            //页面参数
            string paramProxyQueryType = string.IsNullOrWhiteSpace(Request.QueryString["ddlProxyQueryType"]) ? "0" : Request.QueryString["ddlProxyQueryType"];
            txtProxyId.Value = Request.QueryString["txtProxyId"];
            // A blank dropdown parameter falls back to "0", which is the ID-based branch in each
            // switch in BindData.
            string paramQueryType = string.IsNullOrWhiteSpace(Request.QueryString["ddlQueryType"]) ? "0" : Request.QueryString["ddlQueryType"];
            txtKeyword.Value = Request.QueryString["txtKeyword"];
            string paramLockType = string.IsNullOrWhiteSpace(Request.QueryString["ddlLockType"]) ? "0" : Request.QueryString["ddlLockType"];
            // The box is ticked only when the parameter equals "true" in any letter case. Anything
            // else, including a blank value, leaves it unticked.
            isStat.Checked = (string.IsNullOrWhiteSpace(Request.QueryString["isStat"]) ? 0 : (Request.QueryString["isStat"].ToUpper() == "TRUE" ? 1 : 0)) == 1;

            //ddlProxyQueryType当前选项
            ddlProxyQueryType.SelectedValue = paramProxyQueryType;
            //ddlQueryType当前选项
            ddlQueryType.SelectedValue = paramQueryType;
            ddlLockType.SelectedValue = paramLockType;

            //设置全局参数
            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;
        }

        /// <summary>
        /// 查询并绑定数据
        /// </summary>
        protected void BindData()
        {

            //查询参数
            int userID = 0;
            string username = "";
            int proxyID = 0;
            string proxyAccount = "";
            // userID and proxyID stay 0, and username stays empty, when their box is blank. That
            // is how an unused filter is passed to the query.
            switch (ddlQueryType.SelectedValue)
            {
                case "0"://ID查询
                    if (txtKeyword.Value.Trim() != "" && PageValidate.IsNumber(txtKeyword.Value.Trim()))
                    {
                        userID = Convert.ToInt32(txtKeyword.Value.Trim());
                    }
                    else if (txtKeyword.Value.Trim() != "" && !PageValidate.IsNumber(txtKeyword.Value.Trim()))
                    {
                        // A non-numeric keyword in ID mode becomes 999999999 instead of staying 0,
                        // so it is not passed on like a blank keyword. For example, "abc" gives
                        // 999999999, while "" gives 0.
                        userID = 999999999;
                    }
                    break;
                case "1"://用户名查询
                    // In username mode the trimmed text is passed through without further checks.
                    if (txtKeyword.Value.Trim() != "") username = txtKeyword.Value.Trim();
                    break;
            }
            switch (ddlProxyQueryType.SelectedValue)
            {
                case "0"://代理ID查询
                    if (txtProxyId.Value.Trim() != "" && PageValidate.IsNumber(txtProxyId.Value.Trim()))
                    {
                        proxyID = Convert.ToInt32(txtProxyId.Value.Trim());
                    }
                    else if (txtProxyId.Value.Trim() != "" && !PageValidate.IsNumber(txtProxyId.Value.Trim()))
                    {
                        // A non-numeric proxy ID is handled the same way as a non-numeric member
                        // ID.
                        proxyID = 999999999;
                    }
                    break;
                case "1"://代理账号查询
                    if (txtProxyId.Value.Trim() != "")
                    {
                        proxyAccount = txtProxyId.Value.Trim();
                        // Account mode resolves the account to a proxy ID here, so the member
                        // query only ever receives a proxy ID, never the account text.
                        Model.ProxyInfo proxyInfo = proxyInfoBll.GetModel(proxyAccount);
                        if (proxyInfo != null)
                        {
                            proxyID = proxyInfo.ProxyID;
                        }
                        else
                        {
                            // An account with no matching proxy gets the same 999999999 value as a
                            // non-numeric ID.
                            proxyID = 999999999;
                        }
                    }
                    break;
            }

            // If the selected value is not an integer, TryParse sets lockState to 0, overriding
            // the starting value of -1.
            int lockState = -1;
            int.TryParse(ddlLockType.SelectedValue, out lockState);

            //已经绑定到列表中的记录数
            int countRecord = int.Parse(bllMember.GetMemberList(Proxy.ProxyID, username, userID,0,0,1,proxyID,lockState).Tables[0].Rows[0][0].ToString());
            // The total is set before the indices are read, so the bounds are computed against it.
            anpDataPager.RecordCount = countRecord;
            int iStartRecordIndex = anpDataPager.StartRecordIndex;
            int iEndRecordIndex = anpDataPager.EndRecordIndex;

            //重新设置数据绑定起始行和终止行
            DataSet ds = bllMember.GetMemberList(Proxy.ProxyID, username, userID, iStartRecordIndex, iEndRecordIndex, 0, proxyID, lockState, GetOrderByStr());
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
            //是否显示统计数据
            if (isStat.Checked && ds.Tables[0].Rows.Count > 0)
            {
                // The stat query receives the same filters as the list, plus the proxy level, but
                // no row bounds.
                DataSet statDataSet = bllMember.GetMemberStat(Proxy.ProxyID, Proxy.ProxyLevel, username, userID, proxyID, lockState);
                DataRow statRow = statDataSet.Tables[0].Rows[0];
                // Each total is formatted with FormatMoney. The stat row must contain the columns
                // allTax, totalUpScore, totalDownScore, totalWin and totalScore.
                allTaxSpan.InnerText = FormatMoney(statRow["allTax"]);
                totalUpScoreSpan.InnerText = FormatMoney(statRow["totalUpScore"]);
                totalDownScoreSpan.InnerText = FormatMoney(statRow["totalDownScore"]);
                totalWinSpan.InnerText = FormatMoney(statRow["totalWin"]);
                totalScoreSpan.InnerText = FormatMoney(statRow["totalScore"]);
                statTr.Visible = true;
            }
            else
            {
                // Hiding the row on every other bind clears totals left over from an earlier
                // query.
                statTr.Visible = false;
            }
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

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            BindData();
        }

    }
}
