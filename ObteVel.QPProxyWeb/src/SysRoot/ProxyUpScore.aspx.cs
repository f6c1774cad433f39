/*
 * Lets the signed-in proxy look up a proxy below it and add or deduct that proxy's score. On first
 * load, Page_Load fills the header with the current proxy's balance and its up and down totals.
 * ValidateProxy finds the target and checks that it is a lower proxy and not the current one. It
 * then fills the detail panel and shows the two score buttons. Each button click runs
 * ValidateProxy again before TransProxyScore sends the scaled amount to the business layer, and
 * ShowResultInfo turns the returned code into a message.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObteVel.Common;
using ObteVel.Model;
using ObteVel.ProxyWeb.Public;
using ObteVel.Model.Enum;
using OperateType = ObteVel.Model.Enum.OperateType;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyUpScore : AdminBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                ltProxyID1.Text = Proxy.ProxyID.ToString();
                // Each header total is the first record matching type ProxyUserControl with the
                // given direction; if none matches, a new ScoreChangeRecord is used so that
                // ChangeScore can still be read.
                var operateRecord = new ObteVel.BLL.ProxyInfo().GetTotalScoreByOperate(Proxy.ProxyID);
                var down = operateRecord.Count(d => d.Type == (int)TotalScoreType.ProxyUserControl && d.Operate == (int)OperateType.Down) <= 0 ? new ScoreChangeRecord() : operateRecord.FirstOrDefault(d => d.Type == (int)TotalScoreType.ProxyUserControl && d.Operate == (int)OperateType.Down);
                var up = operateRecord.Count(d => d.Type == (int)TotalScoreType.ProxyUserControl && d.Operate == (int)OperateType.Up) <= 0 ? new ScoreChangeRecord() : operateRecord.FirstOrDefault(d => d.Type == (int)TotalScoreType.ProxyUserControl && d.Operate == (int)OperateType.Up);
                ltUpScore1.Text = FormatMoney(up.ChangeScore);
                ltDownScore1.Text = FormatMoney(down.ChangeScore);
                ltGoldCoin1.Text = FormatMoney(Proxy.score);
                string account = Request.QueryString[""];
                // A proxy id passed on the query string is pre-filled only when it is numeric; it
                // is not validated until a button is pressed.
                if (!string.IsNullOrEmpty(account) && PageValidate.IsNumber(account))
                {
                    txtProxyId.Value = account;
                }
            }
        }

        /// <summary>
        /// operateType 0 adds score and any other value deducts it. The target is re-validated on
        /// every click, so a stale panel from an earlier lookup cannot be used.
        /// </summary>
        protected void TransProxyScore(int operateType)
        {
            int userId = 0;
            string errorMsg = string.Empty;
            // On failure, ValidateProxy has already shown the error and hidden the buttons. On
            // success, userId holds the target's ProxyID.
            if (!ValidateProxy(ref userId, ref errorMsg))
            {
                return;
            }
            string number = txtProxyOperateNumber.Value.Trim();
            // A non-numeric amount returns without any message.
            if (!PageValidate.IsNumber(number))
            {
                return;
            }
            ObteVel.BLL.ProxyInfo proxyBll = new ObteVel.BLL.ProxyInfo();
            try
            {
                // The entered amount is scaled by the change ratio and negated for a deduction;
                // for example, amount 50, scale 100 and operateType 1 give -5000. The checked
                // block makes an overflowing product throw, and that error, like a bad scale
                // value, ends in the catch below.
                long score = checked((operateType == 0 ? Convert.ToInt64(number) : -Convert.ToInt64(number)) * Convert.ToInt64(SystemSetHelper.GetChangeScale()));
                int result = proxyBll.TransProxyScore(Proxy.ProxyID, userId, score, Request.UserHostAddress, Proxy.account);
                ShowResultInfo(result, operateType);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this.Page, ex.Message);
            }
        }

        /// <summary>
        /// 显示结果信息
        /// </summary>
        /// <param name="result"></param>
        protected void ShowResultInfo(int result, int operateType)
        {
            string text = ((operateType == 0) ? "" : "");
            // Each code from TransProxyScore has its own message; an unknown code is formatted
            // into the default message.
            switch (result)
            {
                case 1:
                    MessageBox.Show(this.Page, text + "");
                    break;
                case 2:
                    MessageBox.Show(this.Page, text + "");
                    break;
                case 3:
                    MessageBox.Show(this.Page, string.Format(text + "", operateType == 0 ? "" : ""));
                    break;
                case 4:
                    {
                        // Code 4 reloads the current proxy's permission data and redirects to the
                        // same URL, so the page is rebuilt with fresh balances.
                        Proxy = ProxyAuth.RetryGetPermission();
                        string rawUrl = Request.RawUrl;
                        MessageBox.ShowAndRedirect(this.Page, text + "", rawUrl);
                        break;
                    }
                case 5:
                    MessageBox.Show(this.Page, text + "");
                    break;
                default:
                    MessageBox.Show(this.Page, string.Format(text + "", result));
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
        #region 验证代理与玩家
        /// <summary>
        /// 验证代理与玩家
        /// </summary>
        protected void btnValidateProxy_Click(object sender, EventArgs e)
        {
            int id = 0;
            string account = string.Empty;
            // Only the side effects matter here, filling the panel or showing an error; the
            // returned ids are discarded.
            ValidateProxy(ref id, ref account);
        }
     
        protected bool ValidateProxy(ref int userId, ref string account)
        {
            string text = txtProxyId.Value;
            if (string.IsNullOrWhiteSpace(text))
            {
                ShowValidateError("请输入代理账号");
                return false;
            }
            string validateType = ddlValidateType.SelectedValue;

            BLL.ProxyInfo proxyBLL = new ObteVel.BLL.ProxyInfo();
            ProxyInfo model = null;
            // The drop-down chooses whether the input is looked up as a numeric id or as an
            // account name.
            if (validateType == "")
            {
                if (!PageValidate.IsNumber(text))
                {
                    ShowValidateError("代理帐号必须是数字");
                    return false;
                }
                userId = Convert.ToInt32(text);
                model = proxyBLL.GetModel(userId);
            }
            else
            {
                account = text;
                model = proxyBLL.GetModel(text);
            }
            //只能查看本级及下级代理
            if (model == null || !proxyBLL.IsLowerProxy(Proxy.ProxyID, model.ProxyID))
            {
                ShowValidateError(string.Format("代理不存在", userId > 0 ? "" : ""));
                return false;
            }
            // The current proxy may not change its own score.
            if (model.ProxyID == Proxy.ProxyID)
            {
                ShowValidateError("");
                return false;
            }
            ltProxyScore.Text = FormatMoney(model.score);
            ltProxyStatus.Text = model.freezeState ? "" : "";
            lttProxyAccount.Text = model.account;
            liProxyValidate.Visible = true;
            btnProxyUpScore.Visible = true;
            btnProxyDownScore.Visible = true;
            // The out values are taken from the loaded model, so both lookup modes return the same
            // id and account.
            userId = model.ProxyID;
            account = model.account;
            ProxyInfo Proxyowner = null;
            Proxyowner = proxyBLL.GetModel(model.belongsAgent);
            if (Proxyowner != null)
            {
                ltProxyBelongsProxy.Text = Proxyowner.account;
            }
            else
            {
                ltProxyBelongsProxy.Text = "";
            }
            // The change scale is written to a hidden field on every successful lookup.
            hdChangeScale.Value = SystemSetHelper.GetChangeScale();
            return true;
        }


        /// <summary>
        /// 提示验证失败并重置输入
        /// </summary>
        /// <param name="msg"></param>
        private void ShowValidateError(string msg)
        {
            // Clearing the input and hiding the buttons and panel stops a later action from
            // running against the previous target.
            MessageBox.Show(this.Page, msg);
            txtProxyId.Value = "";
            txtProxyId.Focus();
            btnProxyUpScore.Visible = false;
            btnProxyDownScore.Visible = false;
            liProxyValidate.Visible = false;
        }
        #endregion

    }
}
