namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class SystemSet
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList ddTaxTimeType;

        protected global::System.Web.UI.HtmlControls.HtmlInputText tTaxDay;

        protected global::System.Web.UI.WebControls.DropDownList ddTaxHour;

        protected global::System.Web.UI.WebControls.DropDownList ddTaxMinute;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox taxIsActive;

        protected global::System.Web.UI.HtmlControls.HtmlInputText taxLastExecDate;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden taxLastExecDateH;

        protected global::System.Web.UI.WebControls.DropDownList ddSendBTimeType;

        protected global::System.Web.UI.HtmlControls.HtmlInputText tSendBDay;

        protected global::System.Web.UI.WebControls.DropDownList ddSendBHour;

        protected global::System.Web.UI.WebControls.DropDownList ddSendBMinute;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox sendBIsActive;

        protected global::System.Web.UI.HtmlControls.HtmlInputText sendBLastExecDate;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden sendBLastExecDateH;

        protected global::System.Web.UI.WebControls.Button btnSubmit;
    }
}
