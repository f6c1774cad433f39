/*
 * Shows a paged log of operations by the signed-in proxy, filtered by a time range and an
 * operation type. On first load the range covers the whole current day and the type dropdown is
 * filled from ProxyInfo.GetOperateTypeList. BindData then runs a count query followed by a query
 * for the current page. The query button and the pager rebind using whatever the controls
 * currently hold.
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
    public partial class OperateRecord : OpAdminBase
    {
        BLL.OperateRecord bllOperateRecord = new BLL.OperateRecord();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The default range is today from 00:00:00 to 23:59:59 in server time, written as
                // yyyy-MM-dd HH:mm:ss text.
                txtBeginTime.Value = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
                txtEndTime.Value = DateTime.Now.ToString("yyyy-MM-dd 23:59:59");
                // The list is filled before BindData runs, so the first item, -1 ("all"), is
                // selected and operateType stays null on the first bind.
                BindOperateTypeList();
                BindData();
            }

        }
        /// <summary>
        /// 查询并绑定数据
        /// </summary>
        protected void BindData()
        {
            //查询参数
            string operateType = null;
            // The query filters on the item text, not its value, because the values are only
            // positions in the list.
            if (ddlQueryType.SelectedValue != "-1")
            {
                operateType = ddlQueryType.SelectedItem.Text;
            }

            // Blank boxes are passed as null rather than as empty strings.
            string BeginTime = string.IsNullOrEmpty(txtBeginTime.Value.Trim()) ? null : txtBeginTime.Value.Trim();
            string EndTime = string.IsNullOrEmpty(txtEndTime.Value.Trim()) ? null : txtEndTime.Value.Trim();

            //已经绑定到列表中的记录数
            int countRecord = int.Parse(bllOperateRecord.GetListByPage(Proxy.ProxyID, BeginTime, EndTime, operateType, 0, 0, 1).Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = countRecord;
            int iStartRecordIndex = anpDataPager.StartRecordIndex;
            int iEndRecordIndex = anpDataPager.EndRecordIndex;

            //重新设置数据绑定起始行和终止行
            DataSet ds = bllOperateRecord.GetListByPage(Proxy.ProxyID, BeginTime, EndTime, operateType, iStartRecordIndex, iEndRecordIndex, 0);
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }
        protected void BindOperateTypeList()
        {
            BLL.ProxyInfo proxyInfo = new BLL.ProxyInfo();
            DataSet ds = proxyInfo.GetOperateTypeList();
            // The "all" item with value -1 goes first, and BindData checks for that value.
            ddlQueryType.Items.Add(new ListItem("-所有操作-", "-1"));
            int i = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Values are running indexes in row order. For example, the third type gets "2".
                // They are unique but carry no other meaning.
                ddlQueryType.Items.Add(new ListItem(dr["operateType"].ToString(), (i++).ToString()));
            }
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

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            BindData();
        }

    }
}
