/*
 * Shows a paged, sortable list of game records for the current proxy's members, filtered by game,
 * time range, member id or keyword, and sub-proxy. On first load, Page_Load fills the game list,
 * restores the filters from the query string and calls BindData. Paging and the query button call
 * BindData again with the current form values. BindData turns the form into query arguments and
 * calls Members.GetUserGameRecord twice, once for the total count and once for the current page.
 * When statistics are ticked, it also shows totals from the second table of the result.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;
using System.Collections.Generic;
using ObteVel.Common;
using ObteVel.Model;
using ObteVel.BLL;

namespace ObteVel.QPProxyWeb.OpRoot
{
    public partial class GameRecord : OpAdminBase
    {
        /// <summary>
        /// Business objects created with each page instance; BindData uses both on every bind.
        /// </summary>
        ObteVel.BLL.Members bllMem = new ObteVel.BLL.Members();
        ObteVel.BLL.ProxyInfo bllProxy = new ObteVel.BLL.ProxyInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Filters are seeded only on the first request so that postbacks keep what the user
            // typed.
            if (!IsPostBack)
            {
                BindGameList();

                // With no et/st in the query string, the range covers today from 00:00:00 to
                // 23:59:59.
                if (string.IsNullOrWhiteSpace(Request.QueryString["et"]))
                    txtEndTime.Value = DateTime.Now.ToString("yyyy-MM-dd 23:59:59");
                else
                    txtEndTime.Value = Request.QueryString["et"];

                if (string.IsNullOrWhiteSpace(Request.QueryString["st"]))
                    txtBeginTime.Value = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
                else
                    txtBeginTime.Value = Request.QueryString["st"];

                // "-1" selects the all-games entry added by BindGameList, which must therefore run
                // first.
                ddlGames.SelectedValue = string.IsNullOrWhiteSpace(Request.QueryString["gid"]) ? "-1" : Request.QueryString["gid"];
                ddlProxyQueryType.SelectedValue = string.IsNullOrWhiteSpace(Request.QueryString["proxytype"]) ? "0" : Request.QueryString["proxytype"];

                txtProxy.Value = Request.QueryString["proxyid"];
                txtKeyword.Value = Request.QueryString["keyword"];
                // The checkbox is ticked only when stat equals "on" in any letter case.
                isStat.Checked = string.IsNullOrWhiteSpace(Request.QueryString["stat"]) ? false : (Request.QueryString["stat"].ToUpper() == "ON" ? true : false);
                hdOrderByField.Value = OrderByField;
                hdOrderByType.Value = OrderByType;

                BindData();
            }
        }

        /// <summary>
        /// Any keyword, proxy or date text that fails to parse leaves 0 or a default in place, as
        /// traced below.
        /// </summary>
        protected void BindData()
        {
            int userid = 0;
            string keyword = "";
            int subProxyId = 0;     //代理
            int kindid; //游戏类型

            // In mode "0", a numeric keyword becomes the user id; an empty box leaves 0; other
            // text becomes 999999999, so it is not sent as 0. In mode "1", the text is passed as
            // the keyword instead.
            switch (ddlQueryType.SelectedValue)
            {
                case "0":
                    if (txtKeyword.Value.Trim() != "" && PageValidate.IsNumber(txtKeyword.Value.Trim()))
                    {
                        userid = Convert.ToInt32(txtKeyword.Value.Trim());
                    }
                    else if (txtKeyword.Value.Trim() != "")
                    {
                        userid = 999999999;
                    }
                    break;
                case "1":
                    if (txtKeyword.Value.Trim() != "")
                    {
                        keyword = txtKeyword.Value.Trim();
                    }
                    break;
            }

            // Mode "1" resolves the typed text to a ProxyID through bllProxy, using 999999999 when
            // no model is found. Mode "0" takes the text as a numeric id, with the same 999999999
            // for non-numeric text.
            switch (ddlProxyQueryType.SelectedValue)
            {
                case "1":
                    if (txtProxy.Value.Trim() != "")
                    {
                        ObteVel.Model.ProxyInfo proxyModel = bllProxy.GetModel(txtProxy.Value.Trim());
                        subProxyId = proxyModel != null ? proxyModel.ProxyID : 999999999;
                    }
                    break;
                case "0":
                    if (PageValidate.IsNumber(txtProxy.Value.Trim()) && txtProxy.Value.Trim() != "")
                    {
                        subProxyId = Convert.ToInt32(txtProxy.Value.Trim());
                    }
                    else if (txtProxy.Value.Trim() != "")
                        subProxyId = 999999999;
                    break;
            }

            // A blank begin time falls back to 1970-01-01 and a blank end time to the current
            // moment.
            DateTime bt = string.IsNullOrWhiteSpace(txtBeginTime.Value.Trim()) == false?DateTime.Parse(txtBeginTime.Value):DateTime.Parse("1970-01-01 00:00:00");
            DateTime et = string.IsNullOrWhiteSpace(txtEndTime.Value) == false ? DateTime.Parse(txtEndTime.Value) : DateTime.Now;
            kindid = Convert.ToInt32(ddlGames.SelectedValue);
            
            // This first call, with indices 0,0, flag 1 and no ordering, returns the total row
            // count in the first cell of its first table.
            int recordCount = int.Parse(bllMem.GetUserGameRecord(Proxy.ProxyID, subProxyId, userid, keyword, kindid, bt, et, 0, 0, 1, null).Tables[0].Rows[0][0].ToString());
            // RecordCount must be set before StartRecordIndex and EndRecordIndex are read, because
            // the pager derives both from it and the current page.
            anpDataPager.RecordCount = recordCount;
            int startIndex = anpDataPager.StartRecordIndex;
            int endIndex = anpDataPager.EndRecordIndex;

            DataSet ds = bllMem.GetUserGameRecord(Proxy.ProxyID, subProxyId, userid, keyword, kindid, bt, et, startIndex, endIndex, 0, GetOrderByStr());

            if (isStat.Checked && ds.Tables[0].Rows.Count > 0)
            {
                // The totals row is read from the second table only when statistics are requested
                // and the page has rows.
                DataRow dr = ds.Tables[1].Rows[0];
                totalChangeMoneySpan.InnerText = FormatMoney(dr["TotalChangeMoney"]);
                totalRevenueSpan.InnerText = FormatMoney(dr["TotalRevenue"]);

                statTr.Visible = true;
            }
            else
            {
                statTr.Visible = false;
            }

            //绑定控件

            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }

        /// <summary>
        /// 绑定游戏列表
        /// </summary>
        protected void BindGameList()
        {
            ObteVel.BLL.Game bll = new ObteVel.BLL.Game();
            List<ObteVel.Model.Game> games = new List<ObteVel.Model.Game>();

            // The list is filled only while empty, so repeated calls do not add duplicate games.
            if (ddlGames.Items.Count <= 0)
            {
                games = bll.GetListArray(0);
            }
            else
                return;

            // The all-games entry goes first with value "-1", followed by one item per game keyed
            // by KindID.
            ddlGames.Items.Add(new ListItem("【全部游戏】", "-1"));

            foreach (var item in games)
            {
                ddlGames.Items.Add(new ListItem(item.ComName, item.KindID.ToString()));
            }
        }

        /// <summary>
        /// Paging rebinds with the current form filters, not the query string.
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
