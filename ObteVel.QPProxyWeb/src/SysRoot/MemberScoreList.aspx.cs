/*
 * Shows a paged score list for one member named by the uid, type and uname query values. On first
 * load those values and the sort settings are copied into hidden fields, and BindData reads only
 * those fields. Page changes are postbacks that skip the query-string step, so they rebind the
 * same member. The member must belong to the current proxy or one of its lower proxies, or the
 * browser is sent back to Default.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObteVel.BLL;
using ObteVel.Common;
using Wuqi.Webdiyer;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class MemberScoreList : AdminBase
    {
        private BLL.Members bllUsers = new BLL.Members();

        /// <summary>
        /// Set in BindData: any type value other than 0 makes it true, and it is passed on to the
        /// score query.
        /// </summary>
        public bool operate { get; set; }//游戏控制权限

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                LoadQueryParams();
                BindData();
            }
        }

        private void LoadQueryParams()
        {
            string strUId = Request.QueryString["uid"];
            string strType = Request.QueryString["type"];

            // Both uid and type must pass the numeric check, since BindData later converts them
            // with Convert.ToInt32.
            if (!PageValidate.IsNumber(strUId) || !PageValidate.IsNumber(strType))
            {
                //非法参数，返回主页
                Response.Redirect("Default.aspx", true);
                return;
            }

            hduid.Value = strUId;
            hduname.Value = Request.QueryString["uname"];
            hdop.Value = strType;
            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;
        }

        protected void BindData()
        {
            //解决传参的问题
            int UId = Convert.ToInt32(hduid.Value);
            //只能查看本级及下级代理的会员
            ObteVel.Model.Members member = bllUsers.GetModel(UId);
            if (member == null || !new BLL.ProxyInfo().IsLowerProxy(Proxy.ProxyID, member.belongsAgent))
            {
                Response.Redirect("Default.aspx", true);
                return;
            }
            int opType = Convert.ToInt32(hdop.Value);

            //游戏的控制权限
            operate = (opType == 0 ? false : true);
            string uname = hduname.Value;
            // A first call with start and end 0 and the flag 1 returns the row total in its first
            // cell. The later call fetches only the pager's current range.
            int recordCount = int.Parse(bllUsers.GetUserScoreList(UId, operate, 0, 0, 1, 0, null).Tables[0].Rows[0][0].ToString());//总记录数
            anpDataPager.RecordCount = recordCount;
            //查询

            DataSet ds = bllUsers.GetUserScoreList(UId, operate, anpDataPager.StartRecordIndex, anpDataPager.EndRecordIndex, 0, 0, GetOrderByStr());
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }

        //用于Aspnetpager控件的页码事件
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }
    }
}
