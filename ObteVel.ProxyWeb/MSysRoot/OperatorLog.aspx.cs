/*
 * Lists the operation log for the signed-in proxy's id one page at a time, optionally filtered by
 * operation type. The type list is built once on first load, and BindData reruns when the pager
 * page or the filter changes.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObteVel.ProxyWeb.MSysRoot
{
    using BLL;
    using Model;
    using System.Data;
    using ObteVel.ProxyWeb.Public;

    public partial class OperatorLog : MobileAdminBase
    {
        private BLL.OperateRecord bllOperateRecord = new BLL.OperateRecord();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindOperateTypeList();
                BindData();
            }
        }

        /// <summary>
        /// GetListByPage is called twice. With a final 1 it returns the total row count in the
        /// first cell, which sets the pager so that its start and end indexes are right for the
        /// second call (final 0), which fetches that page's rows.
        /// </summary>
        protected void BindData()
        {
            string operateType = null;

            // The filter passes the selected item's text, not its value. The numeric values only
            // set apart the "-1" all-operations entry, for which operateType stays null.
            if (ddlQueryType.SelectedValue != "-1")
            {
                operateType = ddlQueryType.SelectedItem.Text;
            }

            //获取总行数
            int recordCount = int.Parse(bllOperateRecord.GetListByPage(Proxy.ProxyID, null, null, operateType, 0, 0, 1).Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = recordCount;
            int startIndex = anpDataPager.StartRecordIndex;
            int endIndex = anpDataPager.EndRecordIndex;

            DataSet ds = bllOperateRecord.GetListByPage(Proxy.ProxyID, null, null, operateType, startIndex, endIndex, 0);
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

        protected void ddlQueryType_ServerChange(object sender, EventArgs e)
        {
            BindData();
        }

        protected void BindOperateTypeList()
        {
            BLL.ProxyInfo bllProxy = new BLL.ProxyInfo();
            DataSet ds = bllProxy.GetOperateTypeList();
            ddlQueryType.Items.Add(new ListItem("-所有操作-", "-1"));
            int i = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ddlQueryType.Items.Add(new ListItem(dr["operateType"].ToString(), (i++).ToString()));
            }
        }
    }
}
