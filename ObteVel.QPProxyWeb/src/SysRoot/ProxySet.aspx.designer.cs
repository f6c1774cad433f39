namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxySet
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Repeater reptDataPager;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden idHidden;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden valHidden;

        protected global::System.Web.UI.WebControls.Button delBtn;

        protected global::System.Web.UI.WebControls.Button saveBtn;

        protected global::System.Web.UI.WebControls.Button addBtn;

        protected global::System.Web.UI.WebControls.Button btnSave;
    }
}
