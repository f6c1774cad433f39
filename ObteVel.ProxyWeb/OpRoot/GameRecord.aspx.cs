/*
 * Shows a paged list of game records for members under the logged-in proxy. The list can be
 * filtered by game, time range, member id or name, and sub-proxy id or account. On the first
 * request Page_Load fills the game list, copies query-string filters into the controls, then calls
 * BindData. Later postbacks from the Query button or the pager call BindData again, which rebuilds
 * every filter from the current control values. BindData calls BLL.Members.GetUserGameRecord
 * twice, once for the total count and once for the current page, and can show a totals row from
 * the second result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.Model;
using ObteVel.ProxyWeb.Public;


namespace ObteVel.ProxyWeb.OpRoot
{
    public partial class GameRecord : OpAdminBase
    {
        /// <summary>
        /// Used by BindData for both the count query and the page query.
        /// </summary>
        BLL.Members bllMember = new BLL.Members();
        /// <summary>
        /// Used by BindData to turn a proxy account into its ProxyID.
        /// </summary>
        BLL.ProxyInfo bllProxyInfo = new BLL.ProxyInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The game list is filled before InitParameter sets ddlGames.SelectedValue, so the
                // "-1" default or a game id from the query string refers to an item that already
                // exists.
                BindGameList();
                InitParameter();
                BindData();
            }
        }

        private void InitParameter()
        {
            // Each filter falls back to a default when its query-string value is missing or blank:
            // all games, today from 00:00:00 to 23:59:59, and query type 0 for both keyword boxes.
            String ddlGamesValue = string.IsNullOrWhiteSpace(Request.QueryString["ddlGames"]) ? "-1" : Request.QueryString["ddlGames"];
            ddlGames.SelectedValue = ddlGamesValue;
            String txtBeginTimeValue = string.IsNullOrWhiteSpace(Request.QueryString["txtBeginTime"]) ? DateTime.Now.ToString("yyyy-MM-dd 00:00:00") : Request.QueryString["txtBeginTime"];
            String txtEndTimeValue = string.IsNullOrWhiteSpace(Request.QueryString["txtEndTime"]) ? DateTime.Now.ToString("yyyy-MM-dd 23:59:59") : Request.QueryString["txtEndTime"];
            txtBeginTime.Value = txtBeginTimeValue;
            txtEndTime.Value = txtEndTimeValue;
            String ddlQueryTypeValue = string.IsNullOrWhiteSpace(Request.QueryString["ddlQueryType"]) ? "0" : Request.QueryString["ddlQueryType"];
            ddlQueryType.SelectedValue = ddlQueryTypeValue;
            txtKeyword.Value = Request.QueryString["txtKeyword"];
            String ddlProxyQueryTypeValue = string.IsNullOrWhiteSpace(Request.QueryString["ddlProxyQueryType"]) ? "0" : Request.QueryString["ddlProxyQueryType"];
            ddlProxyQueryType.SelectedValue = ddlProxyQueryTypeValue;
            txtProxy.Value = Request.QueryString["txtProxy"];
            // The box is checked only when isStat equals "true", ignoring case; any other value,
            // or none, leaves it unchecked.
            isStat.Checked = (string.IsNullOrWhiteSpace(Request.QueryString["isStat"]) ? 0 : (Request.QueryString["isStat"].ToUpper() == "TRUE" ? 1 : 0)) != 0;
            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;

        }

        protected void BindData()
        {
            Int32 UserId = 0;
            string Username = "";
            switch (ddlQueryType.SelectedValue)
            {
                case "0":
                    // With query type 0 a numeric keyword is the user id, so "12345" gives UserId
                    // 12345. A non-numeric one such as "abc" sets the fixed value 999999999
                    // instead of the 0 used for an empty keyword.
                    if ((txtKeyword.Value.Trim() != "") && PageValidate.IsNumber(txtKeyword.Value.Trim()))
                    {
                        UserId = Convert.ToInt32(txtKeyword.Value.Trim());
                    }
                    else if (txtKeyword.Value.Trim() != "" && !PageValidate.IsNumber(txtKeyword.Value.Trim()))
                    {
                        UserId = 999999999;
                    }
                    break;
                // With query type 1 the keyword is sent as Username and UserId stays 0.
                case "1":
                    if (txtKeyword.Value.Trim() != "")
                        Username = txtKeyword.Value.Trim();
                    break;

            }
            Int32 ProxyId = 0;
            string ProxyAccount = "";
            switch (ddlProxyQueryType.SelectedValue)
            {
                case "0":
                    if ((txtProxy.Value.Trim() != "") && PageValidate.IsNumber(txtProxy.Value.Trim()))
                    {
                        ProxyId = Convert.ToInt32(txtProxy.Value.Trim());
                    }
                    else if (txtProxy.Value.Trim() != "" && !PageValidate.IsNumber(txtProxy.Value.Trim()))
                    {
                        ProxyId = 999999999;
                    }
                    break;
                // With proxy query type 1 the account is resolved to its ProxyID; an unknown
                // account gets 999999999, the same value used for a non-numeric id.
                case "1":
                    if (txtProxy.Value.Trim() != "")
                    {
                        ProxyAccount = txtProxy.Value.Trim();
                        Model.ProxyInfo proxyInfo = bllProxyInfo.GetModel(ProxyAccount);
                        if (proxyInfo == null)
                        {
                            ProxyId = 999999999;
                        }
                        else
                        {
                            ProxyId = proxyInfo.ProxyID;
                        }
                    }

                    break;
            }

            int GameTypeId = Convert.ToInt32(ddlGames.SelectedValue);
            // A blank begin time falls back to 2015-01-01, and a blank end time falls back to the
            // current moment.
            DateTime BeginDate = txtBeginTime.Value.Trim() != "" ? DateTime.Parse(txtBeginTime.Value) : DateTime.Parse("2015-01-01");
            DateTime EndDate = txtEndTime.Value.Trim() != "" ? DateTime.Parse(txtEndTime.Value) : DateTime.Now;

            // The first call passes start and end 0 and flag 1, and reads the count from the first
            // cell of the first table. The pager needs RecordCount before it can give
            // StartRecordIndex and EndRecordIndex.
            int total = int.Parse(bllMember.GetUserGameRecord(Proxy.ProxyID, ProxyId, UserId, Username, GameTypeId, BeginDate, EndDate, 0, 0, 1, null).Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = total;
            int startIndex = anpDataPager.StartRecordIndex;
            int endIndex = anpDataPager.EndRecordIndex;
            // The second call passes the page's index range, flag 0 and the sort string, and its
            // DataSet feeds the repeater.
            DataSet result = bllMember.GetUserGameRecord(Proxy.ProxyID, ProxyId, UserId, Username, GameTypeId, BeginDate, EndDate, startIndex, endIndex, 0, GetOrderByStr());
            reptDataPager.DataSource = result;
            reptDataPager.DataBind();
            // The totals are read from the second table only when statistics are requested and the
            // page has rows; otherwise the totals row is hidden.
            if (isStat.Checked && result.Tables[0].Rows.Count > 0)
            {
                DataRow sumrow = result.Tables[1].Rows[0];
                totalChangeMoneySpan.InnerText = FormatMoney(sumrow["totalChangeMoney"]);
                totalTaxSpan.InnerText = FormatMoney(sumrow["totalTax"]);
                totalRevenueSpan.InnerText = FormatMoney(sumrow["totalRevenue"]);
                statTr.Visible = true;
            }
            else
            {
                statTr.Visible = false;
            }
        }

        protected void BindGameList()
        {

            // Returns early once items exist, so the list is not filled twice.
            if (ddlGames.Items.Count > 0) return;
            BLL.Game bll = new BLL.Game();
            List<Model.Game> gameList = bll.GetListArray(1);

            // The "-1" value matches the default ddlGames value in InitParameter and reaches the
            // query as GameTypeId.
            ddlGames.Items.Add(new ListItem("-全部游戏-", "-1"));
            foreach (Model.Game game in gameList)
            {
                ddlGames.Items.Add(new ListItem(game.ComName, game.NameID.ToString()));
            }
        }

        /// <summary>
        /// Rebinds for the pager's new page, which BindData reads through StartRecordIndex and
        /// EndRecordIndex.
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
