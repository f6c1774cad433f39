namespace ObteVel.ProxyWeb.MSysRoot
{
    public partial class ProxyAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtUserName;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPassword;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtAssignProportion;
        protected global::System.Web.UI.HtmlControls.HtmlInputRadioButton YAuthority;
        protected global::System.Web.UI.HtmlControls.HtmlInputRadioButton NAuthority;
        protected global::System.Web.UI.WebControls.Button btnAdd;
    }
}
