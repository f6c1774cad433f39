/*
 * Lists the current proxy's operation records in pages, filtered by a date range and an operation
 * type. The first request sets both dates to today, fills the type dropdown and binds; the query
 * button and the pager both just rebind, so each reads the filters afresh from the controls. Each
 * bind makes two calls to GetListByPage: one whose last argument is 1 to get the total, then one
 * with 0 for the rows in the pager's range.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObteVel.BLL;
using ObteVel.Model;
using ObteVel.Common;
using Wuqi.Webdiyer;

namespace ObteVel.QPProxyWeb.OpRoot
{
    public class OperateRecord : OpAdminBase
    {
        ObteVel.BLL.OperateRecord bll = new ObteVel.BLL.OperateRecord();

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputText txtBeginTime;
        protected HtmlInputText txtEndTime;
        protected DropDownList ddlQueryType;
        protected Button btnQuery;
        protected Repeater reptDataPager;
        protected AspNetPager anpDataPager;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                txtBeginTime.Value = DateTime.Now.ToString("yyyy-MM-dd");
                txtEndTime.Value = DateTime.Now.ToString("yyyy-MM-dd");
                BindOperateTypeList();
                BindData();
            }
        }

        /// <summary>
        /// 绑定操作记录数据
        /// </summary>
        protected void BindData()
        {
            string BeginTime = null;//开始时间
            string EndTime = null;//结束时间
            string operateType = null;//操作类型ID

            // A blank or whitespace-only box becomes null rather than an empty string.
            if (txtBeginTime.Value.Trim() != "")
            {
                BeginTime = txtBeginTime.Value.Trim();
            }
            else
            {
                BeginTime = null;
            }
            if (txtEndTime.Value.Trim() != "")
            {
                EndTime = txtEndTime.Value.Trim();
            }
            else
            {
                EndTime = null;
            }

            // An item's value is only its position in the list, so the selected item's text is
            // passed as the type; the entry with value "0" passes null.
            if (ddlQueryType.SelectedValue != "0")
            {
                operateType = ddlQueryType.SelectedItem.Text;
            }
            else
            {
                operateType = null;
            }

            //初始化总数量
            int count = int.Parse(bll.GetListByPage(Proxy.ProxyID, BeginTime, EndTime, operateType, 0, 0, 1).Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = count;

            int startRecord = anpDataPager.StartRecordIndex;
            int endRecord = anpDataPager.EndRecordIndex;
            DataSet ds = bll.GetListByPage(Proxy.ProxyID, BeginTime, EndTime, operateType, startRecord, endRecord, 0);

            this.reptDataPager.DataSource = ds;
            this.reptDataPager.DataBind();
        }


        /// <summary>
        /// 绑定操作类型列表
        /// </summary>
        protected void BindOperateTypeList()
        {
            ObteVel.BLL.ProxyInfo proxy = new ObteVel.BLL.ProxyInfo();

            //绑定所有操作类型
            System.Data.DataSet dsOperateTypeName = proxy.GetOperateTypeList();
            // This entry carries value "0", which BindData treats as no type filter.
            ddlQueryType.Items.Add(new ListItem("__推广账户转Q点", "0"));

            int i = 1;
            foreach (System.Data.DataRow dr in dsOperateTypeName.Tables[0].Rows)
            {
                // Values run 1, 2, 3 in row order, so the third row gets "3"; they are positions,
                // not identifiers read from the table.
                ddlQueryType.Items.Add(new ListItem(dr["OperateTypeName"].ToString(), i++.ToString()));
            }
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


        /// <summary>
        /// 查询时间点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            BindData();
        }
    }

}
