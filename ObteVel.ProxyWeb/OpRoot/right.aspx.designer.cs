namespace ObteVel.ProxyWeb.OpRoot
{
    public partial class right
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
