/*
 * Lists win/lose scores for members under the current proxy, filtered by time range, handle type,
 * a search type and a keyword. The first load fills the filter controls from the query string and
 * binds. After that, the query button and the pager both call BindData, which reads the filters
 * back from the controls as they stand after postback. Each bind runs the list query twice, first
 * for the row count, then for the current page's row range.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObteVel.BLL;
using ObteVel.Common;


namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class MemberWinLostScore : AdminBase
    {
        private ProxyInfo ProxyInfoService = new ProxyInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                ddlHandleType.SelectedValue = Request.QueryString["handletype"];
                ddlQueryType.SelectedValue = Request.QueryString["querytype"];

                txtBeginTime.Value = Request.QueryString["begintime"];
                txtEndTime.Value = Request.QueryString["endtime"];

                txtKeyword.Value = Request.QueryString["keyword"];

                searchTypeHiddent.Value = Request.QueryString["searchType"];

                BindData();
            }
        }

        protected void BindData()
        {
            // An empty hidden field gives -1 as the search type; otherwise the text must convert
            // to an integer.
            int searchType = (!string.IsNullOrWhiteSpace(searchTypeHiddent.Value.Trim()) ? Convert.ToInt32(searchTypeHiddent.Value.Trim()) : -1);
            int handleType = Convert.ToInt32(ddlHandleType.SelectedValue);

            // A blank box gives null for that end of the range; other text goes through
            // DateTime.Parse, so unparseable input throws.
            DateTime? begintime = (txtBeginTime.Value.Trim() != "" ? (DateTime?)DateTime.Parse(txtBeginTime.Value) : null);
            DateTime? endtime;
            if (txtEndTime.Value.Trim() == "")
            {
                endtime = null;
            }
            else
            {
                endtime = DateTime.Parse(txtEndTime.Value);
            }

            int searchProxyId = 0;
            String searchAccount = "";
            string queryType = ddlQueryType.SelectedValue;
            // Query type "1" treats the keyword as a proxy ID: "123" gives 123, while "abc" leaves
            // it at 0. Any other type passes the trimmed keyword as an account, so "123" stays
            // text.
            if (queryType == "1")
            {
                if ((txtKeyword.Value.Trim() != "" && PageValidate.IsNumber(txtKeyword.Value.Trim())))
                    searchProxyId = Convert.ToInt32(txtKeyword.Value.Trim());
            } else
            {

                if (txtKeyword.Value.Trim() != "")
                {
                    searchAccount = txtKeyword.Value.Trim();
                }
            }


            //统计记录数
            int RecordCount = int.Parse(ProxyInfoService.GetMemberWinLostScoreList(Proxy.ProxyID, begintime, endtime, searchProxyId, searchAccount, handleType, 0, 0, 1, searchType, null).Tables[0].Rows[0][0].ToString());//总记录数

            // RecordCount is set before the start and end indexes are read, so the range follows
            // the new total.
            anpDataPager.RecordCount = RecordCount;

            
            int intStartIndex = anpDataPager.StartRecordIndex;
            int intEndIndex = anpDataPager.EndRecordIndex;
            //查询
            DataSet ds = ProxyInfoService.GetMemberWinLostScoreList(Proxy.ProxyID, begintime, endtime, searchProxyId, searchAccount, handleType, intStartIndex, intEndIndex, 0, searchType, null);
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }

        //用于Aspnetpager控件的页码事件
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
