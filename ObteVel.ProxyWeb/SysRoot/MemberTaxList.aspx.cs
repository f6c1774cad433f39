/*
 * Pages through one member's tax records for the logged-in proxy, using the same ownership check
 * and count-then-range queries as the score list. BindData reads uid from the query string on
 * every call, pager postbacks included. InitParameter fills hduid and the sort hidden fields only
 * on the first GET.
 */
namespace ObteVel.ProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using ObteVel.Common;
    using ObteVel.ProxyWeb.Public;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Wuqi.Webdiyer;

    public class MemberTaxList : AdminBase
    {
        private ObteVel.BLL.Members bllMember = new ObteVel.BLL.Members();
        protected HtmlForm form1;
        protected HtmlHead Head1;
        protected HtmlInputHidden hduid;
        protected HtmlInputHidden hduname;
        protected HtmlInputHidden hdOrderByField;
        protected HtmlInputHidden hdOrderByType;
        protected AspNetPager anpDataPager;
        protected Repeater reptDataPager;

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            this.BindData();
        }

        protected void BindData()
        {
            // A missing uid converts to 0 here, and GetModel(0) then decides whether the redirect
            // happens.
            int uid = Convert.ToInt32(base.Request.QueryString["uid"]);
            ObteVel.Model.Members member = this.bllMember.GetModel(uid);
            if ((member == null) || !new ProxyInfo().IsLowerProxy(base.Proxy.ProxyID, member.belongsAgent))
            {
                base.Response.Redirect("/SysRoot/Index.aspx", true);
                return;
            }
            string uName = base.Request.QueryString["uname"];
            // Last argument 1 asks GetUserTaxList for the count in the first cell. The second call
            // passes 0, the pager's range and the sort string to get the rows.
            int recordCount = int.Parse(this.bllMember.GetUserTaxList(uid, 0, 0, 1, null).Tables[0].Rows[0][0].ToString());
            this.anpDataPager.RecordCount = recordCount;
            int startIndex = this.anpDataPager.StartRecordIndex;
            int endIndex = this.anpDataPager.EndRecordIndex;
            DataSet userTaxList = this.bllMember.GetUserTaxList(uid, startIndex, endIndex, 0, this.GetOrderByStr());
            this.reptDataPager.DataSource = userTaxList;
            this.reptDataPager.DataBind();
        }

        private void InitParameter()
        {
            string uid = base.Request.QueryString["uid"];
            // A non-numeric uid ends the request with a redirect, so BindData is not reached.
            if (!PageValidate.IsNumber(uid))
            {
                base.Response.Redirect("/SysRoot/Index.aspx", true);
            }
            else
            {
                this.hduid.Value = uid;
                this.hduname.Value = base.Request.QueryString["uname"];
                this.hdOrderByField.Value = this.OrderByField;
                this.hdOrderByType.Value = this.OrderByType;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                this.InitParameter();
                this.BindData();
            }
        }
    }
}
