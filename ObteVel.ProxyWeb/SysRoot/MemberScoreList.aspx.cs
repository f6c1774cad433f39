/*
 * Pages through one member's score records for the logged-in proxy. On first load, InitParameter
 * copies uid, uname and op from the query string into hidden fields, along with the base page's
 * sort field and type. BindData reads the hidden fields back, so pager postbacks keep the same
 * member. BindData redirects to the index for members outside the proxy's tree, then makes a count
 * call and a ranged call to GetUserScoreList.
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

    public class MemberScoreList : AdminBase
    {
        private ObteVel.BLL.Members bllMember = new ObteVel.BLL.Members();
        protected HtmlForm form1;
        protected HtmlHead Head1;
        protected HtmlInputHidden hdop;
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
            int userId = Convert.ToInt32(this.hduid.Value);
            ObteVel.Model.Members member = this.bllMember.GetModel(userId);
            // The member must exist and IsLowerProxy must accept its belongsAgent for the current
            // proxy; otherwise the redirect ends the request.
            if ((member == null) || !new ProxyInfo().IsLowerProxy(base.Proxy.ProxyID, member.belongsAgent))
            {
                base.Response.Redirect("/SysRoot/Index.aspx", true);
                return;
            }
            int opType = Convert.ToInt32(this.hdop.Value);
            // op "0" sets operate to false and any other number sets it true; both queries receive
            // the flag.
            this.operate = opType != 0;
            string str = this.hduname.Value;
            // Last argument 1 requests the total count in the first cell. The second call passes
            // 0, the pager range and the sort string.
            int recordCount = int.Parse(this.bllMember.GetUserScoreList(userId, this.operate, 0, 0, 1, 0, null).Tables[0].Rows[0][0].ToString());
            this.anpDataPager.RecordCount = recordCount;
            int startIndex = this.anpDataPager.StartRecordIndex;
            int endIndex = this.anpDataPager.EndRecordIndex;
            DataSet userScoreList = this.bllMember.GetUserScoreList(userId, this.operate, startIndex, endIndex, 0, 0, this.GetOrderByStr());
            this.reptDataPager.DataSource = userScoreList;
            this.reptDataPager.DataBind();
        }

        private void InitParameter()
        {
            string uid = base.Request.QueryString["uid"];
            string op = base.Request.QueryString["op"];
            // Both uid and op must pass PageValidate.IsNumber; otherwise the redirect ends the
            // response before BindData reads the hidden fields.
            if (!PageValidate.IsNumber(uid) || !PageValidate.IsNumber(op))
            {
                base.Response.Redirect("/SysRoot/Index.aspx", true);
            }
            else
            {
                this.hduid.Value = uid;
                this.hduname.Value = base.Request.QueryString["uname"];
                this.hdop.Value = op;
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

        /// <summary>
        /// Set from hdop on each BindData call rather than kept across requests.
        /// </summary>
        public bool operate { get; set; }
    }
}
