namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtUserName;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPassword;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtRealName;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvRealName;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPhone;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvPhone;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtQQ;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtProfitProportion;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;

        protected global::System.Web.UI.WebControls.CheckBox cbAuthority;

        protected global::System.Web.UI.WebControls.Button btnSubmit;

        protected global::System.Web.UI.WebControls.Literal ltScore;

        protected global::System.Web.UI.WebControls.Literal ltMemberCount;

        protected global::System.Web.UI.WebControls.Literal ltActiveMember;

        protected global::System.Web.UI.WebControls.Literal ltBelongsProxy;

        protected global::System.Web.UI.WebControls.Literal ltRegDate;

        protected global::System.Web.UI.WebControls.Literal ltUserStatus;
    }
}
