/*
 * Shows a paged list of user score changes for the proxy given by the pid query value, in the
 * direction given by op. InitParameter validates pid and op and echoes them, with uname and the
 * sort settings, into hidden inputs. BindData checks the hierarchy through a new ProxyInfo
 * business object, then calls GetUserScoreList twice: Count for the total and Record for the
 * current page.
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
    /// 代理上下分 上下分记录列表页
    /// </summary>
    public partial class ProxyScoreList : ObteVel.ProxyWeb.Public.AdminBase
    {
        #region 定义变量和类对象 属性
        /// <summary>
        /// Members business object that serves both list calls; the hierarchy check creates its own
        /// ProxyInfo instead.
        /// </summary>
        private BLL.Members bllMember = new BLL.Members();//上下分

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
            string proxyId = base.Request.QueryString["pid"];
            string operateType = base.Request.QueryString["op"];
            if (!PageValidate.IsNumber(proxyId) || !PageValidate.IsNumber(operateType))
            {
                Response.Redirect("/SysRoot/Index.aspx");
                return;
            }
            this.hdpid.Value = proxyId;
            // uname is copied into the hidden input as given, with no check.
            this.hduname.Value = base.Request.QueryString["uname"];
            this.hdop.Value = operateType;
            this.hdOrderByField.Value = this.OrderByField;
            this.hdOrderByType.Value = this.OrderByType;
        }
        #endregion

        #region 自定义方法

        #region 数据绑定
        /// <summary>
        /// 绑定数据
        /// </summary>
        protected void BindData()
        {
            // pid is read again on every bind; on the first load InitParameter has already
            // redirected away if pid was not numeric.
            int proxyId = Convert.ToInt32(Request.QueryString["pid"]);
            //只能查看本级及下级代理的记录
            if (!new BLL.ProxyInfo().IsLowerProxy(Proxy.ProxyID, proxyId))
            {
                Response.Redirect("/SysRoot/Index.aspx");
                return;
            }

            int operateType = Convert.ToInt32(Request.QueryString["op"]);
            // op=0 lists with false; every other numeric op lists with true.
            operate = (operateType == 0 ? false : true);

            string uname = Request.QueryString["uname"];
            //总条数
            int totalCount = int.Parse(bllMember.GetUserScoreList(0, operate, 0, 0, (short)SPSearchType.Count, proxyId, null).Tables[0].Rows[0][0].ToString());
            // Both calls pass the same leading 0, direction and proxyId, so the total and the page
            // rows cover the same set. The total is set before the indexes below are read, because
            // the pager works out the window from it.
            this.anpDataPager.RecordCount = totalCount;
            //开始索引
            int startIndex = this.anpDataPager.StartRecordIndex;
            //结束索引
            int endIndex = this.anpDataPager.EndRecordIndex;
            //当前页数据
            DataSet dsSource = bllMember.GetUserScoreList(0, operate, startIndex, endIndex, (short)SPSearchType.Record, proxyId, GetOrderByStr());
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
