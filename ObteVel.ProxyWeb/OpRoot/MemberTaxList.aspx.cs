/*
 * Shows a paged list of tax records for one member, given by uid in the query string.
 * InitParameter redirects unless uid is numeric, then copies uid, uname and the sort settings into
 * hidden fields. BindData confirms that the member sits under the signed-in proxy, then fetches a
 * total count followed by the current page of rows. BindData reads uid straight from the query
 * string rather than from the hidden field, and the pager's PageChanged event reruns it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObteVel.BLL;
using ObteVel.Model;
using ObteVel.ProxyWeb.Public;
using ObteVel.Common;
namespace ObteVel.ProxyWeb.OpRoot
{
    public partial class MemberTaxList : OpAdminBase
    {
        BLL.Members bllMember = new BLL.Members();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                InitParameter();
                BindData();
            }
        }
        /// <summary>
        /// 初始化参数
        /// </summary>
        private void InitParameter()
        {
            var paramUid = Request.QueryString["uid"];

            // A missing or non-numeric uid redirects before any data is loaded.
            if (!PageValidate.IsNumber(paramUid))
            {
                Response.Redirect("/SysRoot/Index.aspx", true);
                return;
            }
            hduid.Value = paramUid;
            hduname.Value = Request.QueryString["uname"];
            //设置全局参数
            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;
        }
        /// <summary>
        /// 查询并绑定数据
        /// </summary>
        protected void BindData()
        {
            int uid = Convert.ToInt32(Request.QueryString["uid"]);
            //只能查看本级及下级代理的会员
            Model.Members member = bllMember.GetModel(uid);
            // The ownership test is repeated on every bind, including page changes, not just on
            // first load.
            if (member == null || !new BLL.ProxyInfo().IsLowerProxy(Proxy.ProxyID, member.belongsAgent))
            {
                Response.Redirect("/SysRoot/Index.aspx", true);
                return;
            }
            string uname = Request.QueryString["uname"];

            //已经绑定到列表中的记录数
            int countRecord = int.Parse(bllMember.GetUserTaxList(uid, 0, 0, 1).Tables[0].Rows[0][0].ToString());
            // The total must be set before the start and end indices are read, so they match the
            // current page against the new total.
            anpDataPager.RecordCount = countRecord;
            int iStartRecordIndex = anpDataPager.StartRecordIndex;
            int iEndRecordIndex = anpDataPager.EndRecordIndex;

            //重新设置数据绑定起始行和终止行
            DataSet ds = bllMember.GetUserTaxList(uid, iStartRecordIndex, iEndRecordIndex, 0, GetOrderByStr());
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }

#region [Wuqi.Webdiyer.AspNetPager]
        /// <summary>
        /// 分页控件的页码更改时间
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }
#endregion

    }
}
