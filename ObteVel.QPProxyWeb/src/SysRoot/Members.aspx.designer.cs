namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class Members
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList ddlProxyQueryType;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtProxyId;

        protected global::System.Web.UI.WebControls.DropDownList ddlQueryType;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtKeyword;

        protected global::System.Web.UI.WebControls.DropDownList ddlLockType;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox isStat;

        protected global::System.Web.UI.WebControls.Button btnQuery;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByType;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByField;

        protected global::System.Web.UI.WebControls.Repeater reptDataPager;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow statTr;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalUpScoreSpan;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalDownScoreSpan;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalWinSpan;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalScoreSpan;

        protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
    }
}
