namespace ObteVel.QPProxyWeb.OpRoot
{
    public partial class GameRecord
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlGames;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtBeginTime;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtEndTime;
        protected global::System.Web.UI.WebControls.DropDownList ddlQueryType;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtKeyword;
        protected global::System.Web.UI.WebControls.DropDownList ddlProxyQueryType;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtProxy;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox isStat;
        protected global::System.Web.UI.WebControls.Button btnQuery;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByType;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByField;
        protected global::System.Web.UI.WebControls.Repeater reptDataPager;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow statTr;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalChangeMoneySpan;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalRevenueSpan;
        protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
    }
}
