/*
 * Lists the current proxy's operation log records page by page, with an optional filter by
 * operation type. On the first load the type dropdown is filled and the first page is bound. After
 * that, the pager and dropdown events rebind. Each bind runs the same query twice: once for the
 * total count and once for the rows of the current page.
 */
using ObteVel.BLL;
using ObteVel.Common;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ObteVel.QPProxyWeb.MSysRoot
{
    public class OperatorLog : MobileAdminBase
    {
        private OperateRecord bllOperateRecord = new OperateRecord();

        protected HtmlForm Form1;
        protected DropDownList ddlQueryType;
        protected Repeater reptDataPager;
        protected Wuqi.Webdiyer.AspNetPager anpDataPager;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request, because a postback would otherwise append the type
            // items to the dropdown again.
            if (!IsPostBack)
            {
                BindOperateTypeList();
                BindData();
            }
        }

        protected void BindData()
        {
            string operateType = null;
            // "-1" is the placeholder item. Any other selection filters by the item's text,
            // because its value only records its position.
            if (ddlQueryType.SelectedValue != "-1")
            {
                operateType = ddlQueryType.SelectedItem.Text;
            }

            // With the final flag set to 1 and a 0 to 0 range, the query returns the total count
            // in its first cell, which is parsed here. The page query below passes flag 0 instead.
            int recordCount = int.Parse(bllOperateRecord.GetListByPage(Proxy.ProxyID, null, null, operateType, 0, 0, 1).Tables[0].Rows[0][0].ToString());

            anpDataPager.RecordCount = recordCount;

            // These indexes are read after RecordCount is set, so the pager works out the current
            // page's range from the new total.
            int StartRecord = anpDataPager.StartRecordIndex;
            int EndRecord = anpDataPager.EndRecordIndex;

            DataSet ds = bllOperateRecord.GetListByPage(Proxy.ProxyID, null, null, operateType, StartRecord, EndRecord, 0);
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }

        /// <summary>
        /// 分页事件处理
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            this.BindData();
        }
        /// <summary>
        /// 操作类型下拉列表选择改变事件处理
        /// </summary>
        protected void ddlQueryType_ServerChange(object sender, EventArgs e)
        {
            this.BindData();
        }

        /// <summary>
        /// 绑定操作类型下拉列表
        /// </summary>
        protected void BindOperateTypeList()
        {
            DataSet ds = bllProxy.GetOperateTypeList();
            int i = 0;

            ddlQueryType.Items.Add(new ListItem("未选类型", "-1"));
            foreach (DataRow rowItem in ds.Tables[0].Rows)
            {
                // Values run 0, 1, 2 in row order after the "-1" placeholder.
                ddlQueryType.Items.Add(new ListItem(rowItem["OperateType"].ToString(), i++.ToString()));
            }
        }
    }
}
