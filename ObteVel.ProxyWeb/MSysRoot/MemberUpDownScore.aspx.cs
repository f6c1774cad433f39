/*
 * Lets a signed-in proxy look up one of its members by ID or account and move score to or from
 * that member. On first load it shows the proxy's id, balance and up/down totals, and may prefill
 * the lookup box from the uid query value. Each transfer button reruns ValidateMember before
 * TransMemberScore sends a signed, scaled amount to the Members business layer. On result 4 the
 * change is also pushed over a socket, and ShowResultInfo turns every result code into a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI.HtmlControls;

namespace ObteVel.ProxyWeb.MSysRoot
{
    using Common;
    using BLL;
    using Model;
    using Common.DEncrypt;
    using ObteVel.ProxyWeb.Public;
    using QPServiceAPI;
    using ScoreChangeRecord = ObteVel.Model.ScoreChangeRecord;

    public partial class MemberUpDownScore : MobileAdminBase
    {
        /// <summary>
        /// These are read once, when the type is first initialized, and every request shares them;
        /// they are used only for the socket call after a successful member transfer.
        /// </summary>
        protected static string sendSocketId = SystemSetHelper.GetSendSocketIp();
        protected static string license = SystemSetHelper.Get92License();
        protected static string ip = SystemSetHelper.GetSocketIp();
        protected static int port = SystemSetHelper.GetSocketPort();


        QPOtherBaseBll otherBaseBll = new QPOtherBaseBll();

        [Authentication(ProxyLevel = 1)]
        protected void Page_Load(object sender, EventArgs e)
        {
            // Sets Cache-Control no-store so a browser does not reuse an old copy of the page
            // showing stale balances.
            Response.Cache.SetNoStore();
            if (!IsPostBack)
            {
                ShowProxyInfo();
            }
        }

        private void ShowProxyInfo()
        {
            BLL.ProxyInfo proxyBll = new BLL.ProxyInfo();
            // Totals come grouped by Type and Operate, and this page reads only Type 0 rows.
            // Operate 0 is shown as up score, and Operate 1 and 2 are added together as down
            // score. When no row matches, an empty ScoreChangeRecord is used so the ChangeScore
            // reads below do not hit null.
            List<ScoreChangeRecord> scoreList = proxyBll.GetTotalScoreByOperate(Proxy.ProxyID);

            ScoreChangeRecord downScoreInfo = scoreList.Count(l => l.Type == 0 && l.Operate == 1) > 0 ? scoreList.Where(l => l.Type == 0 && l.Operate == 1).FirstOrDefault() : new ScoreChangeRecord();
            ScoreChangeRecord onLineDownScoreInfo = scoreList.Count(l => l.Type == 0 && l.Operate == 2) > 0 ? scoreList.Where(l => l.Type == 0 && l.Operate == 2).FirstOrDefault() : new ScoreChangeRecord();
            ScoreChangeRecord upScoreInfo = scoreList.Count(l => l.Type == 0 && l.Operate == 0) > 0 ? scoreList.Where(l => l.Type == 0 && l.Operate == 0).FirstOrDefault() : new ScoreChangeRecord();

            spProxyId.InnerText = Proxy.ProxyID.ToString();
            spGoldCoin.InnerText = FormatMoney(Proxy.score);
            spUpScore.InnerText = FormatMoney(upScoreInfo.ChangeScore);
            spDownScore.InnerText = (downScoreInfo.ChangeScore + onLineDownScoreInfo.ChangeScore).ToString();

            // The uid query value only fills the lookup box, and only when it is non-empty and
            // passes PageValidate.IsNumber; nothing is looked up until a button is clicked.
            string uid = Request.QueryString["uid"];
            if (!string.IsNullOrEmpty(uid) && PageValidate.IsNumber(uid))
            {
                txtUserId.Value = uid;
            }
        }

        /// <summary>
        /// operateType 0 adds score to the member and 1 takes it away. The member is validated
        /// again on every click, so the ownership check guards each transfer and not just the
        /// earlier lookup. An amount that fails PageValidate.IsNumber ends the method with no
        /// message.
        /// </summary>
        protected void TransMemberScore(int operateType)
        {
            int userId = 0;
            string account = string.Empty;
            if (!ValidateMember(ref userId, ref account))
            {
                return;
            }
            string userOperateNumber = txtUserOperateNumber.Value.Trim();
            if (PageValidate.IsNumber(userOperateNumber))
            {
                BLL.Members membersBll = new BLL.Members();
                // The amount is negated for a down score and multiplied by the configured change
                // scale, so with a scale of 100, entering 5 for a down score gives -500. The
                // checked block throws OverflowException when the product leaves the long range,
                // and this line sits outside the try below.
                long operateNumber = checked(((operateType == 0) ? Convert.ToInt64(userOperateNumber) : -Convert.ToInt64(userOperateNumber)) * Convert.ToInt64(SystemSetHelper.GetChangeScale()));
                try
                {
                    int result = membersBll.TransMemberScore(Proxy.ProxyID, userId, operateNumber, Request.UserHostAddress, Proxy.account);

                    // Result 4 is the success code, and only then is the game server told of the
                    // change through SocketAPI. The key is an MD5 hash of the license followed by
                    // the send socket id.
                    if (result == 4)
                    {
                        try
                        {
                            QPServiceAPI.SocketAPI api = new QPServiceAPI.SocketAPI(ip, port);
                            string sendKey = TextEncrypt.MD5EncryptPassword(license + sendSocketId);
                            api.SocketUserUpDownScore(Proxy.account, Proxy.password, userId, operateNumber, sendKey, 2);
                        }
                        catch (Exception ex)
                        {
                            // A socket failure only shows its message; ShowResultInfo still runs
                            // afterwards.
                            MessageBox.Show(this.Page, ex.Message);
                        }
                    }

                    ShowResultInfo(result, operateType);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this.Page, ex.Message);
                }
            }
        }

        /// <summary>
        /// Code 1 reports missing recipient money and 2 a wrong proxy id. Code 3 and every unlisted
        /// code give the insufficient-bank message, which names your bank for an up score and the
        /// member's bank for a down score.
        /// </summary>
        protected void ShowResultInfo(int result, int operateType)
        {
            string operateMsg = operateType == 0 ? "上分" : "下分";
            switch (result)
            {
                case 1:
                    MessageBox.Show(this.Page, operateMsg + "失败：接收人的钱为NULL");
                    break;
                case 2:
                    MessageBox.Show(this.Page, operateMsg + "失败：代理ID错误!");
                    break;
                case 3:
                    MessageBox.Show(this.Page, string.Format(operateMsg + "失败：{0}银行存款不够", operateType == 0 ? "你的" : "对方"));
                    break;
                case 4:
                    // On success the signed-in proxy is reloaded so its balance is current. The
                    // redirect to the same URL then causes a fresh first load that reruns
                    // ShowProxyInfo.
                    Proxy = ProxyAuth.RetryGetPermission();
                    MessageBox.ShowAndRedirect(this.Page, operateMsg + "操作成功!", Request.RawUrl);
                    break;
                default:
                    MessageBox.Show(this.Page, string.Format(operateMsg + "失败：{0}银行存款不够", operateType == 0 ? "你的" : "对方"));
                    break;
            }
        }

        protected void btnUserUpScore_Click(object sender, EventArgs e)
        {
            TransMemberScore(0);
        }

        protected void btnUserDownScore_Click(object sender, EventArgs e)
        {
            TransMemberScore(1);
        }

        protected void btnValidateMember_Click(object sender, EventArgs e)
        {
            int userId = 0;
            string account = string.Empty;
            ValidateMember(ref userId, ref account);
        }

        /// <summary>
        /// Drop-down value "0" means lookup by ID and anything else means lookup by account. The
        /// method returns true only when exactly one row comes back and the member belongs to the
        /// signed-in proxy. In that case both ref values are overwritten with the stored UserID and
        /// UserName, and the panel and buttons are shown.
        /// </summary>
        protected bool ValidateMember(ref int userId, ref string account)
        {
            string userQueryValue = txtUserId.Value;

            if (string.IsNullOrWhiteSpace(userQueryValue))
            {
                ShowErrorMsg("请输入会员帐号或会员Id！");
                return false;
            }

            string validateType = ddlValidateType.SelectedValue;

            if (validateType == "0")
            {
                if (PageValidate.IsNumber(userQueryValue))
                {
                    userId = Convert.ToInt32(userQueryValue);
                }
                else
                {
                    ShowErrorMsg("请输入正确的会员Id！");
                    return false;
                }
            }
            else
            {
                account = userQueryValue;
            }

            // In ID mode account stays empty, and in account mode userId stays 0; GetModelInfo
            // receives both.
            BLL.Members memberBll = new BLL.Members();
            var ds = memberBll.GetModelInfo(userId, account);

            if (ds.Tables[0].Rows.Count == 1)
            {
                var proxyId = ds.Tables[0].Rows[0]["ProxyID"];
                string otherOperator = ds.Tables[0].Rows[0]["OtherOperator"].ToString();

                // A member of another proxy is still allowed when its OtherOperator names an
                // account whose proxy is the signed-in one. An empty OtherOperator, an unknown
                // account or a different proxy are all refused.
                if (Convert.ToInt32(proxyId) != Proxy.ProxyID)
                {
                    if (!string.IsNullOrEmpty(otherOperator))
                    {
                        BLL.ProxyInfo proxyInfoBLL = new BLL.ProxyInfo();
                        Model.ProxyInfo operatorProxy = proxyInfoBLL.GetModel(otherOperator);
                        if (operatorProxy == null || operatorProxy.ProxyID != Proxy.ProxyID)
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

                account = ds.Tables[0].Rows[0]["UserName"].ToString();
                userId = Convert.ToInt32(ds.Tables[0].Rows[0]["UserID"].ToString());

                spMemberAccount.InnerText = ds.Tables[0].Rows[0]["UserName"].ToString();
                spMemberBelongsProxy.InnerText = ds.Tables[0].Rows[0]["Proxy"].ToString();
                spMemberScore.InnerText = FormatMoney(ds.Tables[0].Rows[0]["BankMoney"]);
                spMemberStatus.InnerText = ds.Tables[0].Rows[0]["Disabled"].ToString() == "0" ? "正常" : "禁止登陆";
                spRecommendName.InnerText = ds.Tables[0].Rows[0]["RecommendUserName"].ToString();

                liMemberValidate.Visible = true;
                btnUserDownScore.Visible = true;
                btnUserUpScore.Visible = true;

                hdChangeScale.Value = SystemSetHelper.GetChangeScale();
                return true;
            }
            else
            {
                ShowErrorMsg(string.Format("亲，你输入的会员{0}不存在！", userId > 0 ? "ID" : "帐号")); ;
                return false;
            }
        }

        /// <summary>
        /// Besides the message, this hides the member panel and both transfer buttons, and clears
        /// and focuses the lookup box.
        /// </summary>
        private void ShowErrorMsg(string msg)
        {
            MessageBox.Show(this.Page, msg);
            liMemberValidate.Visible = false;
            btnUserDownScore.Visible = false;
            btnUserUpScore.Visible = false;
            txtUserId.Value = "";
            txtUserId.Focus();
        }
    }
}
