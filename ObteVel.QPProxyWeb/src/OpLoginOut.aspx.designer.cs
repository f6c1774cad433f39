namespace ObteVel.QPProxyWeb
{
    public partial class OpLoginOut
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
