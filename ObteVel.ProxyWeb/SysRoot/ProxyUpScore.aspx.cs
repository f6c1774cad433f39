/*
 * Moves score between the logged-in proxy and one of its lower-level proxies. The first load shows
 * the caller's ID, balance and up and down totals, and can prefill the target from pid. The
 * validate button looks the target up by ID or account and reveals the up and down buttons; either
 * of those buttons validates the target again, scales the typed amount and calls TransProxyScore
 * on the business layer. ShowResultInfo turns the returned code into a message and, on success,
 * refreshes the cached proxy and reloads the page, while ShowErrorMsg hides the transfer buttons
 * again after any failure.
 */
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.Model;
using ObteVel.ProxyWeb.Public;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;
using System.Collections.Generic;
using System.Linq;
using ObteVel.Model.Enum;
using OperateType = ObteVel.Model.Enum.OperateType;
using ScoreChangeRecord = ObteVel.Model.ScoreChangeRecord;

namespace ObteVel.ProxyWeb.SysRoot
{
    /// <summary>
    /// 代理上下分
    /// </summary>
    public partial class ProxyUpScore : AdminBase
    {
        #region 加载
        /// <summary>
        /// 加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Sets no-store on every request, including postbacks, so balances shown after a
            // transfer are not served from a stored copy.
            Response.Cache.SetNoStore();
            if (!IsPostBack)
            {
                ShowProxyInfo();
            }
        }
        #endregion

        #region 自定义方法
        /// <summary>
        /// 展示代理信息
        /// </summary>
        private void ShowProxyInfo()
        {
            BLL.ProxyInfo proxyInfoBLL = new BLL.ProxyInfo();
            // The totals list can hold several Type and Operate combinations; only
            // ProxyUserControl rows are used here.
            List<ScoreChangeRecord> list = proxyInfoBLL.GetTotalScoreByOperate(Proxy.ProxyID);
            // Takes the first ProxyUserControl row with Operate Up, or a new ScoreChangeRecord
            // when there is none. Checking Count first and then calling FirstOrDefault gives the
            // same result as FirstOrDefault alone with that fallback.
            ScoreChangeRecord upScoreChangeRecord = list.Count(l => l.Type == (int)(TotalScoreType.ProxyUserControl) && l.Operate == (int)(OperateType.Up)) > 0 ? list.FirstOrDefault(l => l.Type == (int)(TotalScoreType.ProxyUserControl) && l.Operate == (int)(OperateType.Up)) : new ScoreChangeRecord();
            ScoreChangeRecord downScoreChangeRecord = list.Count(l => l.Type == (int)(TotalScoreType.ProxyUserControl) && l.Operate == (int)(OperateType.Down)) > 0 ? list.FirstOrDefault(l => l.Type == (int)(TotalScoreType.ProxyUserControl) && l.Operate == (int)(OperateType.Down)) : new ScoreChangeRecord();

            ltDownScore1.Text = FormatMoney(downScoreChangeRecord.ChangeScore);
            // The caller's own balance comes from the cached Proxy object, which the success
            // branch of ShowResultInfo reloads.
            ltGoldCoin1.Text = FormatMoney(Proxy.score);
            ltUpScore1.Text = FormatMoney(upScoreChangeRecord.ChangeScore);
            ltProxyID1.Text = Proxy.ProxyID.ToString();

            // A numeric pid in the URL only prefills the target box; the target is not looked up
            // until a button is pressed.
            string pId = Request.QueryString["pid"];
            if (!string.IsNullOrEmpty(pId) && PageValidate.IsNumber(pId))
            {
                txtProxyId.Value = pId;
            }
        }

        /// <summary>
        /// 转分
        /// </summary>
        /// <param name="operateType">操作类型 0：上分 1：下分</param>
        protected void TransProxyScore(int operateType)
        {
            int proxyId = 0;
            string account = string.Empty;
            // The target is validated again on every up or down click instead of relying on an
            // earlier validate click; proxyId is filled from the loaded record.
            if (!ValidateProxy(ref proxyId, ref account))
            {
                return;
            }
            string proxyOperateNumberStr = txtProxyOperateNumber.Value.Trim();
            if ((PageValidate.IsNumber(proxyOperateNumberStr)))
            {
                BLL.ProxyInfo proxyInfoBLL = new BLL.ProxyInfo();

                try
                {
                    // Up keeps the amount positive and Down negates it, then the amount is
                    // multiplied by the change scale from SystemSetHelper. With a scale of 100,
                    // typing 50 sends 5000 for Up and -5000 for Down. A product too large for
                    // Int64 throws OverflowException because of checked, and the catch below shows
                    // it as a message, as it does for any other exception.
                    Int64 proxyOperateNumber = checked((operateType == (int)OperateType.Up ? Convert.ToInt64(proxyOperateNumberStr) : -Convert.ToInt64(proxyOperateNumberStr)) * Convert.ToInt64(SystemSetHelper.GetChangeScale()));
                    // The amount is signed, so one business call serves both directions; the
                    // caller's account and the client IP are passed along with both IDs.
                    int result = proxyInfoBLL.TransProxyScore(Proxy.ProxyID, proxyId, proxyOperateNumber, Request.UserHostAddress, Proxy.account);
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
        /// <summary>
        /// 结果提示
        /// </summary>
        /// <param name="result">返回码</param>
        /// <param name="operateType">操作类型 0：上分 1：下分</param>
        protected void ShowResultInfo(int result, int operateType)
        {
            string operateTypeText = operateType == (int)OperateType.Up ? "上分" : "下分";
            switch (result)
            {
                case 1:
                    MessageBox.Show(this.Page, operateTypeText + "失败：接收人的钱为NULL!");
                    break;
                case 2:
                    MessageBox.Show(this.Page, operateTypeText + "失败：代理ID错误!");
                    break;
                // For Up the shortfall is reported against the caller's balance, and for Down
                // against the other party's.
                case 3:
                    MessageBox.Show(this.Page, string.Format(operateTypeText + "失败：{0}余额不够", (operateType == (int)OperateType.Up ? "你的" : "对方")));
                    break;
                case 4:
                    // Code 4 is the only success code. The cached Proxy is reloaded so the new
                    // balance is current, then the page is sent back to its own raw URL.
                    Proxy = ProxyAuth.RetryGetPermission();
                    string url = Request.RawUrl;
                    MessageBox.ShowAndRedirect(this.Page, operateTypeText + "操作成功!", url);
                    break;
                case 5:
                    MessageBox.Show(this.Page, operateTypeText + "失败：只能给自己的直属代理上下分!");
                    break;
                // Any other code, including 0, is shown together with its number.
                default:
                    MessageBox.Show(this.Page, string.Format(operateTypeText + "失败：未知错误，返回码 {0} !", result));
                    break;

            }
        }

        /// <summary>
        /// 给下级代理上分
        /// </summary>
        protected void btnProxyUpScore_Click(object sender, EventArgs e)
        {
            TransProxyScore((int)OperateType.Up);
        }

        /// <summary>
        /// 给下级代理下分
        /// </summary>
        protected void btnProxyDownScore_Click(object sender, EventArgs e)
        {
            TransProxyScore((int)OperateType.Down);
        }

        /// <summary>
        /// 代理账号验证
        /// </summary>
        protected void btnValidateProxy_Click(object sender, EventArgs e)
        {
            // The ID and account found here are discarded; this click only shows the target's
            // details and the transfer buttons.
            int proxyId = 0;
            string account = string.Empty;
            ValidateProxy(ref proxyId, ref account);
        }

        #region 代理号码验证
        /// <summary>
        /// 代理号码
        /// </summary>
        protected bool ValidateProxy(ref int userId, ref string account)
        {
            string strProxyId = txtProxyId.Value;
            if (string.IsNullOrWhiteSpace(strProxyId))
            {
                ShowErrorMsg("请输入代理帐号或代理Id！");
                return false;
            }

            BLL.ProxyInfo proxyInfoBLL = new BLL.ProxyInfo();
            ObteVel.Model.ProxyInfo targetProxyInfo = new ObteVel.Model.ProxyInfo();
            string validateType = ddlValidateType.SelectedValue;
            // The dropdown value "0" means the box holds a numeric ID; any other value treats the
            // text as an account name.
            if (validateType == "0")
            {
                if (PageValidate.IsNumber(strProxyId))
                {
                    userId = Convert.ToInt32(strProxyId);
                    // userId is set before the lookup, so a failed ID lookup keeps it above 0 and
                    // the message below says ID. In account mode it stays at the caller's 0, and
                    // the message says account.
                    targetProxyInfo = proxyInfoBLL.GetModel(userId);
                }
                else
                {
                    ShowErrorMsg("请输入正确的代理Id！");
                    return false;
                }
            }
            else
            {
                account = strProxyId;
                targetProxyInfo = proxyInfoBLL.GetModel(account);
            }
            //只能查看本级及下级代理
            if (targetProxyInfo != null && proxyInfoBLL.IsLowerProxy(Proxy.ProxyID, targetProxyInfo.ProxyID))
            {
                // A target that passes the hierarchy check can still be the caller, so this check
                // refuses a transfer to oneself.
                if (targetProxyInfo.ProxyID == Proxy.ProxyID)
                {
                    ShowErrorMsg("亲，别闹。这是你自己！");
                    return false;
                }
                ltProxyScore.Text = FormatMoney(targetProxyInfo.score);
                ltProxyStatus.Text = targetProxyInfo.freezeState ? "冻结" : "可用";
                lttProxyAccount.Text = targetProxyInfo.account;
                // Only a successful lookup makes the details panel and both transfer buttons
                // visible; ShowErrorMsg hides them again.
                liProxyValidate.Visible = true;
                btnProxyUpScore.Visible = true;
                btnProxyDownScore.Visible = true;
                // Both outputs come from the loaded record, so an account lookup also hands the
                // numeric ID back to TransProxyScore.
                userId = targetProxyInfo.ProxyID;
                account = targetProxyInfo.account;
                //显示所属直属代理
                ObteVel.Model.ProxyInfo belongsToProxy = proxyInfoBLL.GetModel(targetProxyInfo.belongsAgent);
                // belongsAgent is looked up only to show that proxy's account; a missing record
                // shows an empty label.
                if (belongsToProxy != null)
                {
                    ltProxyBelongsProxy.Text = belongsToProxy.account;
                }
                else
                {
                    ltProxyBelongsProxy.Text = "";
                }
                //转换比例
                hdChangeScale.Value = SystemSetHelper.GetChangeScale();

                // By this point the change scale has been copied into a hidden input for the page;
                // TransProxyScore reads the scale again from SystemSetHelper and does not use that
                // input.
                return true;
            }
            else
            {
                ShowErrorMsg(string.Format("亲，你输入的代理{0}不存在！", userId > 0 ? "ID" : "帐号"));
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 代理验证失败
        /// </summary>
        private void ShowErrorMsg(string msg)
        {
            // Every failure path clears the target box, moves focus to it and hides the details
            // panel and both buttons, so they reappear only after a new successful validation.
            MessageBox.Show(this.Page, msg);
            txtProxyId.Value = "";
            txtProxyId.Focus();
            btnProxyUpScore.Visible = false;
            btnProxyDownScore.Visible = false;
            liProxyValidate.Visible = false;
        }
        #endregion

    }//class_end
}
