/*
 * Moves score between the logged-in proxy and one of its members: up-score (operate type 0) passes
 * a positive amount and down-score (1) a negative one. Page_Load shows the proxy's own totals
 * through ShowProxyInfo. The validate button and both transfer buttons go through ValidateMember,
 * which looks up the member, checks ownership and shows the transfer buttons. TransMemberScore
 * then scales the amount and asks BLL.Members to move the bank score. On success it notifies the
 * game server through SocketAPI before ShowResultInfo reports the outcome.
 */
namespace ObteVel.ProxyWeb.SysRoot
{
    using MivaNex;
    using ObteVel.BLL;
    using ObteVel.Common;
    using ObteVel.Common.DEncrypt;
    using ObteVel.Model;
    using ObteVel.Model.Enum;
    using ObteVel.ProxyWeb.Public;
    using QPServiceAPI;
    using System;
    using System.Data;
    using System.Linq;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI;
    using ScoreChangeRecord = ObteVel.Model.ScoreChangeRecord;

    [DGLWebAuth]
    public class UpDownScore : AdminBase
    {
        protected HtmlForm form1;
        protected Literal ltProxyID;
        protected Literal ltGoldCoin;
        protected Literal ltUpScore;
        protected Literal ltDownScore;
        protected DropDownList ddlValidateType;
        protected HtmlInputText txtUserId;
        protected Button btnValidateMember;
        protected HtmlGenericControl liMemberValidate;
        protected Literal ltMemberAccount;
        protected Literal ltMemberBelongsProxy;
        protected Literal ltMemberScore;
        protected Literal ltMemberBackScore;
        protected Literal ltMemberStatus;
        protected Literal ltRecommendName;
        protected HtmlInputText txtUserOperateNumber;
        protected HtmlInputHidden hdChangeScale;
        protected HtmlInputPassword BankPassword;
        protected Button btnUserUpScore;
        protected Button btnUserDownScore;
        /// <summary>
        /// These connection settings are read once, when the class is first used, and every request
        /// shares them.
        /// </summary>
        protected static string sendSocketId = SystemSetHelper.GetSendSocketIp();
        protected static string license = SystemSetHelper.Get92License();
        protected static string ip = SystemSetHelper.GetSocketIp();
        protected static int port = SystemSetHelper.GetSocketPort();

        [Authentication(ProxyLevel=1)]
        protected void Page_Load(object sender, EventArgs e)
        {
            // SetNoStore keeps browsers and caches from storing the page, so balances are not
            // served from a stored copy.
            base.Response.Cache.SetNoStore();
            if (!base.IsPostBack)
            {
                this.ShowProxyInfo();
            }
        }

        private void ShowProxyInfo()
        {
            ScoreChangeRecord downRecord;
            ScoreChangeRecord onlineDownRecord;
            ObteVel.BLL.ProxyInfo bllProxy = new ObteVel.BLL.ProxyInfo();
            // Only Type 0 rows are read: Operate 0 is the up-score total, and Operate 1 and
            // Operate 2 are added together as the down-score total.
            var models = bllProxy.GetTotalScoreByOperate(base.Proxy.ProxyID).ToList();
            int downCount = models.Count(l => (l.Type == 0) && (l.Operate == 1));
            // When no row matches, a new ScoreChangeRecord is used so the sum below can still read
            // ChangeScore.
            if (downCount > 0)
            {
                downRecord = models.FirstOrDefault(l => (l.Type == 0) && (l.Operate == 1));
            }
            else
            {
                downRecord = new ScoreChangeRecord();
            }
            int onlineDownCount = models.Count(l => (l.Type == 0) && (l.Operate == 2));
            if (onlineDownCount > 0)
            {
                onlineDownRecord = models.FirstOrDefault(l => (l.Type == 0) && (l.Operate == 2));
            }
            else
            {
                onlineDownRecord = new ScoreChangeRecord();
            }
            ScoreChangeRecord upRecord = (models.Count(l => (l.Type == 0) && (l.Operate == 0)) > 0) ? models.FirstOrDefault(l => (l.Type == 0) && (l.Operate == 0)) : new ScoreChangeRecord();
            this.ltDownScore.Text = base.FormatMoney(downRecord.ChangeScore + onlineDownRecord.ChangeScore);
            this.ltGoldCoin.Text = base.FormatMoney(base.Proxy.score);
            this.ltUpScore.Text = base.FormatMoney(upRecord.ChangeScore);
            this.ltProxyID.Text = base.Proxy.ProxyID.ToString();
            // A numeric uid query value pre-fills the member box, so a link can open the page
            // ready to validate that member.
            string uid = base.Request.QueryString["uid"];
            if (!string.IsNullOrEmpty(uid) && PageValidate.IsNumber(uid))
            {
                this.txtUserId.Value = uid;
            }
        }

        protected void btnUserDownScore_Click(object sender, EventArgs e)
        {
            this.TransMemberScore(1);
        }

        protected void btnUserUpScore_Click(object sender, EventArgs e)
        {
            this.TransMemberScore(0);
        }

        protected void btnValidateMember_Click(object sender, EventArgs e)
        {
            int userId = 0;
            string account = string.Empty;
            // Only the side effects matter here: on success the member panel and transfer buttons
            // become visible, and the returned ID and account are discarded.
            this.ValidateMember(ref userId, ref account);
        }

        /// <summary>
        /// Besides showing the message, this hides the member panel and both transfer buttons and
        /// clears the input, so the member must be validated again.
        /// </summary>
        private void ShowErrorMsg(string msg)
        {
            MessageBox.Show(base.Page, msg);
            this.liMemberValidate.Visible = false;
            this.btnUserDownScore.Visible = false;
            this.btnUserUpScore.Visible = false;
            this.txtUserId.Value = "";
            this.txtUserId.Focus();
        }

        protected void ShowResultInfo(int result, int operateType)
        {
            string str = (operateType == 0) ? "上分" : "下分";
            // Codes 1 to 3 map to specific failures. BankOperateResult.Success must differ from
            // them for the switch to compile, and every other code falls through to the
            // unknown-error message with its number.
            switch (result)
            {
                case 1:
                    MessageBox.Show(base.Page, str + "失败：接收人的钱为NULL!");
                    return;

                case 2:
                    MessageBox.Show(base.Page, str + "失败：代理ID错误!");
                    return;

                case 3:
                    // For up-score the text blames the caller's own bank balance; for down-score
                    // it blames the member's.
                    MessageBox.Show(base.Page, string.Format(str + "失败：{0}银行存款不够", (operateType == 0) ? "你的" : "对方"));
                    return;

                case (int)BankOperateResult.Success:
                    // base.Proxy is replaced with a fresh RetryGetPermission result before
                    // redirecting to the same URL, so the page shows the new balances.
                    base.Proxy = ProxyAuth.RetryGetPermission();
                    MessageBox.ShowAndRedirect(base.Page, str + "操作成功!", base.Request.RawUrl);
                    return;
            }
            MessageBox.Show(base.Page, string.Format(str + "失败：未知错误，返回码 {0} !", result));
        }

        protected void TransMemberScore(int operateType)
        {
            int userId = 0;
            string account = string.Empty;
            // The member is validated again on every transfer, so the target and ownership come
            // from the database at click time.
            if (this.ValidateMember(ref userId, ref account))
            {
                string sAmountToTrans = this.txtUserOperateNumber.Value.Trim();
                if (PageValidate.IsNumber(sAmountToTrans))
                {
                    BLL.Members members = new BLL.Members();
                    // The sign gives the direction, and the amount is multiplied by the configured
                    // change scale; for example, input 50 with scale 100 gives 5000 for up-score
                    // and -5000 for down-score. Checked arithmetic throws OverflowException
                    // instead of wrapping.
                    long amountToTrans = checked(((operateType == 0) ? Convert.ToInt64(sAmountToTrans) : -Convert.ToInt64(sAmountToTrans)) * Convert.ToInt64(SystemSetHelper.GetChangeScale()));
                    try
                    {
                        int result = members.TransMemberScore(base.Proxy.ProxyID, userId, amountToTrans, base.Request.UserHostAddress, base.Proxy.account);
                        // The game server is notified only after the bank transfer succeeds. A
                        // socket failure shows its own message, nothing here reverses the
                        // transfer, and ShowResultInfo still runs.
                        if (result == (int)BankOperateResult.Success)
                        {
                            try
                            {
                                SocketAPI api = new SocketAPI(ip, port);
                                // The verify string is the MD5 helper applied to the license
                                // followed by the send-socket setting.
                                string verifyStr = TextEncrypt.MD5EncryptPassword(license + sendSocketId);
                                api.SocketUserUpDownScore(base.Proxy.account, base.Proxy.password, userId, amountToTrans, verifyStr, 2);
                            }
                            catch (Exception exception)
                            {
                                MessageBox.Show(base.Page, exception.Message);
                            }
                        }
                        this.ShowResultInfo(result, operateType);
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(base.Page, exception.Message);
                    }
                }
                else
                {
                    this.ShowErrorMsg("金币填写错误！");
                }
            }
        }

        protected bool ValidateMember(ref int userId, ref string account)
        {
            try
            {
                string input = this.txtUserId.Value;
                if (string.IsNullOrWhiteSpace(input))
                {
                    this.ShowErrorMsg("请输入会员帐号或会员Id！");
                    return false;
                }
                string validateType = this.ddlValidateType.SelectedValue;
                // The value "0" in the type list means the input is a numeric user ID. Any other
                // value treats the input as an account name and leaves userId as passed in, which
                // is 0 from both callers.
                if (validateType == "0")
                {
                    if (PageValidate.IsNumber(input))
                    {
                        userId = Convert.ToInt32(input);
                    }
                    else
                    {
                        this.ShowErrorMsg("请输入正确的会员Id！");
                        return false;
                    }
                }
                else
                {
                    account = input;
                }
                BLL.Members members = new BLL.Members();
                DataSet modelInfo = members.GetModelInfo(userId, account);
                // Exactly one row is required; no match or several matches end in the not-found
                // message.
                if ((modelInfo != null) && (modelInfo.Tables[0].Rows.Count == 1))
                {
                    object memberProxyId = modelInfo.Tables[0].Rows[0]["ProxyID"];
                    string otherOperator = modelInfo.Tables[0].Rows[0]["OtherOperator"].ToString();
                    // A member of another proxy is still allowed when its OtherOperator account
                    // resolves to a proxy whose ID is the current one. A blank OtherOperator or an
                    // unknown account is refused.
                    if (Convert.ToInt32(memberProxyId) != base.Proxy.ProxyID)
                    {
                        if (!string.IsNullOrEmpty(otherOperator))
                        {
                            ObteVel.BLL.ProxyInfo bllProxy = new ObteVel.BLL.ProxyInfo();
                            ObteVel.Model.ProxyInfo otherOperatorProxy = bllProxy.GetModel(otherOperator);
                            if (((otherOperatorProxy == null) || (otherOperatorProxy.ProxyID != base.Proxy.ProxyID)))
                            {
                                this.ShowErrorMsg("该会员不是你的直属会员，您无权操作！");
                                return false;
                            }
                        }
                        else
                        {
                            this.ShowErrorMsg("该会员不是你的直属会员，您无权操作！");
                            return false;
                        }
                    }
                    // The ref outputs are overwritten from the row, so a lookup by account also
                    // yields the numeric ID that TransMemberScore needs.
                    account = modelInfo.Tables[0].Rows[0]["UserName"].ToString();
                    userId = Convert.ToInt32(modelInfo.Tables[0].Rows[0]["UserID"].ToString());
                    this.ltMemberAccount.Text = modelInfo.Tables[0].Rows[0]["UserName"].ToString();
                    this.ltMemberBelongsProxy.Text = modelInfo.Tables[0].Rows[0]["Proxy"].ToString();
                    this.ltMemberScore.Text = base.FormatMoney(modelInfo.Tables[0].Rows[0]["BankMoney"]);
                    this.ltMemberBackScore.Text = base.FormatMoney(modelInfo.Tables[0].Rows[0]["WalletMoney"]);
                    this.ltMemberStatus.Text = (modelInfo.Tables[0].Rows[0]["Disabled"].ToString() == "0") ? "正常" : "禁止登陆";
                    this.ltRecommendName.Text = modelInfo.Tables[0].Rows[0]["RecommendUserName"].ToString();
                    this.liMemberValidate.Visible = true;
                    this.btnUserDownScore.Visible = true;
                    this.btnUserUpScore.Visible = true;
                    this.hdChangeScale.Value = SystemSetHelper.GetChangeScale();
                    return true;
                }
                // The wording says ID when userId is positive and account otherwise.
                this.ShowErrorMsg(string.Format("亲，你输入的会员{0}不存在！", (userId > 0) ? "ID" : "帐号"));
                return false;
            }
            catch (Exception exception)
            {
                // Any exception, such as an ID too large for Int32, ends in the same reset as the
                // other validation failures.
                this.ShowErrorMsg(string.Format("未知错误: " + exception.Message, new object[0]));
                return false;
            }
        }
    }
}
