namespace ObteVel.ProxyWeb.SysRoot
{
    public partial class ScorePublishAndReclaim
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalTax0;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalTax6;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalTax;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalTax1;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalTax7;
        protected global::System.Web.UI.WebControls.Literal ltMemberTotalTax;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalTax2;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalTax8;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalTax3;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalTax9;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalTax4;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalTax10;
        protected global::System.Web.UI.WebControls.Literal ltProxyTotalTax5;
    }
}
