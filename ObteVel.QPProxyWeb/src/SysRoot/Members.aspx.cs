/*
 * Lists the member accounts under the logged-in proxy for an admin page. The list can be filtered
 * by operator (numeric ID or name), by game ID or nickname keyword, and by lock state. On the
 * first request Page_Load fills the filter controls from the query string and calls BindData; the
 * query button and the pager later call BindData again with the posted control values. BindData
 * calls GetMemberList twice: first for the total count that sizes the pager, then for one page of
 * sorted rows. When the stat box is checked and the page has rows, it also fills a totals row from
 * GetMemberStat.
 */
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.Model;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class Members : AdminBase
    {
        private ObteVel.BLL.Members bllMember = new ObteVel.BLL.Members();
        private ObteVel.BLL.ProxyInfo bllProxy = new ObteVel.BLL.ProxyInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Missing or blank querytype, lockType and proxyQueryType each fall back to "1".
                string querytype = string.IsNullOrWhiteSpace(Request.QueryString["querytype"]) ? "1" : Request.QueryString["querytype"];
                txtKeyword.Value = Request.QueryString["keyword"];
                string lockType = string.IsNullOrWhiteSpace(Request.QueryString["lockType"]) ? "1" : Request.QueryString["lockType"];
                string proxyQueryType = string.IsNullOrWhiteSpace(Request.QueryString["proxyQueryType"]) ? "1" : Request.QueryString["proxyQueryType"];
                txtProxyId.Value = Request.QueryString["proxyId"];
                // Only a lock value of "Y", in any letter case, checks the stat box that turns on
                // the totals row.
                bool locked = !string.IsNullOrWhiteSpace(Request.QueryString["lock"]) && Request.QueryString["lock"].ToUpper() == "Y" ? true : false;
                isStat.Checked = locked;
                ddlProxyQueryType.SelectedValue = proxyQueryType;
                ddlQueryType.SelectedValue = querytype;
                ddlLockType.SelectedValue = lockType;
                hdOrderByField.Value = OrderByField;
                hdOrderByType.Value = OrderByType;

                BindData();
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        protected void BindData()
        {
            #region 运营商ID
            // Stays 0 when the operator box is empty or the mode matches neither case.
            int proxyId = 0;
            switch (ddlProxyQueryType.SelectedValue)
            {
                case "1":
                    if (txtProxyId.Value.Trim() != "" && PageValidate.IsNumber(txtProxyId.Value.Trim()))
                    {
                        proxyId = Convert.ToInt32(txtProxyId.Value.Trim());
                    }
                    else if (txtProxyId.Value.Trim() != "")
                    {
                        // Non-numeric text gives 999999999 rather than 0, so it is not treated
                        // like an empty box.
                        proxyId = 999999999;
                    }
                    break;
                case "2":
                    if (txtProxyId.Value.Trim() != "")
                    {
                        string pName = txtProxyId.Value.Trim();
                        // Name mode resolves the typed name to an operator ID; the break inside
                        // the if skips the 999999999 fallback for names that are found.
                        ObteVel.Model.ProxyInfo model = bllProxy.GetModel(pName);

                        if (model != null)
                        {
                            proxyId = model.ProxyID;
                            break;
                        }

                        proxyId = 999999999;
                    }
                    break;
            }
            #endregion 

            #region 条件查询
            int gameid = 0;
            string nickname = "";

            if (txtKeyword.Value.Trim() != "")
            {
                // Same pattern for the keyword: "abc" in game ID mode gives gameid 999999999 and
                // an empty nickname, while nickname mode passes the text through unchanged.
                switch (ddlQueryType.SelectedValue)
                {
                    case "1":
                        if (txtKeyword.Value.Trim() != "" && PageValidate.IsNumber(txtKeyword.Value.Trim()))
                        {
                            gameid = Convert.ToInt32(txtKeyword.Value.Trim());
                        }
                        else if (txtKeyword.Value.Trim() != "")
                        {
                            gameid = 999999999;
                        }
                        break;
                    case "2":
                        if (txtKeyword.Value.Trim() != "")
                        {
                            nickname = txtKeyword.Value.Trim();
                        }
                        break;
                }
            }

            #endregion

            int lockState = -1;
            // On a parse failure TryParse sets lockState to 0, so the -1 start value does not
            // survive.
            int.TryParse(ddlLockType.SelectedValue,out lockState);

            DataSet ds = bllMember.GetMemberList(Proxy.ProxyID, nickname, gameid, 0, 0, 1, proxyId, lockState, null);
            // The first call returns the total count in the first cell. It must be set on the
            // pager before StartRecordIndex and EndRecordIndex are read, because the pager derives
            // the page range from it.
            int RecordCount = int.Parse(ds.Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = RecordCount;
            int Startnum = anpDataPager.StartRecordIndex;
            int Endnum = anpDataPager.EndRecordIndex;

            DataSet ds1 = bllMember.GetMemberList(Proxy.ProxyID, nickname, gameid, Startnum, Endnum, 0, proxyId, lockState, GetOrderByStr());

            reptDataPager.DataSource = ds1;
            reptDataPager.DataBind();

            //重新计算总计

            if (isStat.Checked
                && ds1.Tables[0].Rows.Count > 0)
            {
                // The stat query receives no start or end index, so the totals are not limited to
                // the rows on the current page.
                DataSet ds2 = bllMember.GetMemberStat(Proxy.ProxyID, Proxy.ProxyLevel, nickname, gameid, proxyId, lockState);
                #region 构造统计行

                DataRow dr = ds2.Tables[0].Rows[0];
                totalUpScoreSpan.InnerText = FormatMoney(dr["AllFee"]);
                totalDownScoreSpan.InnerText = FormatMoney(dr["AllJJ"]);
                totalWinSpan.InnerText = FormatMoney(dr["YinKui"]);
                totalScoreSpan.InnerText = FormatMoney(dr["Money"]);
                #endregion
                statTr.Visible = true;
            }
            else
            {
                // Hidden whenever the stat box is off or the current page returned no rows.
                statTr.Visible = false;
            }
        }

        /// <summary>
        /// Rebinds from the current control values, since Page_Load reads the query string only on
        /// the first request.
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            BindData();
        }
    }
}
