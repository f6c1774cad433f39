/*
 * Builds the proxy's home dashboard on the first GET. It shows a share link with its QR code, the
 * proxy's summary statistics, one day's win and loss rankings, and the latest notices. Page_Load
 * reads the PC register URL into a static field. BindUserInfo then builds the link from it, fills
 * the statistic literals, and calls BindRankList and GetLastProxyNotice in that order. Postbacks
 * skip all of it.
 */
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.Common.BaseConfig;
using ObteVel.Common.DEncrypt;
using ObteVel.ProxyWeb.Public;
using System;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ObteVel.ProxyWeb.MSysRoot
{
    public partial class Index : MobileAdminBase
    {
        /// <summary>
        /// Static, so one value is shared by every request and instance of this page; each
        /// first-time load overwrites it before BindUserInfo reads it.
        /// </summary>
        private static string spreadlinks = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                spreadlinks = SystemSetHelper.GetPCRegister();  //PC注册页面
                BindUserInfo(Proxy.ProxyID);
            }
        }

        #region 代理信息
        protected void BindUserInfo(int userid)
        {
            // The proxy ID is DES-encrypted before it goes into the uid query value, so the
            // register page receives it only in encrypted form.
            string SpreadWebLink = spreadlinks + "?uid=" + DESEncrypt.Encrypt(Proxy.ProxyID.ToString());
            this.txtShareLink.Value = SpreadWebLink;

            string imageSavePath = "/images/QRCodeImg/";
            // Writes the QR image for the share link into the mapped folder and returns its file
            // name; prefixing the virtual folder makes the small and large image point at the same
            // file.
            string img = QRCodeHelper.Create_CodeImages(SpreadWebLink, Server.MapPath(imageSavePath), 6, string.Empty);
            minImg.Src = imageSavePath + img;
            bigImg.Src = imageSavePath + img;

            ProxyInfo proxyBLL = new ProxyInfo();
            DataSet ds = proxyBLL.GetProxyStatics(Proxy.ProxyID, 0);
            // Only the first row of the first table is read; a null DataSet or an empty table
            // leaves the literals as the markup has them.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                ltMemberCount.Text = FormatMoney(row["Members"]);

                ltActiveMemberCount.Text = row["activeMembers"].ToString();      //活跃
                ltOnlineMembers.Text = row["OnlineMembers"].ToString();      //在线会员
                ltMemberTotalTax.Text = FormatMoney(row["MemberAllTax"]);   //会员总水位
                ltMyProfit.Text = FormatMoney(row["MyProfit"]);        //个人盈利 

                ltProxyCount.Text = row["ProxyCount"].ToString(); //代理数量
                ltProxyTotalScore.Text = FormatMoney(row["ProxyAllScore"]);  //代理余额分
                ltProxyTotalTax.Text = FormatMoney(row["ProxyAllTax"]);    //代理总水位
                ltSendBouns.Text = FormatMoney(row["ProxyAllSendProfit"]);  //代理总盈利
            }

            BindRankList();
            GetLastProxyNotice();
        }
        #endregion

        #region 战绩排行榜
        /// <summary>
        /// 战绩排行榜
        /// </summary>
        protected void BindRankList()
        {
            string rankday = Request.QueryString["rankday"];
            // A missing or blank rankday means today at midnight; any other value goes through
            // Convert.ToDateTime, which throws if it cannot be parsed.
            DateTime queryDate = string.IsNullOrWhiteSpace(rankday) ? DateTime.Now.Date : Convert.ToDateTime(rankday);
            txtRankDay.Value = queryDate.ToString("yyyy-MM-dd");
            WinRankingTitle.InnerText = queryDate.ToString("yyyy-MM-dd") + "日赢金币前10名";
            LostRankingTitle.InnerText = queryDate.ToString("yyyy-MM-dd") + "日输金币前10名";
            long winscore = 0;
            long losescore = 0;
            ObteVel.BLL.Members memberBLL = new ObteVel.BLL.Members();
            // Table 0 holds the winners and table 1 the losers; each row's nvalue is summed below,
            // e.g. winners with 300, 200 and 100 give a total of 600.
            DataSet ds = memberBLL.GetMemberRank(1, Proxy.ProxyID, queryDate);
            reptWinRank.DataSource = ds.Tables[0];
            reptWinRank.DataBind();
            reptLoseRank.DataSource = ds.Tables[1];
            reptLoseRank.DataBind();
            if (ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    winscore += Convert.ToInt64(row["nvalue"]);
                }
            }
            if (ds.Tables[1].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    losescore += Convert.ToInt64(row["nvalue"]);
                }
            }
            totalWinText.InnerText = FormatMoney(winscore);
            totalLostText.InnerText = FormatMoney(losescore);
        }
        #endregion

        #region 获取最新公告
        /// <summary>
        /// 获取最新公告
        /// </summary>
        protected void GetLastProxyNotice()
        {
            QPOtherBaseBll bll = new QPOtherBaseBll();
            DataSet ds = bll.GetNewsList(1, 2, 3, null);
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                // Each summary is appended followed by a closing p tag, so notices build up in the
                // order GetNewsList returns them.
                ltNotice.Text += string.Format("{0}</p>", r["N_Summary"]);
            }
        }
        #endregion

    }
}
