/*
 * Lists members under the logged-in proxy, optionally filtered by player ID or account according
 * to the hidden query type, with paging. BindData is the single path for first load, pager changes
 * and the query button, and fetches a count before the page rows.
 */
using System;
using System.Data;
using ObteVel.BLL;

namespace ObteVel.QPProxyWeb.MSysRoot
{
    /// <summary>
    /// Member List 
    /// </summary>  
    public partial class Members : ObteVel.QPProxyWeb.MobileAdminBase
    {
        public string msg;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                this.BindData();
            }
        }

        protected void BindData()
        {
            // Starts from the label's current text, so a query type other than "1" or "2" leaves
            // the label unchanged.
            string search = searchText.InnerText;
            int iUserID = 0;
            string strUserName = "";

            DataSet ds;
            string qtype = hiddenQueryType.Value;

            switch (qtype)
            {
                case "1":
                    search = "按ID搜索玩家的结果";
                    if (txtKeyword.Value.Trim() != "")
                    {
                        if (ObteVel.Common.PageValidate.IsNumber(txtKeyword.Value.Trim()))
                        {
                            iUserID = Convert.ToInt32(txtKeyword.Value.Trim());
                        }
                        else
                        {
                            // A non-numeric keyword becomes ID 999999999 instead of the 0 used for
                            // an empty keyword.
                            iUserID = 999999999;
                        }
                    }
                    break;
                case "2":
                    search = "按账号搜索玩家的结果";
                    if (txtKeyword.Value.Trim() != "")
                    {
                        strUserName = txtKeyword.Value.Trim();
                    }
                    break;
            }

            // Flag 1 with a 0–0 range returns the count, read from the first cell; RecordCount
            // must be set before reading the indexes.
            anpDataPager.RecordCount = int.Parse(bllMember.GetMemberList(this.Proxy.ProxyID, strUserName, iUserID, 0, 0, 1, 0, -1, null).Tables[0].Rows[0][0].ToString());
            int start = anpDataPager.StartRecordIndex;
            int end = anpDataPager.EndRecordIndex;
            ds = bllMember.GetMemberList(Proxy.ProxyID, strUserName, iUserID, start, end, 0, 0, -1, null);

            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
            // Set after binding, so the label matches the results just shown.
            searchText.InnerText = search;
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
