namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class PayOrders
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList drpOrderType;

        protected global::System.Web.UI.WebControls.DropDownList drpOrderCategory;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtBeginTime;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtEndTime;

        protected global::System.Web.UI.WebControls.DropDownList ddlQueryType;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtKeyword;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtHandlerUserAccount;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox isStat;

        protected global::System.Web.UI.WebControls.Button btnQuery;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByType;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByField;

        protected global::System.Web.UI.WebControls.Repeater reptDataPager;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl statDiv;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalUpScoreSpanRMB;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalUpScoreSpan;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalDownScoreSpanRMB;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl totalDownScoreSpan;

        protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
    }
}
