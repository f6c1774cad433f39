/*
 * Lists score-locker records for the current proxy in a Repeater that is paged by an AspNetPager.
 * On first load and on each page change, BindData queries the members object twice: first for a
 * total count, then for the rows in the pager's current index range.
 */
namespace ObteVel.QPProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using Wuqi.Webdiyer;
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class MemberGameScoreLocker : AdminBase
    {
        private BLL.Members members;
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater reptDataPager;
        protected AspNetPager anpDataPager;

        /// <summary>
        /// 页面初始加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                this.BindData();
            }
        }

        /// <summary>
        /// 绑定页面数据
        /// </summary>
        protected void BindData()
        {
            // A final argument of 1 with both indexes at 0 requests the count, which is read from
            // the first cell of the first table and parsed as an integer.
            int resultCount = int.Parse(this.members.GetGameScoreLocker(Proxy.ProxyID, 0, 0, 1).Tables[0].Rows[0][0].ToString());

            // The pager works out StartRecordIndex and EndRecordIndex from RecordCount, so the
            // count has to be set before they are read.
            this.anpDataPager.RecordCount = resultCount;
            int startIndex = this.anpDataPager.StartRecordIndex;
            int endIndex = this.anpDataPager.EndRecordIndex;

            System.Data.DataSet ds = this.members.GetGameScoreLocker(Proxy.ProxyID, startIndex, endIndex, 0);
            this.reptDataPager.DataSource = ds;
            this.reptDataPager.DataBind();
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            // Rebinding uses the pager's new page index to fetch that page.
            this.BindData();
        }
    }
}
