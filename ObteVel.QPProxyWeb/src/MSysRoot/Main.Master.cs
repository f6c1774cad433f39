/*
 * Shows a summary of the current proxy's activity in the master page. On the first request,
 * Page_Load passes the proxy's ID to the business layer and reads one row of counts. Those counts
 * decide which notification items are visible, fill the badge and count labels, and set two
 * completion percentages that also serve as progress-bar widths. Proxy must be assigned before
 * Page_Load runs, because the statistics query reads Proxy.ProxyID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ObteVel.QPProxyWeb.MSysRoot
{
    public partial class Main : System.Web.UI.MasterPage
    {
        /// <summary>
        /// Chooses whose statistics are shown; if it is still null when Page_Load runs, reading
        /// ProxyID throws.
        /// </summary>
        public ObteVel.Model.ProxyInfo Proxy
        {
            get;
            set;
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            // Statistics are bound on the first request only, not on postbacks.
            if (!IsPostBack)
            {
                this.BindUserInfo(this.Proxy.ProxyID);
            }
        }

        protected void BindUserInfo(int userid)
        {
            ObteVel.BLL.ProxyInfo bll = new ObteVel.BLL.ProxyInfo();
            // Only the first row of the first returned table is read; a null result or an empty
            // table leaves every control as it is in the markup.
            var ds = bll.GetProxyStatics(this.Proxy.ProxyID, 0);

            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                System.Data.DataRow dr = ds.Tables[0].Rows[0];
                // Each column must hold integer text, because the counts are parsed with
                // Convert.ToInt32 further down.
                string registercount = dr["registercount"].ToString();
                string rechargecount = dr["rechargecount"].ToString();
                string ordercompletedcount = dr["ordercompletedcount"].ToString();
                string withdrawcount = dr["withdrawcount"].ToString();
                string withdrawcompletedcount = dr["withdrawcompletedcount"].ToString();

                int alertTotal = 0;
                int dangerTotal = 0;

                // Each list item is shown only when its count is above zero.
                if (Convert.ToInt32(registercount) > 0)
                {
                    MemberRegLi.Visible = true;
                }
                else
                {
                    MemberRegLi.Visible = false;
                }

                if (Convert.ToInt32(rechargecount) > 0)
                {
                    MemberRechargeLi.Visible = true;
                    dangerrechargeLi.Visible = true;
                }
                else
                {
                    MemberRechargeLi.Visible = false;
                    dangerrechargeLi.Visible = false;
                }

                if (Convert.ToInt32(withdrawcount) > 0)
                {
                    MemberWithdrawLi.Visible = true;
                    dangerwithdrawLi.Visible = true;
                }
                else
                {
                    MemberWithdrawLi.Visible = false;
                    dangerwithdrawLi.Visible = false;
                }

                // alertTotal counts how many of the three categories are non-zero (0 to 3), and
                // dangerTotal counts only recharge and withdraw (0 to 2); with counts 5, 0 and 2,
                // alertTotal is 2 and dangerTotal is 1.
                if (Convert.ToInt32(registercount) > 0)
                {
                    alertTotal++;
                }

                if (Convert.ToInt32(rechargecount) > 0)
                {
                    alertTotal++;
                    dangerTotal++;
                }

                if (Convert.ToInt32(withdrawcount) > 0)
                {
                    alertTotal++;
                    dangerTotal++;
                }

                lblWarning.InnerText = alertTotal.ToString();
                lblWarning2.InnerText = alertTotal.ToString();

                spanMemberReg.InnerText = registercount;
                spanMemberRecharge.InnerText = rechargecount;
                spanMemberWithdraw.InnerText = withdrawcount;

                lblOrder.InnerText = dangerTotal.ToString();
                // Pending work is all recharges and withdrawals minus the completed ones, so 10 +
                // 4 - 7 - 3 gives 4.
                lblOrder2.InnerText = (Convert.ToInt32(rechargecount) + Convert.ToInt32(withdrawcount) - Convert.ToInt32(ordercompletedcount) - Convert.ToInt32(withdrawcompletedcount)).ToString();

                // Completed orders as a share of recharges, fixed at two decimals; 3 of 8 gives
                // "37.50%", and a recharge count of zero gives "0.00%" without dividing.
                spanMemberOrder.InnerText = (Convert.ToInt32(rechargecount) > 0 ? Convert.ToDouble(ordercompletedcount) / Convert.ToDouble(rechargecount) * 100 : 0).ToString("0.00") + "%";
                // Reusing the label text as the CSS width makes the bar match the printed
                // percentage.
                spanMemberOrderDiv.Attributes["style"] = "width: " + spanMemberOrder.InnerText;

                spanMemberWithdrawOrder.InnerText = (Convert.ToInt32(withdrawcount) > 0 ? Convert.ToDouble(withdrawcompletedcount) / Convert.ToDouble(withdrawcount) * 100 : 0).ToString("0.00") + "%";
                spanMemberWithdrawDiv.Attributes["style"] = "width: " + spanMemberWithdrawOrder.InnerText;
            }
           
        }
    }
}
