namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyOperatorManage
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Repeater reptDataPager;
    }
}
