namespace ObteVel.ProxyWeb.OpRoot
{
    public partial class ProxyScoreList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater reptDataPager;
        protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
    }
}
