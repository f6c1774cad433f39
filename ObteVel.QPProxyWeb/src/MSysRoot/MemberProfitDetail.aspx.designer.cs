namespace ObteVel.QPProxyWeb.MSysRoot
{
    public partial class MemberProfitDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdStartTime;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEndTime;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSearchPorxyId;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSearchPorxyAccount;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSearchPorxyLevel;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandleType;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl searchInfo;

        protected global::System.Web.UI.WebControls.Repeater reptDataPager;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spStatWinLost;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spRecNextProxy;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spStatParentProfit;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spParentTotalProfitWinLost2;

        protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
    }
}
