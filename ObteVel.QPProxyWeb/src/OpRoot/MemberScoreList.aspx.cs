/*
 * Shows one member's score history as a paged list for an admin proxy. The first request copies
 * the uid and op query values into hidden fields, and every bind, including each pager postback,
 * reads them back from there, so the filter survives paging. BindData rechecks that the member
 * falls under the current proxy before it runs a count query and then a page query.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObteVel.BLL;
using System.Data;
using ObteVel.Common;
using Wuqi.Webdiyer;

namespace ObteVel.QPProxyWeb.OpRoot
{
    public class MemberScoreList : OpAdminBase
    {
        BLL.Members bll = new BLL.Members();

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputHidden hdop;
        protected HtmlInputHidden hduname;
        protected HtmlInputHidden hduid;
        protected HtmlInputHidden hdOrderByType;
        protected HtmlInputHidden hdOrderByField;
        protected Repeater reptDataPager;
        protected AspNetPager anpDataPager;

        public bool operate { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                InitQueryParameters();
                BindData();
            }
        }

        /// <summary>
        /// 读取查询参数
        /// </summary>
        private void InitQueryParameters()
        {
            string uid = Request.QueryString["uid"];
            string op = Request.QueryString["op"];
            // Both uid and op must be numeric; anything else, including a missing value, sends the
            // user back to Members.aspx.
            if (PageValidate.IsNumber(uid) == false || PageValidate.IsNumber(op) == false)
            {
                Response.Redirect("Members.aspx", true);
                return;
            }
            hduid.Value = uid;
            hduname.Value = Request.QueryString["uname"];
            hdop.Value = op;

            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;
        }

        /// <summary>
        /// 绑定列表数据
        /// </summary>
        protected void BindData()
        {
            int userID = Convert.ToInt32(hduid.Value);
            //只能查看本级及下级代理的会员
            ObteVel.Model.Members member = bll.GetModel(userID);
            // A missing member, or one whose belongsAgent is not under the logged-in proxy, also
            // redirects, and because BindData runs on every page change this check is repeated
            // each time.
            if (member == null || !new BLL.ProxyInfo().IsLowerProxy(Proxy.ProxyID, member.belongsAgent))
            {
                Response.Redirect("Members.aspx", true);
                return;
            }
            // Any nonzero op, for example "2", gives true; "0" gives false.
            operate = Convert.ToInt32(hdop.Value) == 0 ? false : true;
            string username = hduname.Value;
            // With these arguments the call returns the total as a single value in the first row
            // of the first table; the rows themselves come from the second call.
            int recordCount = int.Parse(bll.GetUserScoreList(userID, operate, 0, 0, 1, 0, null).Tables[0].Rows[0][0].ToString());

            //初始化总数量
            anpDataPager.RecordCount = recordCount;
            int startRecord = anpDataPager.StartRecordIndex;
            int endRecord = anpDataPager.EndRecordIndex;
            //获取用户积分历史列表
            DataSet ds = bll.GetUserScoreList(userID, operate, startRecord, endRecord, 0, 0, GetOrderByStr());

            this.reptDataPager.DataSource = ds;
            this.reptDataPager.DataBind();
        }

        /// <summary>
        /// 分页控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }
    }
}
