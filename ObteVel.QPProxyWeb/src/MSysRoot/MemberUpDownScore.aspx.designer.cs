namespace ObteVel.QPProxyWeb.MSysRoot
{
    public partial class MemberUpDownScore
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spProxyId;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spGoldCoin;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spUpScore;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spDownScore;
        protected global::System.Web.UI.WebControls.DropDownList ddlValidateType;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtUserId;
        protected global::System.Web.UI.WebControls.Button btnValidateMember;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liMemberValidate;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spMemberAccount;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spMemberBelongsProxy;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spMemberScore;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spMemberBackScore;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spMemberStatus;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spRecommendName;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtUserOperateNumber;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdChangeScale;
        protected global::System.Web.UI.WebControls.Button btnUserUpScore;
        protected global::System.Web.UI.WebControls.Button btnUserDownScore;
    }
}
