/*
 * Shows a paged list of tax records for the proxy given by the pid query value. The first load
 * validates pid and echoes it, uname and the sort settings into hidden inputs. Every bind,
 * including page changes, checks pid and the proxy hierarchy again, then asks GetProxyTaxList
 * first for the total and then for the rows of the current page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;
using ObteVel.Common;
using ObteVel.BLL;
using ObteVel.Model.Enum;

namespace ObteVel.ProxyWeb.SysRoot
{
    /// <summary>
    /// 代理税收记录页
    /// </summary>
    public partial class ProxyTaxList : ObteVel.ProxyWeb.Public.AdminBase
    {
        #region 定义变量和类对象 属性
        /// <summary>
        /// Members business object that serves both tax list calls.
        /// </summary>
        private BLL.Members bllMember = new BLL.Members();//上下分
        #endregion

        #region 加载事件

        /// <summary>
        /// 加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                InitParameter();
                BindData();
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void InitParameter()
        {
            string proxyId = base.Request.QueryString["pid"];
            // Unlike the score list pages, this page takes no op value; only pid is required.
            if (!PageValidate.IsNumber(proxyId))
            {
                Response.Redirect("/SysRoot/Index.aspx");
                return;
            }
            this.hdpid.Value = proxyId;
            this.hduname.Value = base.Request.QueryString["uname"];
            this.hdOrderByField.Value = OrderByField;
            this.hdOrderByType.Value = OrderByType;
        }
        #endregion

        #region 自定义方法

        #region 数据绑定
        /// <summary>
        /// 绑定数据
        /// </summary>
        protected void BindData()
        {
            //只能查看本级及下级代理的记录
            if (!PageValidate.IsNumber(Request.QueryString["pid"])
                || !new BLL.ProxyInfo().IsLowerProxy(Proxy.ProxyID, Convert.ToInt32(Request.QueryString["pid"])))
            {
                // Because || short-circuits, the Convert.ToInt32 in the condition only runs after
                // IsNumber accepts pid. Either a failed number check or a proxy outside the
                // caller's hierarchy ends up here.
                Response.Redirect("/SysRoot/Index.aspx");
                return;
            }
            // Reached only when pid has passed both the number check and the hierarchy check.
            int proxyId = Convert.ToInt32(Request.QueryString["pid"]);
            string uname = Request.QueryString["uname"];
            //总条数
            int totalCount = int.Parse(bllMember.GetProxyTaxList(proxyId, 0, 0, (short)SPSearchType.Count, null).Tables[0].Rows[0][0].ToString());
            // The total comes from a Count call with a window of 0 to 0 and no sort, read from the
            // first cell of the first table.
            this.anpDataPager.RecordCount = totalCount;
            //开始索引
            int startIndex = this.anpDataPager.StartRecordIndex;
            //结束索引
            int endIndex = this.anpDataPager.EndRecordIndex;
            //当前页数据
            DataSet dsSource = bllMember.GetProxyTaxList(proxyId, startIndex, endIndex, (short)SPSearchType.Record, GetOrderByStr());
            this.reptDataPager.DataSource = dsSource;
            this.reptDataPager.DataBind();
        }
        #endregion

        #endregion

        #region 事件

        /// <summary>
        /// 页码更改
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

        #endregion
    }
}
