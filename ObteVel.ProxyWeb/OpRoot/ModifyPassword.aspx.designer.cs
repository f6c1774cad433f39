namespace ObteVel.ProxyWeb.OpRoot
{
    public partial class ModifyPassword
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtOldPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvUserName;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvPassword;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtConfirmPassword;
        protected global::System.Web.UI.WebControls.CompareValidator cvNewPassword;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtBOldPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtBPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtBConfirmPassword;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;
        protected global::System.Web.UI.WebControls.Button btnBSubmit;
    }
}
