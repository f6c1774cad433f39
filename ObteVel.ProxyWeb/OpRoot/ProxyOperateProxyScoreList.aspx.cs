/*
 * Shows the score operations made by the signed-in proxy, paged, with op in the query string
 * choosing which operations are shown. InitParameter redirects unless op is numeric. BindData
 * converts op to a flag and calls GetOperatorScoreList with 1 as its last argument, first for a
 * count and then for the current page. ProxyOperateMemberScoreList makes the same calls with 0
 * there.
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
    public partial class ProxyOperateProxyScoreList : OpAdminBase
    {
        BLL.ProxyInfo bllProxyInfo = new BLL.ProxyInfo();
        public bool operate { get; set; }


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
            var paramOp = Request.QueryString["op"];
            
            // A missing or non-numeric op redirects and ends the response.
            if (!PageValidate.IsNumber(paramOp))
            {
                Response.Redirect("/SysRoot/Index.aspx", true);
                return;
            }
            // hdop stores op, but BindData reads op from the query string instead.
            hdop.Value = paramOp;
            //设置全局参数
            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;
        }

        /// <summary>
        /// 查询并绑定数据
        /// </summary>
        protected void BindData()
        {

            // The list is always for the signed-in proxy itself; no proxy ID comes from the
            // request.
            int proxyId = Proxy.ProxyID;
            int op = Convert.ToInt32(Request.QueryString["op"]);
            // op 0 gives false, and any other number gives true.
            operate = op == 0 ? false : true;

            //已经绑定到列表中的记录数
            int countRecord = int.Parse(bllProxyInfo.GetOperatorScoreList(proxyId, operate, 0, 0, 1, 1).Tables[0].Rows[0][0].ToString());
            // The total is set first so the pager computes the bounds against it.
            anpDataPager.RecordCount = countRecord;
            int iStartRecordIndex = anpDataPager.StartRecordIndex;
            int iEndRecordIndex = anpDataPager.EndRecordIndex;

            //重新设置数据绑定起始行和终止行
            DataSet ds = bllProxyInfo.GetOperatorScoreList(proxyId, operate, iStartRecordIndex, iEndRecordIndex, 0, 1, GetOrderByStr());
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
