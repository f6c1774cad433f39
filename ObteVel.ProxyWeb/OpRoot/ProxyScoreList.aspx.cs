/*
 * Shows a paged score list for one lower proxy, chosen by pid in the query string, with op
 * choosing which operations are listed. BindData checks both parameters and the proxy relationship
 * on every call, including paging postbacks. It then asks GetUserScoreList for a count and for the
 * page rows, passing user 0 and putting the proxy ID in the last argument.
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
    public partial class ProxyScoreList : OpAdminBase
    {
        BLL.Members bllMember = new BLL.Members();
        public bool operate { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
                BindData();
        }
        /// <summary>
        /// 查询并绑定数据
        /// </summary>
        protected void BindData()
        {
            // A non-numeric pid or op, or a pid that is neither the signed-in proxy nor one below
            // it, redirects to the main page. Short-circuit evaluation means Convert only ever
            // sees a numeric pid.
            if (!PageValidate.IsNumber(Request.QueryString["pid"]) || !PageValidate.IsNumber(Request.QueryString["op"])
                || !new BLL.ProxyInfo().IsLowerProxy(Proxy.ProxyID, Convert.ToInt32(Request.QueryString["pid"])))
            {
                Response.Redirect("/OpRoot/main.aspx", true);
                return;
            }
            int pid = Convert.ToInt32(Request.QueryString["pid"]);
            int op = Convert.ToInt32(Request.QueryString["op"]);
            // op 0 gives false, and any other number gives true.
            operate = op == 0 ? false : true;
            string name = Request.QueryString["uname"];
            
            //已经绑定到列表中的记录数
            int countRecord = int.Parse(bllMember.GetUserScoreList(0, operate, 0, 0, 1, pid).Tables[0].Rows[0][0].ToString());
            // The total is set before the indices are read.
            anpDataPager.RecordCount = countRecord;
            int iStartRecordIndex = anpDataPager.StartRecordIndex;
            int iEndRecordIndex = anpDataPager.EndRecordIndex;

            //重新设置数据绑定起始行和终止行
            DataSet ds = bllMember.GetUserScoreList(0, operate, iStartRecordIndex, iEndRecordIndex, 0, pid);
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
