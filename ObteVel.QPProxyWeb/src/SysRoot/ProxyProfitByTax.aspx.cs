/*
 * Shows a paged profit list for Proxy.ProxyID, filtered by handle type, an optional date range and
 * a keyword read either as a user ID or as account text. On first load, on each query click and on
 * each page change, BindData rebuilds the filters from the form. It then calls GetProxyProfitList
 * once to get the total count, sets the pager, calls it again for the current page's rows and
 * binds them to the repeater.
 */
using ObteVel.Common;
using System;
using System.Data;
namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyProfitByTax : AdminBase
    {
        private readonly ObteVel.BLL.ProxyInfo bllProxyInfo = new ObteVel.BLL.ProxyInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Handle type "1" is chosen before the first bind so the first query has a value
                // to convert.
                ddlHandleType.SelectedValue = ("1");
                BindData();
            }
        }
        protected void BindData()
        {
            int handleType = Convert.ToInt32(ddlHandleType.SelectedValue);
            // An empty box becomes null, while non-empty text that is not a valid date makes
            // DateTime.Parse throw.
            DateTime? dtBegin = txtBeginTime.Value.Trim() != "" ? DateTime.Parse(txtBeginTime.Value) : (DateTime?)null;
            DateTime? dtEnd = txtEndTime.Value.Trim() != "" ? DateTime.Parse(txtEndTime.Value) : (DateTime?)null;
            int targetUserId = 0;
            string accounts = "";
            switch (ddlQueryType.SelectedValue)
            {
                case "1":
                    if (txtKeyword.Value.Trim() != "")
                    {
                        // A non-numeric keyword leaves targetUserId at 0.
                        if (PageValidate.IsNumber(txtKeyword.Value.Trim()))
                        {
                            targetUserId = Convert.ToInt32(txtKeyword.Value.Trim());
                        }
                    }
                    break;
                case "2":
                    if (txtKeyword.Value.Trim() != "")
                    {
                        accounts = txtKeyword.Value.Trim();
                    }
                    break;
            }

            var dsEmpty = bllProxyInfo.GetProxyProfitList(Proxy.ProxyID, dtBegin, dtEnd, targetUserId, accounts, handleType, 0, 0, 1, null);
            // The total is parsed from the first cell of the first table returned by the call
            // above.
            int iRecordCount = int.Parse(dsEmpty.Tables[0].Rows[0][0].ToString());

            // RecordCount is set before StartRecordIndex and EndRecordIndex are read, so that the
            // range matches the new count.
            anpDataPager.RecordCount = iRecordCount;

            int start = this.anpDataPager.StartRecordIndex;
            int end = this.anpDataPager.EndRecordIndex;

            DataSet ds = bllProxyInfo.GetProxyProfitList(Proxy.ProxyID, dtBegin, dtEnd, targetUserId, accounts, handleType, start, end, 0, null);
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            // Rebinds with whatever filter values the form holds now.
            BindData();
        }
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            BindData();
        }
    }
}
