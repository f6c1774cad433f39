/*
 * Lets the signed-in proxy move score to or from another proxy. On first load, ShowProxyInfo shows
 * the proxy's own up and down totals from records of Type 1, plus its balance, and pre-fills the
 * target from the pid query string. Both transfer buttons go through TransProxyScore, which
 * re-runs ValidateProxy on the target box, scales the typed amount and passes it to the business
 * layer. ShowResultInfo then turns the layer's integer result into a message. After any rejection,
 * ShowErrorMsg empties the target box and hides the transfer controls, so the target must be
 * validated again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObteVel.BLL;
using ObteVel.Model;
using ObteVel.Common;
using ObteVel.Model.Enum;
using ObteVel.Common.DEncrypt;
using ObteVel.ProxyWeb.Public;
using QPServiceAPI;
using OperateType = ObteVel.Model.Enum.OperateType;
using ScoreChangeRecord = ObteVel.Model.ScoreChangeRecord;

namespace ObteVel.ProxyWeb.OpRoot
{
    public partial class ProxyUpScore : OpAdminBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Tells browsers not to store this page, so the balances shown do not come from a
            // stored copy.
            Response.Cache.SetNoStore();
            if (!IsPostBack)
            {
                ShowProxyInfo();
            }
        }

        private void ShowProxyInfo()
        {
            BLL.ProxyInfo bllProxy = new BLL.ProxyInfo();
            List<ScoreChangeRecord> list = bllProxy.GetTotalScoreByOperate(Proxy.ProxyID);

            // When no record of the wanted type and operation exists, a new empty
            // ScoreChangeRecord is used, so reading ChangeScore below never meets null.
            ScoreChangeRecord downScoreInfo = list.Count(l => l.Type == 1 && l.Operate == (byte)OperateType.Down) > 0
                ? list.FirstOrDefault(l => l.Type == 1 && l.Operate == (byte)OperateType.Down)
                : new ScoreChangeRecord();
            ScoreChangeRecord upScoreInfo = list.Count(l => l.Type == 1 && l.Operate == (byte)OperateType.Up) > 0
                ? list.FirstOrDefault(l => l.Type == 1 && l.Operate == (byte)OperateType.Up)
                : new ScoreChangeRecord();

            ltDownScore1.Text = FormatMoney(downScoreInfo.ChangeScore);
            ltGoldCoin1.Text = FormatMoney(Proxy.score);
            ltUpScore1.Text = FormatMoney(upScoreInfo.ChangeScore);
            ltProxyID1.Text = Proxy.ProxyID.ToString();

            // Only a numeric pid is copied into the target box. It is not validated until a button
            // is pressed.
            string proxyID = Request.QueryString["pid"];
            if (!string.IsNullOrEmpty(proxyID) && PageValidate.IsNumber(proxyID))
            {
                txtProxyId.Value = proxyID;
            }
        }

        protected void TransProxyScore(int operateType)
        {
            int userId = 0;
            string account = string.Empty;
            // Validation runs again on every transfer because the target comes from the posted
            // box. It also yields the target's numeric ID for the call below.
            if (!ValidateProxy(ref userId, ref account))
            {
                return;
            }

            string transScore = txtProxyOperateNumber.Value.Trim();
            if (PageValidate.IsNumber(transScore))
            {
                BLL.ProxyInfo bllProxy = new BLL.ProxyInfo();

                try
                {
                    // Example: amount "5" with a change scale of 100 gives 500 for up and -500 for
                    // down. checked makes an overflow throw, and the catch below shows the
                    // exception's message.
                    long scoreChange = checked((operateType == (int)OperateType.Up ? Convert.ToInt64(transScore) : -Convert.ToInt64(transScore)) * Convert.ToInt64(SystemSetHelper.GetChangeScale()));
                    // Only an up transfer is held against the quota. For example, a quota of 300
                    // against a change of 500 stops the transfer here.
                    if (operateType == (int)OperateType.Up && Proxy.QuotaScore < scoreChange)
                    {
                        ShowErrorMsg("您的限额余额不足，上分操作失败！");
                        return;
                    }
                    // Passes the client address and the acting proxy's account together with the
                    // signed change.
                    int result = bllProxy.TransProxyScore(Proxy.ProxyID, userId, scoreChange, Request.UserHostAddress, Proxy.Account);

                    ShowResultInfo(result, operateType);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Page, ex.Message);
                }
            }
            else
            {
                ShowErrorMsg("金币填写错误！");
            }
        }

        protected void ShowResultInfo(int result, int operateType)
        {
            // Any operateType other than Up is labelled as down.
            string operateText = (operateType == (int)OperateType.Up) ? "上分" : "下分";

            switch (result)
            {
                case 1:
                    MessageBox.Show(this.Page, operateText + "失败：接收人的钱为NULL!");
                    break;
                case 2:
                    MessageBox.Show(this.Page, operateText + "失败：代理ID错误!");
                    break;
                case 3:
                    // For up, the short balance is the acting proxy's; for down, it is the
                    // target's.
                    MessageBox.Show(this.Page, operateText + "失败：" + (operateType == (int)OperateType.Up ? "你的" : "对方") + "余额不够");
                    break;
                case 4:
                    // Code 4 is the success path. Proxy is reassigned from ProxyAuth so later
                    // reads use the refreshed object, and the message is shown with the page's own
                    // URL.
                    Proxy = ProxyAuth.RetryGetOpPermission();
                    MessageBox.ShowAndRedirect(Page, operateText + "操作成功!", Request.RawUrl);
                    break;
                case 5:
                    MessageBox.Show(this.Page, operateText + "失败：只能给自己的直属代理上下分!");
                    break;
                case 11:
                    MessageBox.ShowAndRedirect(Page, operateText + "操作失败，您的限额余额不足!", Request.RawUrl);
                    break;
                // Codes not listed here are shown with their raw number.
                default:
                    MessageBox.Show(this.Page, string.Format(operateText + "失败：未知错误，返回码 {0} !", result));
                    break;
            }
        }

        protected void btnProxyUpScore_Click(object sender, EventArgs e)
        {
            TransProxyScore((int)OperateType.Up);
        }

        protected void btnProxyDownScore_Click(object sender, EventArgs e)
        {
            TransProxyScore((int)OperateType.Down);
        }

        protected void btnValidateProxy_Click(object sender, EventArgs e)
        {
            int userId = 0;
            string account = string.Empty;
            // The result is ignored; the call only shows the target's details or an error.
            ValidateProxy(ref userId, ref account);
        }

        protected bool ValidateProxy(ref int userId, ref string account)
        {
            string proxy = txtProxyId.Value;
            if (string.IsNullOrWhiteSpace(proxy))
            {
                ShowErrorMsg("请输入代理帐号或代理Id！");
                return false;
            }
            else
            {
                BLL.ProxyInfo bllProxy = new BLL.ProxyInfo();

                Model.ProxyInfo proxyInfo = new Model.ProxyInfo();
                string validateType = ddlValidateType.SelectedValue;
                // The value "0" in ddlValidateType means lookup by ID; any other value means
                // lookup by account.
                if (validateType == "0")
                {
                    //以Id形式查询
                    if (PageValidate.IsNumber(proxy))
                    {
                        userId = Convert.ToInt32(proxy);
                        proxyInfo = bllProxy.GetModel(userId);
                    }
                    else
                    {
                        ShowErrorMsg("请输入正确的代理Id！");
                        return false;
                    }
                }
                else
                {
                    account = proxy;
                    proxyInfo = bllProxy.GetModel(account);
                }
                if (proxyInfo != null)
                {
                    // A proxy cannot target itself.
                    if (proxyInfo.ProxyID == Proxy.ProxyID)
                    {
                        ShowErrorMsg("亲，别闹。这是你自己！");
                        return false;
                    }

                    ltProxyScore.Text = FormatMoney(proxyInfo.score);
                    ltProxyStatus.Text = proxyInfo.freezeState ? "冻结" : "可用";
                    lttProxyAccount.Text = proxyInfo.account;
                    liProxyValidate.Visible = true;
                    btnProxyUpScore.Visible = true;
                    btnProxyDownScore.Visible = true;
                    // userId and account are overwritten from the stored record, so an account
                    // lookup still returns the numeric ID.
                    userId = proxyInfo.ProxyID;
                    account = proxyInfo.account;
                    // Shows the account of the target's parent agent, or an empty string when that
                    // agent is not found.
                    Model.ProxyInfo belongsProxyInfo = bllProxy.GetModel(proxyInfo.belongsAgent);
                    if (belongsProxyInfo != null)
                    {
                        ltProxyBelongsProxy.Text = belongsProxyInfo.account;
                    }
                    else
                    {
                        ltProxyBelongsProxy.Text = "";
                    }
                    // Puts the current change scale into a hidden field on the page.
                    hdChangeScale.Value = SystemSetHelper.GetChangeScale();
                    return true;
                }

                // userId is still 0 after an account lookup, so the message names the account;
                // after an ID lookup, it names the ID.
                ShowErrorMsg(string.Format("亲，你输入的代理{0}不存在！", (userId > 0) ? "ID" : "帐号"));
                return false;
            }
        }

        private void ShowErrorMsg(string msg)
        {
            MessageBox.Show(Page, msg);
            // Clearing the box and hiding the buttons means the target must be validated again
            // before another transfer.
            txtProxyId.Value = "";
            txtProxyId.Focus();
            btnProxyUpScore.Visible = false;
            btnProxyDownScore.Visible = false;
            liProxyValidate.Visible = false;
        }
    }
}
