/*
 * Fills the master page's alert and order badges from the proxy's statistics row on the first GET.
 * isBusiness is read for the markup, and each nonzero count category shows its list item. The two
 * success rates become both the displayed text and the widths of their bars.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObteVel.Common;
using System.Data;
using ObteVel.BLL;
using ObteVel.Common.BaseConfig;

namespace ObteVel.ProxyWeb.MSysRoot
{
    public partial class main : ObteVel.ProxyWeb.Public.MasterAdminBase
    {
        /// <summary>
        /// Public so the markup can read it; true only when the IsBusiness setting is exactly "1".
        /// </summary>
        public bool isBusiness = false;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                BindUserInfo(Proxy.ProxyID); 
            }
        }

        protected void BindUserInfo(int userid)
        {   
            isBusiness = Public.SystemSetHelper.GetSystemSetInfoForCache("IsBusiness") == "1";

            ProxyInfo proxyBLL = new ProxyInfo();
            var ds = proxyBLL.GetProxyStatics(Proxy.ProxyID, 0);
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                string addMemberCount = row["AddMemberCount"].ToString();    //注册会员
                string rechargeCount = row["RechargeCount"].ToString();      //提交充值
                string rechargeSuccessCount = row["RechargeSuccessCount"].ToString();   //成功充值
                string withdrawCount = row["WithdrawCount"].ToString();          //提交提现
                string withdrawSuccessCount = row["WithdrawSuccessCount"].ToString(); //成功提现

                // AlertTotal counts how many of the three categories are nonzero, not their sum,
                // and DangerTotal counts only recharge and withdraw, e.g. counts 5, 0, 2 give 2
                // and 1.
                int AlertTotal = 0, DangerTotal = 0;
                if (Convert.ToInt32(addMemberCount) > 0) { MemberRegLi.Visible = true; AlertTotal++; } else { MemberRegLi.Visible = false; }
                if (Convert.ToInt32(rechargeCount) > 0) { MemberRechargeLi.Visible = true; dangerrechargeLi.Visible = true; AlertTotal++; DangerTotal++; } else { MemberRechargeLi.Visible = false; dangerrechargeLi.Visible = false; }
                if (Convert.ToInt32(withdrawCount) > 0) { MemberWithdrawLi.Visible = true; dangerwithdrawLi.Visible = true; AlertTotal++; DangerTotal++; } else { MemberWithdrawLi.Visible = false; dangerwithdrawLi.Visible = false; }

                lblWarning.InnerText = AlertTotal.ToString();
                lblWarning2.InnerText = AlertTotal.ToString();
                spanMemberReg.InnerText = addMemberCount;
                spanMemberRecharge.InnerText = rechargeCount;
                spanMemberWithdraw.InnerText = withdrawCount;

                lblOrder.InnerText = DangerTotal.ToString();
                // Pending orders are submitted minus succeeded across both kinds, e.g. recharge 10
                // with 7 done and withdraw 4 with 3 done gives 4.
                lblOrder2.InnerText = (Convert.ToInt32(rechargeCount) + Convert.ToInt32(withdrawCount) - Convert.ToInt32(rechargeSuccessCount) - Convert.ToInt32(withdrawSuccessCount)).ToString();
                // The rate has at most two decimals and is reused as the CSS width, e.g. 2 of 3
                // gives 66.67% and "width: 66.67%".
                spanMemberOrder.InnerText = ((Convert.ToDouble(rechargeSuccessCount) / Convert.ToDouble(rechargeCount)) * 100).ToString("0.##") + "%";
                spanMemberOrderDiv.Attributes["style"] = "width: " + spanMemberOrder.InnerText;
                spanMemberWithdrawOrder.InnerText = ((Convert.ToDouble(withdrawSuccessCount) / Convert.ToDouble(withdrawCount)) * 100).ToString("0.##") + "%";
                spanMemberWithdrawDiv.Attributes["style"] = "width: " + spanMemberWithdrawOrder.InnerText;
            }
        }
    }
}
