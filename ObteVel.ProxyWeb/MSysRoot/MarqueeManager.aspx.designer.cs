namespace ObteVel.ProxyWeb.MSysRoot
{
    public partial class MarqueeManager
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txtSendPrice;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtSendCounts;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtContent;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
    }
}
