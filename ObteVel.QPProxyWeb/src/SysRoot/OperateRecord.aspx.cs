/*
 * Shows the current proxy's operation log as a paged list, filtered by date range and operation
 * type. On first load it sets both dates to today, fills the type drop-down and binds. The query
 * button and pager page changes rebind with whatever the filter boxes hold. BindData calls
 * BLL.OperateRecord.GetListByPage twice: with last argument 1 it returns the matching row count in
 * its first cell, which sets the pager's record count; with 0 it fetches the rows between the
 * pager's start and end indexes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public class OperateRecord : AdminBase
    {
        /// <summary>
        /// A new BLL instance is made for each page request and serves both the count query and the
        /// page query.
        /// </summary>
        ObteVel.BLL.OperateRecord operateRecord = new ObteVel.BLL.OperateRecord();

		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.HtmlControls.HtmlInputText txtBeginTime;
		protected System.Web.UI.HtmlControls.HtmlInputText txtEndTime;
		protected System.Web.UI.WebControls.DropDownList ddlQueryType;
		protected System.Web.UI.WebControls.Button btnQuery;
		protected Wuqi.Webdiyer.AspNetPager anpDataPager;
		protected System.Web.UI.WebControls.Repeater reptDataPager;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //初始化
                txtEndTime.Value = DateTime.Now.ToString("yyyy-MM-dd");
                // Items.Add appends, so the list is filled only on the first request.
                BindOperateTypeList();

                txtBeginTime.Value = DateTime.Now.ToString("yyyy-MM-dd");

                BindData();
            }
        }

        protected void BindData()
        {
            string opTypeName = null;
            string beginTime;
            string endTime;
            int intStartIndex = 0;
            int intStopIndex = 0;

            // Value "0" is the placeholder item; any other choice filters by the displayed type
            // name, not by its numeric value.
            if (ddlQueryType.SelectedValue != "0")
            {
                opTypeName = ddlQueryType.SelectedItem.Text;
            }

            if (!string.IsNullOrEmpty(txtBeginTime.Value.Trim()))
            {
                beginTime = txtBeginTime.Value.Trim();
            }
            else
            {
                beginTime = null;
            }

            // Blank date boxes become null rather than empty strings, as in the begin-time branch
            // above.
            endTime = string.IsNullOrEmpty(txtEndTime.Value.Trim()) ? null : txtEndTime.Value.Trim();

            // In the count query the indexes are 0 and 0 and the last flag is 1. The count is read
            // from row 0, column 0 of the first table, and int.Parse throws if that cell is not a
            // number.
            int recordCount = int.Parse(operateRecord.GetListByPage(Proxy.ProxyID, beginTime, endTime, opTypeName, 0, 0, 1).Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = recordCount;

            // The pager works out these indexes from its current page, so RecordCount must be
            // assigned before they are read.
            intStartIndex = anpDataPager.StartRecordIndex;
            intStopIndex = anpDataPager.EndRecordIndex;

            DataSet ds = operateRecord.GetListByPage(Proxy.ProxyID, beginTime, endTime, opTypeName, intStartIndex, intStopIndex, 0);
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }

        protected void BindOperateTypeList()
        {
            ObteVel.BLL.ProxyInfo proxyLogic;

            proxyLogic = new ObteVel.BLL.ProxyInfo();

            DataSet dsDataType = proxyLogic.GetOperateTypeList();

            ddlQueryType.Items.Add(new ListItem("--请选择操作类型--", "0"));

            // Values run 1, 2, 3 in row order, so they are positions rather than ids from the
            // data; BindData only uses the item text.
            int i = 1;
            foreach (DataRow row in dsDataType.Tables[0].Rows)
            {
                ddlQueryType.Items.Add(new ListItem(row["optypename"].ToString(), i++.ToString()));
            }
            
        }

        /// <summary>
        /// Rebinding re-reads the filter boxes, so a filter that was changed but not submitted also
        /// applies when the page changes.
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

		protected void btnQuery_Click(object sender, System.EventArgs e) {
			BindData();
		}
    }
}
