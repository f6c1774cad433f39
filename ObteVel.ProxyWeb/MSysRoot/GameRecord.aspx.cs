/*
 * Lists a proxy's player game records on a mobile admin page, filtered by player ID or account and
 * by game, and paged with an AspNetPager. The first GET builds the game menu and then binds the
 * records. Later postbacks rebind only through the query button or a page change, and both call
 * BindData. BindData asks the business layer twice with the same filters: first for a one-cell
 * total that sizes the pager, then for only the rows between the pager's start and end indexes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


using ObteVel.Common;
using ObteVel.Common.DEncrypt;
using ObteVel.BLL;
using ObteVel.Model;
using ObteVel.Model.Enum;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.ProxyWeb.MSysRoot
{
    public partial class GameRecord : MobileAdminBase
    {
        private BLL.Members bllMember = new BLL.Members();

        /// <summary>
        /// Static, so one list is shared by every request to this page in the app domain.
        /// BindGameList fills it only while it is empty and reuses it afterwards.
        /// </summary>
        private static List<Model.Game> games = new List<Model.Game>();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip this block, so the pager and query handlers rebind using the posted
            // filter values.
            if (!IsPostBack)
            {
                // Must run before BindData, which looks up the selected game's name in the games
                // list.
                BindGameList();
                BindData();
            }
        }

        protected void BindData()
        {
            string searchValue = searchText.InnerText;

            //查询条件
            int userId = 0;
            string userName = "";
            // hiddenQueryType "0" filters by numeric player ID and "1" by account. Any other value
            // leaves userId at 0 and userName empty.
            switch (hiddenQueryType.Value)
            {
                case "0":
                    searchValue = "玩家ID";
                    if (txtKeyword.Value.Trim() != "" && PageValidate.IsNumber(txtKeyword.Value.Trim()))
                    {
                        userId = Convert.ToInt32(txtKeyword.Value.Trim());
                    }
                    else if (txtKeyword.Value.Trim() != "" && !PageValidate.IsNumber(txtKeyword.Value.Trim()))
                    {
                        // A non-numeric keyword in ID mode does not stay at 0. It becomes
                        // 999999999 and is still passed as the ID filter.
                        userId = 999999999;
                    }
                    break;
                case "1":
                    searchValue = "玩家账号";
                    if (txtKeyword.Value.Trim() != "")
                        userName = txtKeyword.Value.Trim();
                    break;
            }
            //当前游戏ID
            int gameId = Convert.ToInt32(hiddenGameId.Value);

            //记录开始索引时间
            DateTime startTime = DateTime.Parse("2015-01-01");
            //记录结束索引时间
            DateTime endTime = DateTime.Now;

            //获取记录数
            int recordCount = int.Parse(bllMember.GetUserGameRecord(Proxy.ProxyID, 0
                , userId, userName, gameId, startTime, endTime, 0, 0, (short)1, null).Tables[0].Rows[0][0].ToString());

            // The first call, with indexes 0 and 0 and flag 1, is read as a total from its first
            // cell. That total is set on the pager before StartRecordIndex and EndRecordIndex are
            // read below.
            anpDataPager.RecordCount = recordCount;

            //结果开始索引
            int resultStartIndex = anpDataPager.StartRecordIndex;
            //结果结束索引
            int resultEndIndex = anpDataPager.EndRecordIndex;

            // The second call uses flag 0 with the pager's bounds to fetch only the current page's
            // rows.
            DataSet ds = bllMember.GetUserGameRecord(Proxy.ProxyID, 0
                , userId, userName, gameId, startTime, endTime, resultStartIndex, resultEndIndex
                , (short)0, null);

            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();

            // Writes the label of the chosen query type back into the page.
            searchText.InnerText = searchValue;

            // The null-conditional leaves the name null when the ID is not in the cached list.
            if (gameId > 0) gameText.InnerText = games.FirstOrDefault(f => f.KindID == gameId)?.ComName;
            else gameText.InnerText = "全部游戏";
        }

        protected void BindGameList()
        {
            if (games.Count == 0)
            {
                BLL.Game bllGame = new BLL.Game();
                games = bllGame.GetListArray(1);
            }

            StringBuilder html = new StringBuilder();
            // The -1 entry selects all games, since any ID not above 0 is shown as all games.
            html.Append(string.Format("<li><a href='#' onclick='gameSelectClick(-1,this)'>{0}</a></li>", "全部游戏"));
            foreach (Model.Game game in games)
            {
                html.Append(string.Format("<li><a href='#' onclick='gameSelectClick({0},this)'>{1}</a></li>", game.KindID, game.ComName));
            }
            GamesUl.InnerHtml = html.ToString();

            int gameId = Convert.ToInt32(hiddenGameId.Value);

            if (gameId > 0) gameText.InnerText = games.FirstOrDefault(f => f.KindID == gameId).ComName;
            else gameText.InnerText = "全部游戏";
        }

        /// <summary>
        /// A page change and the query button both rebind using the current form values; the
        /// pager's new page decides the row range.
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
