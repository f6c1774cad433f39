namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyOperatorEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtUserName;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPassword;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPassword0;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtQuotaScore;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPhone;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtQQ;

        protected global::System.Web.UI.WebControls.CheckBox cbIsEnabled;

        protected global::System.Web.UI.WebControls.Button btnSubmit;
    }
}
