/*
 * Lists the game score lock records for the logged-in proxy, one page at a time. BindData calls
 * GetGameScoreLocker with last argument 1 to read a total from the first cell, which sets the
 * pager's RecordCount. It then calls it with 0 and the pager's start and end indexes to fetch the
 * rows for the repeater.
 */
namespace ObteVel.ProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using ObteVel.ProxyWeb.Public;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Wuqi.Webdiyer;

    public class MemberGameScoreLocker : AdminBase
    {
        private ObteVel.BLL.Members bllMember = new ObteVel.BLL.Members();
        protected HtmlForm form1;
        protected HtmlHead Head1;
        protected AspNetPager anpDataPager;
        protected Repeater reptDataPager;

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            this.BindData();
        }

        protected void BindData()
        {
            int recordCount = int.Parse(bllMember.GetGameScoreLocker(Proxy.ProxyID, 0, 0, 1).Tables[0].Rows[0][0].ToString());
            // RecordCount is set before the start and end indexes are read, because the pager
            // computes them from the count and the current page.
            anpDataPager.RecordCount = recordCount;
            int startIndex = anpDataPager.StartRecordIndex;
            int endIndex = anpDataPager.EndRecordIndex;
            DataSet gameScoreLocker = bllMember.GetGameScoreLocker(Proxy.ProxyID, startIndex, endIndex, 0);
            reptDataPager.DataSource = gameScoreLocker;
            reptDataPager.DataBind();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                this.BindData();
            }
        }
    }
}
