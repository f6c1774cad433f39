namespace ObteVel.QPProxyWeb.OpRoot
{
	public partial class Top
	{
		protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
	}
}
