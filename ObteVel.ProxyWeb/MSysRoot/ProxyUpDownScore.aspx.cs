/*
 * Lets a signed-in proxy look up another proxy by ID or account and move score to or from it.
 * First load shows the proxy's own id, balance and Type 1 up/down totals, with the lookup box
 * prefilled from the pid query value. Each transfer button reruns ValidateProxy, which accepts
 * only targets that pass IsLowerProxy and are not the caller. TransProxyScore then sends a signed,
 * scaled amount to ProxyInfo.TransProxyScore, and ShowResultInfo reports the code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObteVel.ProxyWeb.MSysRoot
{
    using BLL;
    using Model;
    using Common;
    using ObteVel.ProxyWeb.Public;
    using ScoreChangeRecord = ObteVel.Model.ScoreChangeRecord;

    public partial class ProxyUpDownScore : MobileAdminBase
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Cache.SetNoStore();
            if (!IsPostBack)
            {
                ShowProxyInfo();
            }
        }

        private void ShowProxyInfo()
        {
            BLL.ProxyInfo proxyBll = new BLL.ProxyInfo();
            // Only Type 1 rows are read here, with Operate 0 shown as up score and Operate 1 as
            // down score. A missing row becomes an empty record so that ChangeScore can still be
            // read.
            List<ScoreChangeRecord> scoreList = proxyBll.GetTotalScoreByOperate(Proxy.ProxyID);

            ScoreChangeRecord downScoreInfo = scoreList.Count(l => l.Type == 1 && l.Operate == 1) > 0 ? scoreList.Where(l => l.Type == 1 && l.Operate == 1).FirstOrDefault() : new ScoreChangeRecord();
            ScoreChangeRecord upScoreInfo = scoreList.Count(l => l.Type == 1 && l.Operate == 0) > 0 ? scoreList.Where(l => l.Type == 1 && l.Operate == 0).FirstOrDefault() : new ScoreChangeRecord();

            spDownScore.InnerText = FormatMoney(downScoreInfo.ChangeScore);
            spGoldCoin.InnerText = FormatMoney(Proxy.score);
            spUpScore.InnerText = FormatMoney(upScoreInfo.ChangeScore);
            spProxyId.InnerText = Proxy.ProxyID.ToString();

            // pid only prefills the box, and only when it is non-empty and passes
            // PageValidate.IsNumber.
            string pid = Request.QueryString["pid"];
            if (!string.IsNullOrEmpty(pid) && PageValidate.IsNumber(pid))
            {
                txtProxyId.Value = pid;
            }
        }

        /// <summary>
        /// operateType 0 adds score to the target proxy and 1 takes it away. A non-numeric amount
        /// ends the method with no message.
        /// </summary>
        protected void TransProxyScore(int operateType)
        {
            int userId = 0;
            string account = string.Empty;
            if (!ValidateProxy(ref userId, ref account))
            {
                return;
            }
            string userOperateNumber = txtProxyOperateNumber.Value.Trim();
            if (PageValidate.IsNumber(userOperateNumber))
            {
                BLL.ProxyInfo bllProxy = new BLL.ProxyInfo();
                // The scaled amount is computed inside this try, so an OverflowException from the
                // checked multiply is shown like any business-layer error. For example, with a
                // scale of 10, entering 7 for an up score sends 70.
                try
                {
                    //转换成钱
                    long operateNumber = checked(((operateType == 0) ? Convert.ToInt64(userOperateNumber) : -Convert.ToInt64(userOperateNumber)) * Convert.ToInt64(SystemSetHelper.GetChangeScale()));
                    int result = bllProxy.TransProxyScore(Proxy.ProxyID, userId, operateNumber, Request.UserHostAddress, Proxy.account);
                    ShowResultInfo(result, operateType);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this.Page, ex.Message);
                }
            }
        }

        /// <summary>
        /// Codes 1, 2 and 4 match the member page. Code 3 speaks of balance, 5 means the target is
        /// not a direct sub-proxy, and unlisted codes show their number. On 4 the proxy is reloaded
        /// and the page redirects to itself, so ShowProxyInfo runs afresh.
        /// </summary>
        protected void ShowResultInfo(int result, int operateType)
        {
            string operateMsg = operateType == 0 ? "上分" : "下分";
            switch (result)
            {
                case 1:
                    MessageBox.Show(this.Page, operateMsg + "失败：接收人的钱为NULL!");
                    break;
                case 2:
                    MessageBox.Show(this.Page, operateMsg + "失败：代理ID错误!");
                    break;
                case 3:
                    MessageBox.Show(this.Page, string.Format(operateMsg + "失败：{0}余额不够", operateType == 0 ? "你的" : "对方"));
                    break;
                case 4:
                    Proxy = ProxyAuth.RetryGetPermission();
                    MessageBox.ShowAndRedirect(this.Page, operateMsg + "操作成功!", Request.RawUrl);
                    break;
                case 5:
                    MessageBox.Show(this.Page, operateMsg + "失败：只能给自己的直属代理上下分!");
                    break;
                default:
                    MessageBox.Show(this.Page, string.Format(operateMsg + "失败：未知错误，返回码 {0} !", result));
                    break;
            }
        }

        protected void btnProxyUpScore_Click(object sender, EventArgs e)
        {
            TransProxyScore(0);
        }

        protected void btnProxyDownScore_Click(object sender, EventArgs e)
        {
            TransProxyScore(1);
        }

        protected void btnValidateProxy_Click(object sender, EventArgs e)
        {
            int userId = 0;
            string account = string.Empty;
            ValidateProxy(ref userId, ref account);
        }

        /// <summary>
        /// In ID mode the value must pass PageValidate.IsNumber and is loaded by id; otherwise it
        /// is loaded by account. A null model, or one that fails IsLowerProxy, gives the not-found
        /// message.
        /// </summary>
        protected bool ValidateProxy(ref int userId, ref string account)
        {
            string proxyQueryValue = txtProxyId.Value;
            if (string.IsNullOrWhiteSpace(proxyQueryValue))
            {
                ShowErrorMsg("请输入代理帐号或代理Id！");
                return false;
            }

            BLL.ProxyInfo bllProxy = new BLL.ProxyInfo();
            Model.ProxyInfo model = new Model.ProxyInfo();
            string validateType = ddlValidateType.SelectedValue;

            if (validateType == "0")
            {
                if (PageValidate.IsNumber(proxyQueryValue))
                {
                    userId = Convert.ToInt32(proxyQueryValue);
                    model = bllProxy.GetModel(userId);
                }
                else
                {
                    ShowErrorMsg("请输入正确的代理Id！");
                    return false;
                }
            }
            else
            {
                account = proxyQueryValue;
                model = bllProxy.GetModel(account);
            }

            //只能查看本级及下级代理
            if (model != null && bllProxy.IsLowerProxy(Proxy.ProxyID, model.ProxyID))
            {
                // The signed-in proxy itself is refused with its own message before any details
                // are shown.
                if (model.ProxyID == Proxy.ProxyID)
                {
                    ShowErrorMsg("亲，别闹。这是你自己！");
                    return false;
                }

                ltProxyScore.Text = FormatMoney(model.score);
                ltProxyStatus.Text = model.freezeState ? "冻结" : "可用";
                lttProxyAccount.Text = model.account;

                liProxyValidate.Visible = true;
                btnProxyUpScore.Visible = true;
                btnProxyDownScore.Visible = true;

                // The ref values are replaced with the stored id and account, so TransProxyScore
                // uses the id even after an account lookup.
                userId = model.ProxyID;
                account = model.account;

                // An owner that cannot be loaded leaves the belongs-to text empty.
                Model.ProxyInfo ownerProxy = bllProxy.GetModel(model.belongsAgent);
                if (ownerProxy != null)
                {
                    ltProxyBelongsProxy.Text = ownerProxy.account;
                }
                else
                {
                    ltProxyBelongsProxy.Text = "";
                }
                hdChangeScale.Value = SystemSetHelper.GetChangeScale();
                return true;
            }
            else
            {
                ShowErrorMsg(string.Format("亲，你输入的代理{0}不存在！", userId > 0 ? "ID" : "帐号")); ;
                return false;
            }
        }

        /// <summary>
        /// Clears and focuses the lookup box and hides the target panel and both transfer buttons
        /// after any failed lookup.
        /// </summary>
        private void ShowErrorMsg(string msg)
        {
            MessageBox.Show(this.Page, msg);
            txtProxyId.Value = "";
            txtProxyId.Focus();
            btnProxyUpScore.Visible = false;
            btnProxyDownScore.Visible = false;
            liProxyValidate.Visible = false;
        }
    }
}
