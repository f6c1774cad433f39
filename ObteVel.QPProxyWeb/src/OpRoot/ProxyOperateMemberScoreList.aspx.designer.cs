namespace ObteVel.QPProxyWeb.OpRoot
{
	public partial class ProxyOperateMemberScoreList
	{
		protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

		protected global::System.Web.UI.HtmlControls.HtmlForm form1;

		protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdop;

		protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdproxyId;

		protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByType;

		protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrderByField;

		protected global::System.Web.UI.WebControls.Repeater reptDataPager;

		protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
	}
}
