namespace ObteVel.QPProxyWeb.MSysRoot
{
    public partial class Index
    {
        protected global::System.Web.UI.WebControls.Literal ltNotice;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtShareLink;
        protected global::System.Web.UI.HtmlControls.HtmlImage minImg;
        protected global::System.Web.UI.WebControls.Literal ltProxyCount;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalScore;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalWinScore;
        protected global::System.Web.UI.WebControls.Literal ltMemberCount;
        protected global::System.Web.UI.WebControls.Literal ltActiveMemberCount;
        protected global::System.Web.UI.WebControls.Literal ltOnlineMembers;
        protected global::System.Web.UI.WebControls.Literal ltMemberTotalScore;
        protected global::System.Web.UI.WebControls.Literal ltMemberTotalWinScore;
        protected global::System.Web.UI.WebControls.Literal ltTotalProfit;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtRankDay;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl WinRankingTitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalWinText;
        protected global::System.Web.UI.WebControls.Repeater reptWinRank;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LostRankingTitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalLostText;
        protected global::System.Web.UI.WebControls.Repeater reptLoseRank;
        protected global::System.Web.UI.HtmlControls.HtmlImage bigImg;
    }
}
