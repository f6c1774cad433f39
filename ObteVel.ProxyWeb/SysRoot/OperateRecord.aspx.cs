/*
 * Shows the current proxy's operation records in a paged repeater, filtered by date range and
 * operation type. On the first request Page_Load fills the type list and sets the range to today,
 * then calls BindData. The query button and the pager's page change both rebind with the current
 * filter values. BindData queries twice: once for the total count and once for the rows of the
 * current page.
 */
namespace ObteVel.ProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using ObteVel.Common;
    using ObteVel.ProxyWeb.Public;
    using System;
    using System.Data;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI;

    public class OperateRecord : AdminBase
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputText txtBeginTime;
        protected HtmlInputText txtEndTime;
        protected DropDownList ddlQueryType;
        protected Button btnQuery;
        protected Repeater reptDataPager;
        protected Wuqi.Webdiyer.AspNetPager anpDataPager;
        private ObteVel.BLL.OperateRecord bllOperateRecord = new ObteVel.BLL.OperateRecord();

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            this.BindData();
        }

        protected void BindData()
        {
            string operateType = null;
            // The "-1" entry means all types and leaves the filter null. Any other choice filters
            // by the item's text, because the item values are only list positions.
            if (this.ddlQueryType.SelectedValue != "-1")
            {
                operateType = this.ddlQueryType.SelectedItem.Text;
            }
            string startDate = string.IsNullOrEmpty(this.txtBeginTime.Value.Trim()) ? null : this.txtBeginTime.Value.Trim();
            string endDate = string.IsNullOrEmpty(this.txtEndTime.Value.Trim()) ? null : this.txtEndTime.Value.Trim();
            // The first call, with zero row bounds and a final 1, returns the matching total in
            // the first cell of the first table. It must come before StartRecordIndex and
            // EndRecordIndex are read, because the pager derives them from RecordCount and its
            // current page.
            int recordCount = int.Parse(this.bllOperateRecord.GetListByPage(base.Proxy.ProxyID, startDate, endDate, operateType, 0, 0, 1).Tables[0].Rows[0][0].ToString());
            this.anpDataPager.RecordCount = recordCount;
            int startRowIndex = this.anpDataPager.StartRecordIndex;
            int endIndex = this.anpDataPager.EndRecordIndex;
            DataSet ds = this.bllOperateRecord.GetListByPage(base.Proxy.ProxyID, startDate, endDate, operateType, startRowIndex, endIndex, 0);
            this.reptDataPager.DataSource = ds;
            this.reptDataPager.DataBind();
        }

        protected void BindOperateTypeList()
        {
            ProxyInfo info = new ProxyInfo();
            DataSet operateTypeList = info.GetOperateTypeList();
            // Values after the "-1" entry start at 0; for example, three types get the values 0, 1
            // and 2.
            this.ddlQueryType.Items.Add(new ListItem("-所有操作-", "-1"));
            int num = 0;
            foreach (DataRow row in operateTypeList.Tables[0].Rows)
            {
                this.ddlQueryType.Items.Add(new ListItem(row["operateType"].ToString(), (num++).ToString()));
            }
        }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            this.BindData();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                this.txtBeginTime.Value = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
                this.txtEndTime.Value = DateTime.Now.ToString("yyyy-MM-dd 23:59:59");
                this.BindOperateTypeList();
                this.BindData();
            }
        }
    }
}
