namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class MemberWinLostScore
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtBeginTime;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtEndTime;

        protected global::System.Web.UI.WebControls.DropDownList ddlQueryType;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtKeyword;

        protected global::System.Web.UI.WebControls.DropDownList ddlHandleType;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden searchTypeHiddent;

        protected global::System.Web.UI.WebControls.Button btnQuery;

        protected global::System.Web.UI.WebControls.Repeater reptDataPager;

        protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
    }
}
