namespace ObteVel.ProxyWeb.MSysRoot
{
    public partial class ProxyManage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.Repeater reptDataPager;
        protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
    }
}
