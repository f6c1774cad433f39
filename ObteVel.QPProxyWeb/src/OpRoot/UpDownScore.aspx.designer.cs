namespace ObteVel.QPProxyWeb.OpRoot
{
    public partial class UpDownScore
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal ltProxyID;
        protected global::System.Web.UI.WebControls.Literal ltGoldCoin;
        protected global::System.Web.UI.WebControls.Literal ltUpScore;
        protected global::System.Web.UI.WebControls.Literal ltDownScore;
        protected global::System.Web.UI.WebControls.DropDownList ddlValidateType;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtUserId;
        protected global::System.Web.UI.WebControls.Button btnValidateMember;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liMemberValidate;
        protected global::System.Web.UI.WebControls.Literal ltMemberAccount;
        protected global::System.Web.UI.WebControls.Literal ltMemberBelongsProxy;
        protected global::System.Web.UI.WebControls.Literal ltMemberScore;
        protected global::System.Web.UI.WebControls.Literal ltMemberBackScore;
        protected global::System.Web.UI.WebControls.Literal ltMemberStatus;
        protected global::System.Web.UI.WebControls.Literal ltRecommendName;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtUserOperateNumber;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdChangeScale;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword BankPassword;
        protected global::System.Web.UI.WebControls.Button btnUserUpScore;
        protected global::System.Web.UI.WebControls.Button btnUserDownScore;
    }
}
