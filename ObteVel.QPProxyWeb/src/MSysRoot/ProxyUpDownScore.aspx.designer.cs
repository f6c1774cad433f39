namespace ObteVel.QPProxyWeb.MSysRoot
{
    public partial class ProxyUpDownScore
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spProxyId;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spGoldCoin;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spUpScore;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spDownScore;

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

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

        protected global::System.Web.UI.WebControls.Button btnProxyUpScore;

        protected global::System.Web.UI.WebControls.Button btnProxyDownScore;
    }
}
