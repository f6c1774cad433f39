namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyProfitDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdStartTime;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEndTime;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSearchPorxyId;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSearchPorxyAccount;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSearchPorxyLevel;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandleType;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByField;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByType;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl searchInfo;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spStatWinLost;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spStatParentProfit;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spCurrentProfit;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spParentTotalProfitWinLost2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spRecNextProxy;

        protected global::System.Web.UI.WebControls.Repeater reptDataPager;

        protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
    }
}
