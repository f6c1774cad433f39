namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyUpScore
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Literal ltProxyID1;

        protected global::System.Web.UI.WebControls.Literal ltGoldCoin1;

        protected global::System.Web.UI.WebControls.Literal ltUpScore1;

        protected global::System.Web.UI.WebControls.Literal ltDownScore1;

        protected global::System.Web.UI.WebControls.DropDownList ddlValidateType;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtProxyId;

        protected global::System.Web.UI.WebControls.Button btnValidateProxy;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liProxyValidate;

        protected global::System.Web.UI.WebControls.Literal lttProxyAccount;

        protected global::System.Web.UI.WebControls.Literal ltProxyBelongsProxy;

        protected global::System.Web.UI.WebControls.Literal ltProxyScore;

        protected global::System.Web.UI.WebControls.Literal ltProxyStatus;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtProxyOperateNumber;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdChangeScale;

        protected global::System.Web.UI.HtmlControls.HtmlInputPassword BankPassword;

        protected global::System.Web.UI.WebControls.Button btnProxyUpScore;

        protected global::System.Web.UI.WebControls.Button btnProxyDownScore;
    }
}
