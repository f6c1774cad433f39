namespace ObteVel.ProxyWeb.MSysRoot
{
    public partial class OperatorLog
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlQueryType;
        protected global::System.Web.UI.WebControls.Repeater reptDataPager;
        protected global::Wuqi.Webdiyer.AspNetPager anpDataPager;
    }
}
