/*
 * Shows a paged list of bonus payouts for the logged-in proxy, filtered by a proxy id, a time
 * range and a summary switch. On first load, BindForm copies the query-string values into the form
 * inputs, and BindData reads them back to fetch a row count and then the current page. The query
 * button and the pager rebind from the posted inputs, so the form fields carry the filter between
 * requests.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObteVel.BLL;
using ObteVel.Model;
using ObteVel.Common;
using System.Data;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class SendBounsDetail : AdminBase
    {
        ObteVel.BLL.ProxyInfo bll = new ObteVel.BLL.ProxyInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindForm();
                BindData();
            }
        }

        private void BindForm()
        {
            string txt_EndTime;

             string txt_StartTime;
            if(!String.IsNullOrWhiteSpace(Request.QueryString["StartTime"]))
            {
                txt_StartTime = Request.QueryString["StartTime"];
            }
            else
            {
                txt_StartTime = DateTime.Now.ToString();
            }

             if(!String.IsNullOrWhiteSpace(Request.QueryString["EndTime"]))
            {
                txt_EndTime = Request.QueryString["EndTime"].ToString();
            }
            else
            {
                txt_EndTime = DateTime.Now.ToString();
            }

             ProxyIdText.Value = Request.QueryString["ProxyId"];

             txtStartTime.Value = txt_StartTime;
             txtEndTime.Value = txt_EndTime;
             // The box is checked only when IsSummary equals "true" in any letter case; a missing
             // or other value leaves it unchecked.
             isSummaryChecked.Checked = String.IsNullOrWhiteSpace(Request.QueryString["IsSummary"]) ? false : Request.QueryString["IsSummary"].ToUpper() == "TRUE" ? true : false;
            // The sort settings go into hidden inputs, so they post back with the form.
            this.hdOrderByType.Value = OrderByType;
            this.hdOrderByField.Value = OrderByField;
        }

        protected void BindData()
        {
            int proxyId;
            string strProxyId = ProxyIdText.Value.Trim();
            Int32.TryParse(strProxyId, out proxyId);
            // A non-empty id that fails to parse or is not positive becomes 999999999, so bad
            // input differs from an empty box, where TryParse leaves proxyId at 0.
            if ((strProxyId != "") && (proxyId <= 0))
            {
                proxyId = 999999999;
            }

            // An empty start means ten years ago and an empty end means now; non-empty text that
            // is not a date makes DateTime.Parse throw.
            DateTime startTime = (txtStartTime.Value.Trim() != "") ? DateTime.Parse(txtStartTime.Value) : DateTime.Now.AddYears(-10);
            DateTime endTime = txtEndTime.Value.Trim() != "" ? DateTime.Parse(txtEndTime.Value) : DateTime.Now;
            bool isSummary = isSummaryChecked.Checked;
            // This count call passes a 0–0 range with flag 1 and reads the first cell of the first
            // table; the pager gets the count before its start and end indices are read.
            int recordCount = int.Parse(bll.GetSendBonusDetail(Proxy.ProxyID, proxyId, startTime, endTime, isSummary, 0, 0, 1, null).Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = recordCount;

            int StartIndex = this.anpDataPager.StartRecordIndex;
            int EndIndex = this.anpDataPager.EndRecordIndex;

            DataSet ds = bll.GetSendBonusDetail(Proxy.ProxyID, proxyId, startTime, endTime, isSummary, StartIndex, EndIndex, 0, GetOrderByStr());
            // Detail rows bind to reptDataPager and summary rows bind to Repeater2; the other
            // repeater is hidden.
            if (!isSummary)
            {
                this.reptDataPager.Visible = true;
                this.Repeater2.Visible = false;
                reptDataPager.DataSource = ds;
                reptDataPager.DataBind();
            }
            else
            {
                this.reptDataPager.Visible = false;
                this.Repeater2.Visible = true;

                Repeater2.DataSource = ds;
                Repeater2.DataBind();
            }
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            BindData();
        }

    }
}
