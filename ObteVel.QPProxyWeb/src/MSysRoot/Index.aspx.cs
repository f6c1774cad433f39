/*
 * Builds a mobile admin dashboard for the signed-in proxy on the first GET of the page. Page_Load
 * first fetches the PC registration base address into a static field, and BindUserInfo then reads
 * it. BindUserInfo builds a share link and QR image, fills the member and profit literals from two
 * business-layer datasets, and then calls GetLastProxyNotice and BindRankList. The rank list is
 * for a day taken from the "rd" query string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObteVel.Model;
using ObteVel.Common;
using ObteVel.BLL;
using ObteVel.Common.DEncrypt;
using ObteVel.ProxyWeb.Public;


namespace ObteVel.QPProxyWeb.MSysRoot
{
    public partial class Index : MobileAdminBase
    {
        /// <summary>
        /// Static, so this one value is shared by every Index instance and request, not only the
        /// current page.
        /// </summary>
        static string pcRegister = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding runs only on the first request, so a postback keeps the literals' earlier
            // rendered values.
            if (!IsPostBack)
            {
                pcRegister = SystemSetHelper.GetPCRegister();
                BindUserInfo();
            }
        }

        protected void BindUserInfo()
        {
            // The proxy ID is DES-encrypted before going into the ProxyId query value of the
            // registration URL.
            string mlink = pcRegister + "/Reg.aspx?ProxyId=" + DESEncrypt.Encrypt(Proxy.ProxyID.ToString());
            string minImgPath = "/QRCode";
            string fileName;
            txtShareLink.Value = mlink;

            // The returned file name is appended directly to "/QRCode", so it must carry its own
            // leading separator. Both image controls show the same file.
            fileName = ObteVel.Common.QRCodeHelper.Create_CodeImages(mlink, Server.MapPath(minImgPath), 6, "");
            minImg.Src = minImgPath + fileName;
            bigImg.Src = minImgPath + fileName;

            DataSet ds = bllProxy.GetProxyStatics(Proxy.ProxyID, 1);
            DataSet dsProfit = bllProxy.GetProxyProfitList(Proxy.ProxyID, null, null, Proxy.ProxyID, string.Empty,-1, 0, 10, 0, null);
            // When the query returns no rows, the literals keep their markup defaults; only the
            // first row is read.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                ltMemberCount.Text = dr["MemberCount"].ToString();
                ltActiveMemberCount.Text = dr["ActiveMemberCount"].ToString();
                ltOnlineMembers.Text = dr["OnlineMemberCount"].ToString();
                ltMemberTotalScore.Text = FormatMoney(dr["TotalScore"]);
                ltProxyCount.Text = dr["ProxyCount"].ToString();
                ltProxyTotalScore.Text = FormatMoney(dr["ProxyTotalScore"]);
            }
            if (dsProfit != null && dsProfit.Tables[0].Rows.Count > 0)
            {
                DataRow dr = dsProfit.Tables[0].Rows[0];
                // Each figure is the sum of two Int64 columns, for example 300 + 200 gives
                // FormatMoney(500). A DBNull in either column makes Convert.ToInt64 throw.
                ltProxyTotalWinScore.Text = FormatMoney(Convert.ToInt64(dr["MemberProfit"]) + Convert.ToInt64(dr["BXProfit"]));                
                ltMemberTotalWinScore.Text = FormatMoney(Convert.ToInt64(dr["ProxyPumpProfit"]) + Convert.ToInt64(dr["GameLogProfit"]));
                ltTotalProfit.Text = FormatMoney(dr["TotalProfit"]);                                
            }

            GetLastProxyNotice();
            BindRankList();            
        }

        protected void BindRankList()
        {
            string strday = Request.QueryString["rd"];
            DateTime currday;
            long winProfit = 0, loseProfit = 0;            
            
            // A non-empty "rd" value is parsed with the current culture, and unparsable text
            // throws FormatException. Otherwise the ranking uses today's date at midnight.
            if (!string.IsNullOrWhiteSpace(strday))
                currday = Convert.ToDateTime(strday);
            else
                currday = DateTime.Now.Date;
            
            txtRankDay.Value = currday.ToString("yyyy年M月d");
            WinRankingTitle.InnerText = currday.ToString("yyyy年M月d") + " 赢钱排行榜";
            LostRankingTitle.InnerText = currday.ToString("yyyy年M月d") + " 输钱排行榜";

            BLL.Members member = new BLL.Members();
            // The code expects two tables: Tables[0] feeds the win repeater and Tables[1] feeds
            // the lose repeater.
            DataSet ds = member.GetMemberRank(1, Proxy.ProxyID,currday);

            reptWinRank.DataSource = ds.Tables[0];
            reptWinRank.DataBind();
            reptLoseRank.DataSource = ds.Tables[1];
            reptLoseRank.DataBind();

            // Each total is the sum of UserGameWinTotal across its table's rows, for example 120 +
            // 80 gives 200.
            if (ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    winProfit += Convert.ToInt64(dr["UserGameWinTotal"]);
                }
            }

            if (ds.Tables[1].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[1].Rows)
                {
                    loseProfit += Convert.ToInt64(dr["UserGameWinTotal"]);
                }
            }
            totalWinText.InnerText = FormatMoney(winProfit);
            totalLostText.InnerText = FormatMoney(loseProfit);
        }

        protected void GetLastProxyNotice()
        {
            //获取代理公告
            QPOtherBaseBll sysNoticeBll = new QPOtherBaseBll();
            DataSet dsNotice = sysNoticeBll.GetNewsList(1, 2, 3, null);
            // One <li> is appended per notice row, in the order the rows are returned, onto
            // whatever text ltNotice already holds.
            foreach (DataRow dr in dsNotice.Tables[0].Rows)
            {
                ltNotice.Text += string.Format(@"<li>{0}</li>", dr["NoticeContent"]);
            }            
        }
    }
}
