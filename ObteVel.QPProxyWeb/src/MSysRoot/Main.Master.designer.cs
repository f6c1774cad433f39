namespace ObteVel.QPProxyWeb.MSysRoot
{
    public partial class Main
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblWarning;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblWarning2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl MemberRegLi;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanMemberReg;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl MemberRechargeLi;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanMemberRecharge;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl MemberWithdrawLi;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanMemberWithdraw;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblOrder;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblOrder2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dangerrechargeLi;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanMemberOrder;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanMemberOrderDiv;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dangerwithdrawLi;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanMemberWithdrawOrder;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanMemberWithdrawDiv;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder;
    }
}
