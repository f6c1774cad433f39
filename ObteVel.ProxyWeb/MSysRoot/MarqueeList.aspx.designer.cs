namespace ObteVel.ProxyWeb.MSysRoot
{
    public partial class MarqueeList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.Repeater reptDataPager;
        protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
    }
}
