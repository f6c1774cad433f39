/*
 * Shows a proxy's user game records as a paged list, filtered by game and by either a numeric user
 * ID or an account name. On first load the page builds the game picker and binds page one. The
 * query button and the pager both rebind through BindData, which reads the hidden query type, the
 * hidden game ID and the keyword. Each bind runs two queries against the member logic: one for the
 * total count that sizes the pager, then one for the rows of the current page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ObteVel.Model;
using ObteVel.BLL;
using ObteVel.Common;

namespace ObteVel.QPProxyWeb.MSysRoot
{
    public class GameRecord : MobileAdminBase
    {
        /// <summary>
        /// Shared by every request in the process; it is filled once from the game logic while
        /// empty and then reused for the picker and the game name.
        /// </summary>
        private static List<ObteVel.Model.Game> gameList;
        protected HtmlForm Form1;
        //游戏ID
        protected HtmlGenericControl gameText;
        protected HtmlInputHidden hiddenGameId;
        //游戏选择列表
        protected HtmlGenericControl GamesUl;
        //搜索框
        protected HtmlGenericControl searchText;
        protected HtmlInputHidden hiddenQueryType;//查询类型
        protected HtmlInputText txtKeyword;
        protected Button btnQuery;
        protected Repeater reptDataPager;
        protected Wuqi.Webdiyer.AspNetPager anpDataPager;

        static GameRecord()
        {
            gameList = new List<ObteVel.Model.Game>();
        }

        /// <summary>
        /// 页面加载事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                // The game list is loaded first because BindData looks up the selected game's name
                // in it.
                this.BindGameList();
                this.BindData();
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        protected void BindData()
        {
            string searchLabel;
            int userID;
            int gameID;
            string userName;
            DateTime startDate;
            DateTime endDate;
            DataSet ds;

            searchLabel = this.searchText.InnerText;//取返查询条件，为了搜索框还原上次查询内容
            userID = 0;
            userName = "";
            string key = this.hiddenQueryType.Value;
            if (key == "QUERY_TYPE_ID")
            {
                searchLabel = "SEARCH_LABEL_ID";
                string keyword = this.txtKeyword.Value.Trim();
                // A non-empty keyword that fails the number check still gets a fixed non-zero ID,
                // so it is not handled like an empty keyword, which leaves userID at 0.
                if (keyword != "" && PageValidate.IsNumber(keyword))
                {
                    userID = Convert.ToInt32(keyword);
                }
                else if (keyword != "")
                {
                    userID = 999999999;
                }
            }
            else if (key == "QUERY_TYPE_ACCOUNT")
            {
                searchLabel = "SEARCH_LABEL_ACCOUNT";
                if (this.txtKeyword.Value.Trim() != "")
                {
                    userName = this.txtKeyword.Value.Trim();
                }
            }

            // A value of 0 or below selects all games, both for the query and for the label.
            gameID = Convert.ToInt32(this.hiddenGameId.Value);
            startDate = DateTime.Parse("2011-1-1");
            endDate = DateTime.Now;
            // The first call, with the trailing flag 1 and zero indexes, returns the total row
            // count in its first cell; the second call uses the pager's index range and flag 0 to
            // get the page rows.
            int recordCount = int.Parse(this.bllMember.GetUserGameRecord(this.Proxy.ProxyID, 0, userID, userName, gameID, startDate, endDate, 0, 0, 1, null).Tables[0].Rows[0][0].ToString());
            // The count is set before the indexes are read, since the pager derives the current
            // page's record range from it.
            this.anpDataPager.RecordCount = recordCount;
            int startRecordIndex = this.anpDataPager.StartRecordIndex;
            int endRecordIndex = this.anpDataPager.EndRecordIndex;
            ds = this.bllMember.GetUserGameRecord(this.Proxy.ProxyID, 0, userID, userName, gameID, startDate, endDate, startRecordIndex, endRecordIndex, 0, null);

            this.reptDataPager.DataSource = ds;
            this.reptDataPager.DataBind();
            this.searchText.InnerText = searchLabel;
            if (gameID <= 0)
            {
                this.gameText.InnerText = "全部游戏";
            }
            else
            {
                this.gameText.InnerText = gameList.FirstOrDefault(f => f.KindID == gameID)?.ComName;
            }
        }

        /// <summary>
        /// 加载游戏列表
        /// </summary>
        protected void BindGameList()
        {
            if (gameList.Count == 0)
            {
                gameList = new ObteVel.BLL.Game().GetListArray(0);
            }
            // The picker's markup starts with an all-games entry, then adds one entry per game
            // carrying its KindID and ComName.
            StringBuilder GamesHtml = new StringBuilder();
            GamesHtml.Append(string.Format("ALL_GAMES_ITEM_HTML {0}", "全部游戏"));
            foreach (ObteVel.Model.Game game in gameList)
            {
                GamesHtml.Append(string.Format("GAME_ITEM_HTML {0} {1}", game.KindID, game.ComName));
            }
            this.GamesUl.InnerHtml = GamesHtml.ToString();

            int gameID = Convert.ToInt32(this.hiddenGameId.Value);
            if (gameID <= 0)
            {
                this.gameText.InnerText = "全部游戏";
            }
            else
            {
                this.gameText.InnerText = gameList.FirstOrDefault(f => f.KindID == gameID).ComName;
            }
        }

        /// <summary>
        /// 换页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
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
            this.BindData();
        }
    }
}
