namespace ObteVel.QPProxyWeb
{
    public partial class Main
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    }
}
