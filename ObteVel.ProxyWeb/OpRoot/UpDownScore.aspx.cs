/*
 * Lets a first-level proxy add score to or remove score from one of its members. First load shows
 * the proxy's own totals from records of Type 0, with online down-score added into the down
 * figure, and pre-fills the member from the uid query string. Each up or down click re-runs
 * ValidateMember, which also checks that the member belongs to this proxy. It then scales the
 * amount, checks the quota for up, and calls the business layer. On result 4, the game server is
 * told of the change over a socket before ShowResultInfo reports the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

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
    public partial class UpDownScore : OpAdminBase
    {
        private QPOtherBaseBll otherBaseBll = new QPOtherBaseBll();

        /// <summary>
        /// These socket and license settings are static. They are read once when the class is
        /// initialized and shared by every request, and this page does not read them again.
        /// </summary>
        protected static string sendSocketId = SystemSetHelper.GetSendSocketIp();
        protected static string license = SystemSetHelper.Get92License();
        protected static string ip = SystemSetHelper.GetSocketIp();
        protected static int port = SystemSetHelper.GetSocketPort();

        [Authentication(UserType = (int)UserType.Proxy, ProxyLevel = (int)ProxyLevel.LevelOne)]
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Cache.SetNoStore();
            int proxyId = Proxy.ProxyID;
            if (!IsPostBack)
            {
                ShowProxyInfo();
            }
        }

        private void ShowProxyInfo()
        {
            BLL.ProxyInfo bllProxy = new BLL.ProxyInfo();
            List<ScoreChangeRecord> list = bllProxy.GetTotalScoreByOperate(Proxy.ProxyID);

            // When no record matches, a new empty ScoreChangeRecord is used, so the sums below
            // never meet null.
            ScoreChangeRecord downScoreInfo = list.Count(l => l.Type == 0 && l.Operate == (byte)OperateType.Down) > 0
                ? list.FirstOrDefault(l => l.Type == 0 && l.Operate == (byte)OperateType.Down)
                : new ScoreChangeRecord();
            ScoreChangeRecord onLineDownScoreInfo = list.Count(l => l.Type == 0 && l.Operate == (byte)OperateType.OnLineDown) > 0
                ? list.FirstOrDefault(l => l.Type == 0 && l.Operate == (byte)OperateType.OnLineDown)
                : new ScoreChangeRecord();
            ScoreChangeRecord upScoreInfo = list.Count(l => l.Type == 0 && l.Operate == (byte)OperateType.Up) > 0
                ? list.FirstOrDefault(l => l.Type == 0 && l.Operate == (byte)OperateType.Up)
                : new ScoreChangeRecord();

            // The down figure sums manual and online down-score; for example, 300 and 200 show as
            // 500.
            ltDownScore.Text = FormatMoney(downScoreInfo.ChangeScore+ onLineDownScoreInfo.ChangeScore);
            ltGoldCoin.Text = FormatMoney(Proxy.score);
            ltUpScore.Text = FormatMoney(upScoreInfo.ChangeScore);
            ltProxyID.Text = Proxy.ProxyID.ToString();

            // Only a numeric uid pre-fills the member box, and it is validated later.
            string userId = Request.QueryString["uid"];
            if (!string.IsNullOrEmpty(userId) && PageValidate.IsNumber(userId))
            {
                txtUserId.Value = userId;
            }
        }

        protected void TransMemberScore(int operateType)
        {
            int userId = 0;
            string account = string.Empty;
            // Re-validation on each click checks ownership again and gives the member's numeric
            // ID.
            if (!ValidateMember(ref userId, ref account))
            {
                return;
            }

            string transScore = txtUserOperateNumber.Value.Trim();
            if (PageValidate.IsNumber(transScore))
            {
                BLL.Members bllMember = new BLL.Members();
                // Example: amount "5" at a scale of 100 becomes 500 for up and -500 for down.
                // checked turns an overflow into an exception.
                long scoreChange = checked((operateType == (int)OperateType.Up ? Convert.ToInt64(transScore) : -Convert.ToInt64(transScore)) * Convert.ToInt64(SystemSetHelper.GetChangeScale()));
                // Only an up transfer is limited by the proxy's quota.
                if (operateType == (int)OperateType.Up && Proxy.QuotaScore < scoreChange)
                {
                    ShowErrorMsg("您的限额余额不足，上分操作失败！");
                    return;
                }
                try
                {
                    int result = bllMember.TransMemberScore(Proxy.ProxyID,
                        userId,
                        scoreChange,
                        Request.UserHostAddress, Proxy.Account);

                    // The game server is notified only when the database transfer returned 4. It
                    // receives the same signed change and a key built as the MD5 of license plus
                    // sendSocketId.
                    if (result == 4)
                    {
                        try
                        {
                            SocketAPI api = new SocketAPI(ip, port);
                            string sendKey = ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(license + sendSocketId);

                            api.SocketUserUpDownScore(Proxy.account, Proxy.password, userId, scoreChange, sendKey, 2);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(Page, ex.Message);
                        }
                    }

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
                    // For up, the short bank deposit is the proxy's; for down, it is the member's.
                    MessageBox.Show(this.Page, operateText + "失败：" + (operateType == (int)OperateType.Up ? "你的" : "对方") + "银行存款不够");
                    break;
                case 4:
                    // On success, Proxy is reassigned from ProxyAuth, and the message is shown
                    // with the page's own URL.
                    Proxy = ProxyAuth.RetryGetOpPermission();
                    MessageBox.ShowAndRedirect(Page, operateText + "操作成功!", Request.RawUrl);
                    break;
                case 11:
                    MessageBox.ShowAndRedirect(Page, operateText + "操作失败，您的限额余额不足!", Request.RawUrl);
                    break;
                // Codes not listed here, including 5, get the unknown-error message with the raw
                // number.
                default:
                    MessageBox.Show(this.Page, string.Format(operateText + "失败：未知错误，返回码 {0} !", result));
                    break;
            }
        }

        protected void btnUserUpScore_Click(object sender, EventArgs e)
        {
            TransMemberScore((int)OperateType.Up);
        }

        protected void btnUserDownScore_Click(object sender, EventArgs e)
        {
            TransMemberScore((int)OperateType.Down);
        }

        protected void btnValidateMember_Click(object sender, EventArgs e)
        {
            int userId = 0;
            string account = string.Empty;
            ValidateMember(ref userId, ref account);
        }

        protected bool ValidateMember(ref int userId, ref string account)
        {
            string member = txtUserId.Value;
            if (string.IsNullOrWhiteSpace(member))
            {
                ShowErrorMsg("请输入会员帐号或会员Id！");
                return false;
            }
            else
            {
                string validateType = ddlValidateType.SelectedValue;
                // The value "0" means lookup by ID; any other value means lookup by account.
                if (validateType == "0")
                {
                    //以Id形式查询
                    if (PageValidate.IsNumber(member))
                    {
                        userId = Convert.ToInt32(member);
                    }
                    else
                    {
                        ShowErrorMsg("请输入正确的会员Id！");
                        return false;
                    }
                }
                else
                {
                    account = member;
                }
                BLL.Members bllMember = new BLL.Members();
                // Both keys are passed: in ID mode the account is empty, and in account mode
                // userId is 0. Only exactly one row counts as found; zero or several rows give the
                // not-found message.
                DataSet dsMember = bllMember.GetModelInfo(userId, account);
                if (dsMember.Tables[0].Rows.Count == 1)
                {
                    object proxyId = dsMember.Tables[0].Rows[0]["ProxyID"];
                    string otherOperator = dsMember.Tables[0].Rows[0]["OtherOperator"].ToString();
                    // A member of another proxy is still accepted when its OtherOperator account
                    // resolves to the current proxy. If OtherOperator is empty or resolves
                    // elsewhere, the member is refused.
                    if (!Convert.ToInt32(proxyId).Equals(Proxy.ProxyID))
                    {
                        if (!string.IsNullOrEmpty(otherOperator))
                        {
                            BLL.ProxyInfo bllProxy = new BLL.ProxyInfo();
                            Model.ProxyInfo proxyInfo = bllProxy.GetModel(otherOperator);
                            if (proxyInfo == null || proxyInfo.ProxyID != Proxy.ProxyID)
                            {
                                ShowErrorMsg("该会员不是你的直属会员，您无权操作！");
                                return false;
                            }
                        }
                        else
                        {
                            ShowErrorMsg("该会员不是你的直属会员，您无权操作！");
                            return false;
                        }
                    }

                    // userId and account are taken from the row, so the caller gets both even
                    // after a lookup by one key.
                    account = dsMember.Tables[0].Rows[0]["UserName"].ToString();
                    userId = Convert.ToInt32(dsMember.Tables[0].Rows[0]["UserID"].ToString());
                    ltMemberAccount.Text = dsMember.Tables[0].Rows[0]["UserName"].ToString();
                    ltMemberBelongsProxy.Text = dsMember.Tables[0].Rows[0]["Proxy"].ToString();
                    ltMemberScore.Text = FormatMoney(dsMember.Tables[0].Rows[0]["BankMoney"]);
                    ltMemberBackScore.Text = FormatMoney(dsMember.Tables[0].Rows[0]["WalletMoney"]);
                    // A Disabled value of "0" shows as normal; any other value shows as login
                    // banned.
                    ltMemberStatus.Text = dsMember.Tables[0].Rows[0]["Disabled"].ToString() == "0" ? "正常" : "禁止登陆";
                    ltRecommendName.Text = dsMember.Tables[0].Rows[0]["RecommendUserName"].ToString();
                    liMemberValidate.Visible = true;
                    btnUserDownScore.Visible = true;
                    btnUserUpScore.Visible = true;
                    // Puts the current change scale into a hidden field on the page.
                    hdChangeScale.Value = SystemSetHelper.GetChangeScale();
                    return true;
                }

                // userId stays 0 in account mode, so the message names the account rather than the
                // ID.
                ShowErrorMsg(string.Format("亲，你输入的会员{0}不存在！", (userId > 0) ? "ID" : "帐号"));
                return false;
            }
        }


        private void ShowErrorMsg(string msg)
        {
            MessageBox.Show(Page, msg);
            liMemberValidate.Visible = false;
            btnUserDownScore.Visible = false;
            btnUserUpScore.Visible = false;
            // Clearing the box and hiding the buttons means the member must be validated again
            // before another transfer.
            txtUserId.Value = "";
            txtUserId.Focus();
        }
    }
}
