/*
 * Shows the logged-in proxy's dashboard the first time the page loads. Page_Load stores the
 * registration URL, then fills the statistics, share link, notices and the two daily ranking
 * lists. BindUserInfo reads the static registerUrl field, so Page_Load must set that field first.
 * Only the first row of each statistics result is used. The rankings come from one call that
 * returns two tables, winners in the first and losers in the second.
 */
namespace ObteVel.QPProxyWeb.SysRoot
{
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using ObteVel.Common;
    using ObteVel.ProxyWeb.Public;

    public class Index : AdminBase
    {
        /// <summary>
        /// Static, so one value is shared by every request to this page class. It is overwritten on
        /// each first (non-postback) load.
        /// </summary>
        private static string registerUrl = "";

        /// <summary>
        /// Head1控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        /// <summary>
        /// frmDefault控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlForm frmDefault;

        /// <summary>
        /// txtShareLink控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox txtShareLink;

        /// <summary>
        /// ltNotice控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal ltNotice;

        /// <summary>
        /// ltMemberCount控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal ltMemberCount;

        /// <summary>
        /// ltProxyCount控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal ltProxyCount;

        /// <summary>
        /// ltProxyTotalScore控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalScore;

        /// <summary>
        /// ltProxyTotalWinScore控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalWinScore;

        /// <summary>
        /// ltTotalProfit控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal ltTotalProfit;

        /// <summary>
        /// ltActiveMemberCount控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal ltActiveMemberCount;

        /// <summary>
        /// ltOnlineMembers控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal ltOnlineMembers;

        /// <summary>
        /// ltScore控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal ltScore;

        /// <summary>
        /// ltMemberTotalScore控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal ltMemberTotalScore;

        /// <summary>
        /// ltMemberTotalWinScore控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal ltMemberTotalWinScore;

        /// <summary>
        /// txtRankDay控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtRankDay;

        /// <summary>
        /// WinRankingTitle控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl WinRankingTitle;

        /// <summary>
        /// totalWinText控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalWinText;

        /// <summary>
        /// reptWinRank控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Repeater reptWinRank;

        /// <summary>
        /// LostRankingTitle控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LostRankingTitle;

        /// <summary>
        /// totalLostText控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalLostText;

        /// <summary>
        /// reptLoseRank控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Repeater reptLoseRank;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding happens only on the first GET. Postbacks keep the values restored from view
            // state and do not query again.
            if (!this.IsPostBack)
            {
                // Must run before BindUserInfo, because the share link is built from this value.
                registerUrl = SystemSetHelper.GetPCRegister();

                BindUserInfo(this.Proxy.ProxyID);
                this.BindRankList();
            }
        }

        /// <summary>
        /// The statistics and profit queries both use this.Proxy.ProxyID. Each block fills its
        /// literals only when its first table has rows; otherwise those literals keep their markup
        /// defaults.
        /// </summary>
        protected void BindUserInfo(int userid)
        {
            ObteVel.BLL.ProxyInfo proxyBll = new ObteVel.BLL.ProxyInfo();
            DataSet ds = proxyBll.GetProxyStatics(this.Proxy.ProxyID, 1);
            // Only row 0 of the first table is read below. That row provides the combined win and
            // profit figures for the current proxy.
            DataSet profitDs = proxyBll.GetProxyProfitList(this.Proxy.ProxyID, null, null, this.Proxy.ProxyID, string.Empty, -1, 0, 10, 0, null);
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                ltMemberCount.Text = dr["MemberCount"].ToString();
                this.ltProxyCount.Text = dr["ProxyCount"].ToString();
                this.ltScore.Text = FormatMoney(dr["Score"]);
                this.ltProxyTotalScore.Text = FormatMoney(dr["ProxyTotalScore"]);
                this.ltActiveMemberCount.Text = dr["ActiveMemberCount"].ToString();
                this.ltOnlineMembers.Text = dr["OnlineMembers"].ToString();
                this.ltMemberTotalScore.Text = FormatMoney(dr["MemberTotalScore"]);

                // The link is the registration URL plus an agent query value, which is the
                // DES-encrypted proxy ID text. It is set only when the statistics row exists.
                string link = registerUrl + "?agent=" + ObteVel.Common.DEncrypt.DESEncrypt.Encrypt(this.Proxy.ProxyID.ToString());
                this.txtShareLink.Text = link;
            }

            if (profitDs != null && profitDs.Tables[0].Rows.Count > 0)
            {
                DataRow row = profitDs.Tables[0].Rows[0];
                // Win and revenue are added as Int64 before formatting, e.g. ProxyWinScore 500
                // plus ProxyRevenue 20 gives 520. A DBNull in either column makes Convert.ToInt64
                // throw InvalidCastException.
                this.ltProxyTotalWinScore.Text = this.FormatMoney(System.Convert.ToInt64(row["ProxyWinScore"]) + System.Convert.ToInt64(row["ProxyRevenue"]));
                this.ltTotalProfit.Text = this.FormatMoney(row["TotalProfit"]);
                this.ltMemberTotalWinScore.Text = this.FormatMoney(System.Convert.ToInt64(row["MemberWinScore"]) + System.Convert.ToInt64(row["MemberRevenue"]));
            }

            // Runs whether or not either query returned rows.
            this.GetLastProxyNotice();
        }

        /// <summary>
        /// The ranking day comes from the "day" query-string value and is echoed into the date box
        /// and both titles as yyyy-MM-dd.
        /// </summary>
        protected void BindRankList()
        {
            string day = this.Request.QueryString["day"];

            // A missing, empty or whitespace day gives today's date at midnight. Any other text is
            // parsed by Convert.ToDateTime with the current culture and throws FormatException if
            // it is not a date.
            DateTime dt = string.IsNullOrWhiteSpace(day) ? DateTime.Now.Date : Convert.ToDateTime(day);
            this.txtRankDay.Value = dt.ToString("yyyy-MM-dd");
            this.WinRankingTitle.InnerText = dt.ToString("yyyy-MM-dd") + "胜利游戏者排行榜";
            this.LostRankingTitle.InnerText = dt.ToString("yyyy-MM-dd") + "惜败游戏者排行榜";
            ObteVel.BLL.Members memberBll = new ObteVel.BLL.Members();
            // The result must hold at least two tables, winners at index 0 and losers at index 1.
            // A null DataSet or a missing table throws here or below.
            DataSet ds = memberBll.GetMemberRank(1, this.Proxy.ProxyID, dt);
            
            this.reptWinRank.DataSource = ds.Tables[0];
            this.reptWinRank.DataBind();
            long win = 0;
            // Totals the winners' Score column, e.g. rows of 300 and 200 show 500. An empty table
            // shows the formatted 0.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                win += System.Convert.ToInt64(row["Score"]);
            }
            
            this.totalWinText.InnerText = FormatMoney(win);
            this.reptLoseRank.DataSource = ds.Tables[1];
            this.reptLoseRank.DataBind();
            long lose = 0;
            
            // An empty losers table leaves lose at 0, the same result the foreach alone would
            // give.
            if (ds.Tables[1].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    lose += System.Convert.ToInt64(row["Score"]);
                }
            }
            
            this.totalLostText.InnerText = FormatMoney(lose);
        }

        /// <summary>
        /// Fills the notice literal with one title per line from the first table returned by
        /// GetNewsList.
        /// </summary>
        protected void GetLastProxyNotice()
        {
            ObteVel.BLL.QPOtherBaseBll newsBll = new ObteVel.BLL.QPOtherBaseBll();
            System.Data.DataSet ds = newsBll.GetNewsList(1, 2, new System.Nullable<int>(3), default(System.Nullable<short>));
            foreach (System.Data.DataRow row in ds.Tables[0].Rows)
            {
                // Appends to the existing Text instead of replacing it. Each title is followed by
                // "\n", so two rows give "A\nB\n".
                this.ltNotice.Text += string.Format("{0}\n", row["N_Title"]);
            }
        }
    }
}
