namespace ObteVel.ProxyWeb.SysRoot
{
    public partial class ProxyProfit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlProxyQueryType;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtProxyId;
        protected global::System.Web.UI.WebControls.DropDownList ddlLockType;
        protected global::System.Web.UI.WebControls.Button btnQuery;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByType;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByField;
        protected global::System.Web.UI.WebControls.Repeater reptDataPager;
        protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ltSubProxyName;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ltProfitNumber;
        protected global::System.Web.UI.WebControls.HiddenField hfSubProxyId;
        protected global::System.Web.UI.WebControls.Button btnSendBonus;
    }
}
