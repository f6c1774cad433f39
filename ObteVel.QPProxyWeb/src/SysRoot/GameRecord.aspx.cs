/*
 * Shows a paged list of member game records for a proxy admin page, filtered by player, sub-proxy,
 * game and date range. On first load the game list is filled, the filters and sort fields are
 * seeded from the query string, and BindData runs the search. The query button and the pager rerun
 * BindData from the controls' current values. BindData calls the same member query twice: first
 * for a total count, then for the current page's rows, with an optional totals row read from a
 * second result table.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using log4net;


using System.Collections.Generic;

using ObteVel.Common;

using ObteVel.BLL;
using ObteVel.Model;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class GameRecord : AdminBase
    {
        /// <summary>
        /// Business object whose GetUserGameRecord serves both the count query and the page query
        /// in BindData.
        /// </summary>
        ObteVel.BLL.Members memberBll = new ObteVel.BLL.Members();
        /// <summary>
        /// Used only to look up a proxy by name when the proxy filter type is "1".
        /// </summary>
        ObteVel.BLL.ProxyInfo proxyBll = new ObteVel.BLL.ProxyInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks keep control values in view state, so the filters are seeded from the
            // query string only on first load.
            if (!IsPostBack)
            {
                // Games must be listed first so that InitParam can match the gamesId value from
                // the query string when it sets SelectedValue.
                BindGameList();

                InitParam();
 
                BindData();
            }
        }

        private void InitParam()
        {
            txtKeyword.Value = Request.QueryString["searchKey"];

            if (!string.IsNullOrWhiteSpace(Request.QueryString["beginTime"]))
            {
                txtBeginTime.Value = Request.QueryString["beginTime"];
            }
            else
            {
                // Formatted as yyyy-MM-dd, the same text form that BindData later parses back into
                // a date.
                txtBeginTime.Value = DateTime.Now.ToString("yyyy-MM-dd");
            }

            string endTime = string.Empty;
            if (!string.IsNullOrWhiteSpace(Request.QueryString["endTime"]))
            {
                endTime = Request.QueryString["endTime"];
            }
            else
            {
                endTime = DateTime.Now.ToString("yyyy-MM-dd");
            }

            txtEndTime.Value = endTime;

            if (string.IsNullOrWhiteSpace(Request.QueryString["gamesId"]))
            {
                ddlGames.SelectedValue = string.Empty;
            }
            else
            {
                ddlGames.SelectedValue = Request.QueryString["gamesId"];
            }

            if (string.IsNullOrWhiteSpace(Request.QueryString["proxyquerytype"]))
            {
                ddlProxyQueryType.SelectedValue = "0";
            }
            else
            {
                ddlProxyQueryType.SelectedValue = Request.QueryString["proxyquerytype"];
            }

            txtProxy.Value = Request.QueryString["proxySearchKey"];

            // The comparison ignores case, so "on" or "On" checks the box; any other value, or
            // none, leaves it unchecked.
            isStat.Checked = !string.IsNullOrWhiteSpace(Request.QueryString["isStat"]) && Request.QueryString["isStat"].ToUpper() == "ON";

            // Copies the inherited sort state into hidden fields so it is carried in the page.
            hdOrderByField.Value = OrderByField;

            hdOrderByType.Value = OrderByType;
        }

        protected void BindData()
        {
            int searchByID = 0;

            string keyWord = "";//查询的筛选关键字类型[0:所有  1：昵称 2：账号 ]

            switch (ddlQueryType.SelectedValue)
            {
                case "0"://所有：按照 ID 查询
                    // A blank keyword means no ID filter, which is passed on as 0.
                    if (string.IsNullOrEmpty(txtKeyword.Value.Trim()))
                    {
                        searchByID = 0;
                    }
                    else
                    {
                        if (ObteVel.Common.PageValidate.IsNumber(txtKeyword.Value.Trim()))
                        {
                            searchByID = Convert.ToInt32(txtKeyword.Value);
                        }
                        else
                        {
                            // Non-numeric text under type "0" is not dropped; it becomes this
                            // fixed ID instead of 0.
                            searchByID = 999999999;
                        }
                    }
                    break;
                case "1"://昵称
                    keyWord = txtKeyword.Value.Trim();
                    break;
            }

            int proxyID = 0;

            string proxyByName = "";
            // Type "0" treats the text as a proxy ID, and type "1" as a proxy name looked up
            // through proxyBll. Blank text leaves proxyID at 0 either way.
            switch (ddlProxyQueryType.SelectedValue)
            {
                case "0":
                    if (txtProxy.Value.Trim() != "")
                    {
                        if (PageValidate.IsNumber(txtProxy.Value.Trim()))
                        {
                            proxyID = Convert.ToInt32(txtProxy.Value);
                        }
                        else
                        {
                            proxyID = 999999999;
                        }
                    }
                    break;
                case "1":
                    if (txtProxy.Value.Trim() != "")
                    {
                        proxyByName = txtProxy.Value.Trim();
                        ObteVel.Model.ProxyInfo info = proxyBll.GetModel(proxyByName);
                        if (info != null)
                        {
                            proxyID = info.ProxyID;
                        }
                        else
                        {
                            // An unknown name gets the same fixed ID as non-numeric text under
                            // type "0", rather than 0.
                            proxyID = 999999999;
                        }
                    }
                    break;
            }

            // The "全部" item has an empty value, so it maps to 0 here; every other item carries the
            // game's KindID.
            int gameID = ddlGames.SelectedValue == "" ? 0 : Convert.ToInt32(ddlGames.SelectedValue);
            
            DateTime beginTime = (txtBeginTime.Value.Trim() == "" ? DateTime.Parse("2011-11-03") : DateTime.Parse(txtBeginTime.Value));
            // DateTime.Parse throws FormatException on text it cannot read, so a malformed date in
            // either box ends the request.
            DateTime endTime = (txtEndTime.Value.Trim() == "" ? DateTime.Now : DateTime.Parse(txtEndTime.Value));

            // With no row range and the flag 1, the first cell of the first table is read as the
            // total record count.
            int recordCount = int.Parse(memberBll.GetUserGameRecord(Proxy.ProxyID, proxyID, searchByID, keyWord, gameID, beginTime, endTime, 0, 0, 1, null).Tables[0].Rows[0][0].ToString());

            // RecordCount must be set before the pager's start and end indexes are read, since
            // they depend on it and on the current page.
            anpDataPager.RecordCount = recordCount;

            int startRow = anpDataPager.StartRecordIndex;

            int endRow = anpDataPager.EndRecordIndex;

            // Uses the same filters as the count call, now with the page's row range, the flag 0
            // and the sort string.
            DataSet result = memberBll.GetUserGameRecord(Proxy.ProxyID, proxyID, searchByID, keyWord, gameID, beginTime, endTime, startRow, endRow, 0, GetOrderByStr());

            reptDataPager.DataSource = result;

            reptDataPager.DataBind();

            // Totals come from the second result table and are shown only when the box is checked
            // and the page has at least one row.
            if (isStat.Checked && result.Tables[0].Rows.Count > 0)
            {
                DataRow dr = result.Tables[1].Rows[0];
                totalChangeMoneySpan.InnerText = FormatMoney(dr["TotalChangeMoney"]);
                totalRevenueSpan.InnerText = FormatMoney(dr["TotalRevenue"]);
                statTr.Visible = true;
            }
            else
            {
                statTr.Visible = false;
            }
        }

        protected void BindGameList()
        {
            // Returns early once items exist, so repeated calls don't add duplicate games.
            if (ddlGames.Items.Count > 0)
            {
                return;
            }

            ObteVel.BLL.Game gameBll = new ObteVel.BLL.Game();

            List<ObteVel.Model.Game> list = gameBll.GetListArray(1);

            ddlGames.Items.Add(new ListItem("全部", ""));

            foreach (ObteVel.Model.Game game in list)
            {
                ddlGames.Items.Add(new ListItem(game.ComName, game.KindID.ToString()));
            }
        }

        /// <summary>
        /// Rebinding after a page change reads the pager's new start and end indexes.
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

        /// <summary>
        /// Reruns the search from the controls' current values, not from the query string.
        /// </summary>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            BindData();
        }


    }
}
