/*
 * Follows the same flow as the member list page, but both list calls pass BelongToType.Agent, so
 * the rows are score operations of the Agent kind for the proxy in proxyId. Page_Load runs
 * InitParameter and then BindData only on the first request. The pager's page-change event binds
 * again, and the op query value picks the direction.
 */
using System;
using System.Web.UI;
using ObteVel.BLL;
using System.Data;
using ObteVel.Common;
using ObteVel.Model.Enum;

namespace ObteVel.ProxyWeb.SysRoot
{
    /// <summary>
    /// 代理后台下分代理记录
    /// </summary>
    public partial class ProxyOperateProxyScoreList : ObteVel.ProxyWeb.Public.AdminBase
    {
        #region 定义类对象 属性
        /// <summary>
        /// Serves the hierarchy check as well as the Count and Record queries.
        /// </summary>
        private ProxyInfo bllProxyInfo = new ProxyInfo();//上下分

        public bool operate { set; get; }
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
            string proxyId = base.Request.QueryString["proxyId"];
            string operateType = base.Request.QueryString["op"];
            if (!PageValidate.IsNumber(proxyId) || !PageValidate.IsNumber(operateType))
            {
                // The redirect ends the request here, so a bad proxyId or op never reaches
                // BindData.
                Response.Redirect("/SysRoot/Index.aspx");
                return;
            }
            // Echoes the validated values and the inherited sort settings into hidden inputs;
            // BindData itself reads proxyId and op from the query string.
            this.hdproxyId.Value = proxyId;
            this.hdop.Value = operateType;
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
            // The hierarchy check below runs on every bind, so page-change postbacks are checked
            // as well as the first load.
            int proxyId = Convert.ToInt32(Request.QueryString["proxyId"]);
            //只能查看本级及下级代理的记录
            if (!bllProxyInfo.IsLowerProxy(Proxy.ProxyID, proxyId))
            {
                Response.Redirect("/SysRoot/Index.aspx");
                return;
            }

            int operateType = Convert.ToInt32(Request.QueryString["op"]);
            operate = (operateType == 0 ? false : true);

            //总条数
            int totalCount = int.Parse(bllProxyInfo.GetOperatorScoreList(proxyId, operate, 0, 0, (short)SPSearchType.Count, (short)BelongToType.Agent, null).Tables[0].Rows[0][0].ToString());
            // The Count query uses a window of 0 to 0 and no order string. int.Parse throws if the
            // first cell of the first table is not numeric text.
            this.anpDataPager.RecordCount = totalCount;
            //开始索引
            int startIndex = this.anpDataPager.StartRecordIndex;
            //结束索引
            int endIndex = this.anpDataPager.EndRecordIndex;
            //当前页数据
            DataSet dsSource = bllProxyInfo.GetOperatorScoreList(proxyId, operate, startIndex, endIndex, (short)SPSearchType.Record, (short)BelongToType.Agent, GetOrderByStr());
            // Binds the rows that the Record query returns for the pager's current window, sorted
            // by the inherited GetOrderByStr().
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

    }//class_end
}
