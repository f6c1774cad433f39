namespace ObteVel.QPProxyWeb.MSysRoot
{
    public partial class Members
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl searchText;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hiddenQueryType;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtKeyword;

        protected global::System.Web.UI.WebControls.Button btnQuery;

        protected global::System.Web.UI.WebControls.Repeater reptDataPager;

        protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
    }
}
