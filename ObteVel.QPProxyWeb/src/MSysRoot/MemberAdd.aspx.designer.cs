namespace ObteVel.QPProxyWeb.MSysRoot
{
    public partial class MemberAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtUserName;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPassword;
        protected global::System.Web.UI.HtmlControls.HtmlInputRadioButton sexman;
        protected global::System.Web.UI.HtmlControls.HtmlInputRadioButton sexwoman;
        protected global::System.Web.UI.WebControls.Button btnAdd;
    }
}
