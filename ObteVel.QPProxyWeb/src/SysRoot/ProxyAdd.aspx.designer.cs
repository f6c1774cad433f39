namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtUserName;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator revUserName;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvUserName;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPassword;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvPassword;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtRealName;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPhone;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtQQ;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtProfitProportion;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;

        protected global::System.Web.UI.WebControls.CheckBox cbAuthority;

        protected global::System.Web.UI.WebControls.Button btnSubmit;
    }
}
