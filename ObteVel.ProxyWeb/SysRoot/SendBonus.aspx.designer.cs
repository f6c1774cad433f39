namespace ObteVel.ProxyWeb.SysRoot
{
    public partial class SendBonus
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
