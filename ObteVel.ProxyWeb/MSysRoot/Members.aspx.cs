/*
 * Pages through the current proxy's members, optionally filtered by player ID or by account, as
 * chosen in hiddenQueryType. The first load, a page change and the query button all rebuild the
 * list through BindData.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.Common.BaseConfig;
using System.Data;
using Wuqi.Webdiyer;
using System.Web.UI.HtmlControls;

namespace ObteVel.ProxyWeb.MSysRoot
{
    public partial class Members : ObteVel.ProxyWeb.Public.MobileAdminBase
    {
        private ObteVel.BLL.Members bllMember = new ObteVel.BLL.Members();
        public string msg = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindData();
            }
        }

        protected void BindData()
        {
            // When the query type is neither 0 nor 1, the label's current text is kept; either way
            // it is written back at the end.
            string searchValue = searchText.InnerText;
            int userId = 0;
            string account = "";
            switch (hiddenQueryType.Value)
            {
                case "0":
                    searchValue = "玩家ID";
                    // A numeric keyword is used as the ID; a non-numeric one sends 999999999
                    // instead, and an empty one leaves 0.
                    if (txtKeyword.Value.Trim() != "" && PageValidate.IsNumber(txtKeyword.Value.Trim()))
                        userId = Convert.ToInt32(txtKeyword.Value.Trim());
                    else if (txtKeyword.Value.Trim() != "" && !PageValidate.IsNumber(txtKeyword.Value.Trim()))
                        userId = 999999999;
                    break;
                case "1":
                    searchValue = "玩家账号";
                    if (txtKeyword.Value.Trim() != "")
                        account = txtKeyword.Value.Trim();
                    break;
            }
            // Final argument 1 returns the total count in the first cell; it is set on the pager
            // before the start and end indexes are read for the page query.
            int recordCount = int.Parse(bllMember.GetMemberList(this.Proxy.ProxyID, account, userId, 0, 0, 1).Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = recordCount;

            int startIndex = anpDataPager.StartRecordIndex;
            int endIndex = anpDataPager.EndRecordIndex;

            DataSet ds = bllMember.GetMemberList(this.Proxy.ProxyID, account, userId, startIndex, endIndex);
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();

            searchText.InnerText = searchValue;
        }

        #region 分页
        /// <summary>
        /// 分页事件
        /// </summary>
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

        #endregion

        /// <summary>
        /// 查询按钮
        /// </summary>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            BindData();
        }

    }
}
