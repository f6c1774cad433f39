/*
 * Lets a logged-in proxy look up one of its players and add or remove that player's score, and
 * shows the proxy's own totals. The static constructor loads connection settings once for every
 * request. On the first load, BindProxyScore fills in the proxy totals. ValidateMember has to pass
 * before TransMemberScore will move any score. The up and down buttons stay visible only while the
 * last check passed, because ShowError hides them again. When a transfer succeeds, a socket call
 * tells the game server about it.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using ObteVel.Model;
using System.Linq;
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.ProxyWeb.Public;
using DEncrypt = ObteVel.Common.DEncrypt;
using ScoreChangeRecord = ObteVel.Model.ScoreChangeRecord;

namespace ObteVel.QPProxyWeb.OpRoot
{
    public partial class UpDownScore : OpAdminBase
    {
        /// <summary>
        /// These four fields are shared by every request to this page. They are read when a
        /// transfer is sent over the socket.
        /// </summary>
        protected static string sendSocketId;            //发送给平台的服务器ID
        protected static string license;                 //协议机密钥
        protected static string ip;                      //Socket地址
        protected static int port;                       //Socket端口

        /// <summary>
        /// Runs once per application domain, so a change to these settings takes effect only after
        /// the application restarts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static UpDownScore()
        {
            sendSocketId = SystemSetHelper.GetSendSocketIp();
            license = SystemSetHelper.Get92License();
            ip = SystemSetHelper.GetSocketIp();
            port = SystemSetHelper.GetSocketPort();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Authentication(ProxyLevel = 1)]
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip this step, so the totals shown only change after the page is loaded
            // again. ShowResultInfo does that with a redirect.
            if (!IsPostBack)
            {
                BindProxyScore();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BindProxyScore()
        {
            //登录代理
            BLL.ProxyInfo bll = new BLL.ProxyInfo();
            var changeRecords = bll.GetTotalScoreByOperate(Proxy.ProxyID);

            // For each Type 0 record, Operate picks the total to use: 1 and 2 are added together
            // for the down total, and 0 gives the up total. Only the first matching record is
            // used. If no record matches, an empty ScoreChangeRecord is used in its place.
            var downScoreInfo =
                changeRecords.Count(d => d.Type == 0 && d.Operate == 1) <= 0
                    ? new ScoreChangeRecord()
                    : changeRecords.FirstOrDefault(d => d.Type == 0 && d.Operate == 1);
            var hasOnLineDownScore = changeRecords.Count(d => d.Type == 0 && d.Operate == 2) > 0;
            var onLineDownScoreInfo = hasOnLineDownScore
                ? changeRecords.FirstOrDefault(d => d.Type == 0 && d.Operate == 2)
                : new ScoreChangeRecord();
            var upScoreInfo =changeRecords.Count(d => d.Type == 0 && d.Operate == 0)<=0
                    ? new ScoreChangeRecord()
                    : changeRecords.FirstOrDefault(d => d.Type == 0 && d.Operate == 0);
            ltDownScore.Text = FormatMoney(downScoreInfo.ChangeScore + onLineDownScoreInfo.ChangeScore);
            ltGoldCoin.Text = FormatMoney(Proxy.score);
            ltUpScore.Text = FormatMoney(upScoreInfo.ChangeScore);
            ltProxyID.Text = Proxy.ProxyID.ToString();
            // A numeric userId in the query string fills in the lookup box. Any other value is
            // ignored, and the player is not checked until the validate button is pressed.
            var userId = Request.QueryString["userId"];
            if (!string.IsNullOrEmpty(userId))
            {
                if (PageValidate.IsNumber(userId))
                    txtUserId.Value = userId;
             }
        }
        /// <summary>
        /// operateType 0 adds score and 1 removes it. The amount is rechecked on the server and
        /// looked up again from the input on every click.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void TransMemberScore(int operateType)
        {
            int userId = 0;
            int result = 0;
            string account = string.Empty;
            //验证用户ID是否存在，是否属于该用户
            if (!ValidateMember(ref userId, ref account))
                return;
            string transScore = txtUserOperateNumber.Value.Trim();
            if (!PageValidate.IsNumber(transScore))
            {
                ShowError("请正确输入订单号");
                return;
            }
            // The input is turned into signed internal units with the configured scale. For
            // example, input "50" with a scale of "100" gives 5000 when adding and -5000 when
            // removing. checked makes an overflowing product throw instead of wrapping around.
            long scoreChange = checked((operateType == 0 ? Convert.ToInt64(transScore) : -Convert.ToInt64(transScore)) * Convert.ToInt64(SystemSetHelper.GetChangeScale()));
            // Only additions are limited by the proxy's quota; removals skip this test.
            if (operateType == 0 && Proxy.QuotaScore < scoreChange)
            {
                ShowError("代理剩余增减分额度过低");
                return;
            }
            BLL.Members bll = new BLL.Members();
            try
            {
                // The result code chooses the message shown in ShowResultInfo, and 4 means
                // success.
                result = bll.TransMemberScore(Proxy.ProxyID, userId, scoreChange, Request.UserHostAddress,Proxy.Account);
                //socket通知玩家增减分成功
                if (result == 4)
                {
                    try
                    {
                        var socket = new QPServiceAPI.SocketAPI(ip, port);
                        // The last argument, 2, is passed exactly as written.
                        socket.SocketUserUpDownScore(Proxy.account, Proxy.password, userId, scoreChange, DEncrypt.TextEncrypt.MD5EncryptPassword(license + sendSocketId), 2);
                    }
                    catch (Exception ex)
                    {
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
        /// <summary>
        /// Turns the result code from TransMemberScore into a message with the operation's name.
        /// Codes that are not listed show the raw number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ShowResultInfo(int result, int operateType)
        {
            string operateName;
            if (operateType == 0)
                operateName = "充值";
            else
                operateName = "提现";
            switch (result)
            {
                case 1:
                    MessageBox.Show(this.Page, operateName + "失败，玩家与操作者不匹配");
                    return;
                case 2:
                    MessageBox.Show(this.Page, operateName + "失败，账户余额不足");
                    return;
                case 3:
                    string str2;
                    if (operateType == 0)
                        str2 = "充值";
                    else
                        str2 = "提现";
                    MessageBox.Show(this.Page, string.Format(operateName + "失败，ID为{0}的玩家不存在", str2));
                    return;
                // The proxy is loaded again so that its new score and quota are used. The redirect
                // then reloads the page and runs BindProxyScore again.
                case 4:
                    Proxy = ProxyAuth.RetryGetOpPermission();
                    MessageBox.ShowAndRedirect(this.Page, operateName + "成功", this.Request.RawUrl);
                    return;
                // Redirects like code 4 does, but does not load the proxy again.
                case 11:
                    MessageBox.ShowAndRedirect(this.Page, operateName + "成功，但是通知大厅在线玩家操作失败", this.Request.RawUrl);
                    return;
                default:
                    MessageBox.Show(this.Page, string.Format(operateName + "失败，错误号：{0}", result));
                    return;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void btnUserUpScore_Click(object sender, EventArgs e)
        {
            TransMemberScore(0);
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void btnUserDownScore_Click(object sender, EventArgs e)
        {
            TransMemberScore(1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void btnValidateMember_Click(object sender, EventArgs e)
        {
            int userId = 0;
            string account = string.Empty;
            // Called only for what it does to the page: it fills in the player details and shows
            // or hides the buttons.
            ValidateMember(ref userId, ref account);
        }
        /// <summary>
        /// Finds one player by numeric ID or by account, depending on the dropdown. It then checks
        /// that the player belongs to the current proxy, either directly or through a spreader
        /// whose ProxyID matches. On success it fills in the player panel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool ValidateMember(ref int userId,ref string account)
        {
            if (string.IsNullOrWhiteSpace(txtUserId.Value))
            {
                ShowError("请输入玩家帐号或ID");
                return false;
            }
            string validateType = ddlValidateType.SelectedValue;
            // When the dropdown value is "0", the input is read as a numeric ID and account stays
            // empty. For any other value, the input is used as the account and userId stays 0.
            if (validateType == "0")
            {
                if (PageValidate.IsNumber(txtUserId.Value))
                {
                    userId = Convert.ToInt32(txtUserId.Value);
                }
                else
                {
                    ShowError("玩家ID格式错误");
                    return false;
                }
            }
            else
                account = txtUserId.Value;
            BLL.Members bll = new BLL.Members();
            DataSet ds = bll.GetModelInfo(userId, account);
            // Both no match and more than one match are rejected.
            if (ds.Tables[0].Rows.Count != 1)
            {
                ShowError(string.Format("请确认输入的玩家{0}是否存在", userId > 0 ? "ID" : "帐号"));
                return false;
            }
            int proxyId = Convert.ToInt32(ds.Tables[0].Rows[0]["ProxyID"]);
            string spreaderId = ds.Tables[0].Rows[0]["SpreaderID"].ToString();
            //judge belongs proxy account
            if (proxyId != Proxy.ProxyID)
            {
                if (string.IsNullOrEmpty(spreaderId))
                {
                    ShowError("玩家归属的推广员与当前登录的代理不匹配");
                    return false;
                }
                BLL.ProxyInfo proxyinfo = new BLL.ProxyInfo();
                var spreader = proxyinfo.GetModel(spreaderId);
                if (spreader == null || spreader.ProxyID != Proxy.ProxyID)
                {
                    ShowError("玩家归属的推广员与当前登录的代理不匹配");
                    return false;
                }
            }
            account = ds.Tables[0].Rows[0]["Account"].ToString();
            userId = Convert.ToInt32(ds.Tables[0].Rows[0]["UserID"].ToString());
            ltMemberAccount.Text = ds.Tables[0].Rows[0]["Account"].ToString();
            ltMemberBelongsProxy.Text = ds.Tables[0].Rows[0]["ProxyAccount"].ToString();
            ltMemberScore.Text = FormatMoney(ds.Tables[0].Rows[0]["Score"]);
            ltMemberBackScore.Text = FormatMoney(ds.Tables[0].Rows[0]["InsureScore"]);
            ltMemberStatus.Text = ds.Tables[0].Rows[0]["LockMachine"].ToString() == "0"?"启用":"禁用";
            ltRecommendName.Text = ds.Tables[0].Rows[0]["spreadNickName"].ToString();
            liMemberValidate.Visible = true;
            btnUserDownScore.Visible = true;
            btnUserUpScore.Visible = true;
            // The scale is passed to the page through a hidden field.
            hdChangeScale.Value = SystemSetHelper.GetChangeScale();
            return true;
        }

        /// <summary>
        /// Shows the message, hides the player panel and both transfer buttons, and clears the
        /// input. Any failure therefore means the player has to be checked again before another
        /// transfer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowError(string message)
        {
            MessageBox.Show(this.Page, message);
            liMemberValidate.Visible = false;
            btnUserDownScore.Visible = false;
            btnUserUpScore.Visible = false;
            txtUserId.Value = "";
            txtUserId.Focus();
        }
   
    }
}
