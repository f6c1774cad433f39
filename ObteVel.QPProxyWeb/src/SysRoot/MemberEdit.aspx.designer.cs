namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class MemberEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtUserName;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPassword;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtBankPassword;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtRealName;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPhone;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtQQ;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtBelongsProxyId;

        protected global::System.Web.UI.WebControls.Button btnSubmit;

        protected global::System.Web.UI.WebControls.Literal ltTax;

        protected global::System.Web.UI.WebControls.Literal ltUpScore;

        protected global::System.Web.UI.WebControls.Literal ltDownScore;

        protected global::System.Web.UI.WebControls.Literal ltTotalWin;

        protected global::System.Web.UI.WebControls.Literal ltScore;

        protected global::System.Web.UI.WebControls.Literal ltRecommendUserName;

        protected global::System.Web.UI.WebControls.Literal ltUserStatus;

        protected global::System.Web.UI.WebControls.Literal ltRegisterDate;
    }
}
