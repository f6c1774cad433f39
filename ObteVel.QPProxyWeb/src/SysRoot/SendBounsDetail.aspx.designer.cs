namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class SendBounsDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText ProxyIdText;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtStartTime;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtEndTime;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox isSummaryChecked;

        protected global::System.Web.UI.WebControls.Button btnQuery;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByType;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByField;

        protected global::System.Web.UI.WebControls.Repeater reptDataPager;

        protected global::System.Web.UI.WebControls.Repeater Repeater2;

        protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
    }
}
