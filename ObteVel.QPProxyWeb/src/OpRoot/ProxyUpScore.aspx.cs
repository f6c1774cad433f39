/*
 * Runs an admin page where the signed-in proxy moves virtual currency to or from another proxy. On
 * first load InitData shows the signed-in proxy's own totals and balance, and may prefill the
 * target from the query string. ValidateProxy looks up the target, shows its details and reveals
 * the transfer buttons. Both transfer buttons call TransProxyScore, which validates the target
 * again, scales the entered amount and sends it to the business layer. ShowResultInfo turns the
 * returned code into a message, and DisplayValidateMessage resets the form after any failed check.
 */
using ObteVel.Common;
using ObteVel.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.QPProxyWeb.OpRoot
{
    public partial class ProxyUpScore : OpAdminBase
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            // The summary is filled only on the first request, not on button postbacks.
            if (!IsPostBack)
            {
                InitData();
            }
        }

        private void InitData()
        {
            ObteVel.BLL.ProxyInfo bll = new ObteVel.BLL.ProxyInfo();
            List<ScoreChangeRecord> list = bll.GetTotalScoreByOperate(Proxy.ProxyID);
            // Takes the first Type 1, Operate 1 record for the withdrawn total, or a newly
            // constructed record when none exists, so the next lines never read from null.
            ScoreChangeRecord totalDrew = list.Count(d => d.Type == 1 && d.Operate == 1) > 0 ? list.FirstOrDefault(d => d.Type == 1 && d.Operate == 1) : new ScoreChangeRecord();
            ScoreChangeRecord totalRecharge = list.Count(d => d.Type == 1 && d.Operate == 0) <= 0 ? new ScoreChangeRecord() : list.FirstOrDefault(d => d.Type == 1 && d.Operate == 0);
            ltDownScore1.Text = FormatMoney(totalDrew.ChangeScore);
            ltGoldCoin1.Text = FormatMoney(Proxy.score);
            ltUpScore1.Text = FormatMoney(totalRecharge.ChangeScore);
            ltProxyID1.Text = Proxy.ProxyID.ToString();

            // A numeric id in the query string prefills the target box; any other value is
            // ignored.
            string proxyId = Request.QueryString["id"];
            if (!string.IsNullOrEmpty(proxyId) && PageValidate.IsNumber(proxyId))
            {
                txtProxyId.Value = proxyId;
            }
        }

        /// <summary>
        /// 转存
        /// </summary>
        protected void TransProxyScore(int operateType)
        {
            int userId = 0;
            string account = string.Empty;
            // The target is read again from the text box on every transfer, so a value edited
            // after validation is checked before it is used.
            if (!ValidateProxy(ref userId, ref account))
            {
                return;
            }

            string strNum = txtProxyOperateNumber.Value.Trim();
            // A non-numeric amount makes the method return without any message.
            if (PageValidate.IsNumber(strNum))
            {
                ObteVel.BLL.ProxyInfo bll = new ObteVel.BLL.ProxyInfo();
                try
                {
                    // Transfers in are positive and transfers out negative, multiplied by the
                    // system change scale; for example, 5 with a scale of 100 gives 500 in or -500
                    // out. The checked block turns an overflow into an exception, which the catch
                    // below shows as a message.
                    long ChangeScore = checked((operateType == 0 ? Convert.ToInt64(strNum) : -Convert.ToInt64(strNum)) * Convert.ToInt64(SystemSetHelper.GetChangeScale()));

                    if (operateType == 0)
                    {
                        // Only transfers in are limited by the signed-in proxy's quota score.
                        if (Proxy.QuotaScore < ChangeScore)
                        {
                            DisplayValidateMessage("转入的虚拟币大于转账额度！");
                            return;
                        }
                    }

                    int result = bll.TransProxyScore(Proxy.ProxyID, userId, ChangeScore, Request.UserHostAddress, Proxy.Account);
                    ShowResultInfo(result, operateType);

                }
                catch (Exception ex)
                {
                    MessageBox.Show(this.Page, ex.Message);
                }
            }
        }

        protected void ShowResultInfo(int result, int operateType)
        {
            string operateName = operateType == 0 ? "转入" : "转出";
            switch (result)
            {
                case 1:
                    MessageBox.Show(this.Page, operateName + "虚拟币成功！");
                    break;
                case 2:
                    MessageBox.Show(this.Page, operateName + "失败，您的银行密码不正确,请重试！");
                    break;
                case 3:
                    // Code 3 names the short side by direction: the caller when transferring in,
                    // the target when transferring out.
                    MessageBox.Show(this.Page, string.Format(operateName + "失败，{0}可使用虚拟币不足！", operateType == 0 ? "您的" : "对方的"));
                    break;
                case 4:
                    // Code 4 reloads the signed-in proxy's permission data, then redirects to the
                    // same URL so the page shows fresh values.
                    Proxy = ProxyAuth.RetryGetOpPermission();
                    MessageBox.ShowAndRedirect(this.Page, operateName + "虚拟币成功！", Request.RawUrl);
                    break;
                case 5:
                    MessageBox.Show(this.Page, operateName + "失败，目标代理您无权管理！");
                    break;
                case 11:
                    MessageBox.ShowAndRedirect(this.Page, operateName + "虚拟币失败，请刷新后重试！", Request.RawUrl);
                    break;
                default:
                    MessageBox.Show(this.Page, string.Format(operateName + "虚拟币失败，错误代码：{0}", result));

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

        #region class method
        protected void btnValidateProxy_Click(object sender, EventArgs e)
        {
            int userId = 0;
            string account = string.Empty;
            ValidateProxy(ref userId, ref account);
        }

        /// <summary>
        /// 验证会员是否存在
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="account"></param>
        protected bool ValidateProxy(ref int userId, ref string account)
        {
            string strProxyId = txtProxyId.Value;
            if (string.IsNullOrWhiteSpace(strProxyId))
            {
                DisplayValidateMessage("请输入验证条件！");
                return false;
            }

            ObteVel.BLL.ProxyInfo bll = new ObteVel.BLL.ProxyInfo();
            ObteVel.Model.ProxyInfo model = null;

            string validateType = ddlValidateType.SelectedValue;

            // Selected value "0" looks up the target by numeric ID; any other value looks it up by
            // account.
            if (validateType == "0")//接管理员ID验证
            {
                if (PageValidate.IsNumber(strProxyId))
                {
                    userId = Convert.ToInt32(strProxyId);
                    model = bll.GetModel(userId);
                }
                else
                {
                    DisplayValidateMessage("ID输入格式不正确！");
                    return false;
                }
            }
            else
            {//按管理员账号验证
                account = strProxyId;
                model = bll.GetModel(account);
            }

            if (model != null)
            {
                // A proxy cannot pick itself as the target.
                if (model.ProxyID == Proxy.ProxyID)
                {
                    DisplayValidateMessage("不能对自己进行操作！");
                    return false;
                }
                ltProxyScore.Text = FormatMoney(model.score);
                ltProxyStatus.Text = model.freezeState ? "<span style='color:red'>冻结</span>" : "<span style='color:Black'>正常</span>";
                lttProxyAccount.Text = model.account;
                liProxyValidate.Visible = true;
            }
            else
            {
                // The message says "ID" only when a positive ID was parsed; otherwise it refers to
                // the account.
                DisplayValidateMessage(string.Format("{0}没有查到记录！", userId > 0 ? "ID" : "账号"));
                return false;
            }

            btnProxyUpScore.Visible = true;
            btnProxyDownScore.Visible = true;
            // Both out parameters are overwritten from the found record, so callers get the ID and
            // the account in either lookup mode.
            userId = model.ProxyID;
            account = model.account;
            ObteVel.Model.ProxyInfo belongsProxy = bll.GetModel(model.belongsAgent);
            if (belongsProxy != null)
            {
                ltProxyBelongsProxy.Text = belongsProxy.account;
            }
            else
            {
                ltProxyBelongsProxy.Text = "";
            }
            // The change scale is copied into a hidden field for the page's client side.
            hdChangeScale.Value = SystemSetHelper.GetChangeScale();
            return true;
        }

        /// <summary>
        /// 显示验证返回信息
        /// </summary>
        /// <param name="txt"></param>
        private void DisplayValidateMessage(string txt)
        {
            MessageBox.Show(this.Page, txt);
            // Clearing the input and hiding the transfer buttons means a failed check must be
            // followed by a new successful validation before another transfer.
            txtProxyId.Value = "";
            txtProxyId.Focus();
            btnProxyUpScore.Visible = false;
            btnProxyDownScore.Visible = false;
            liProxyValidate.Visible = false;
        }
        #endregion
    }
}
