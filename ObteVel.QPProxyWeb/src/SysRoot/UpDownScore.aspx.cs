/*
 * Lets a logged-in proxy move score to or from one of its members, and shows the proxy's own
 * totals. On the first load, InitCoins fills those totals from grouped score records and can
 * prefill the member box from the userId query value. Every button postback first goes through
 * ValidateMember. It loads the member by ID or account, checks that the member belongs to this
 * proxy either directly or through a parent proxy, and fills the member panel. TransMemberScore
 * then scales the entered amount, records the change through the business layer and, on success,
 * sends it to the game server over a socket; ShowResultInfo turns the returned code into a
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using ObteVel.Common;
using ObteVel.Model;
using ObteVel.BLL;
using QPServiceAPI;
using ObteVel.ProxyWeb.Public;
using ObteVel.Model.Enum;
using ScoreChangeRecord = ObteVel.Model.ScoreChangeRecord;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class UpDownScore : AdminBase
    {
        /// <summary>
        /// These four settings are read once, when the class is first used, and every request then
        /// shares them; a changed setting is only picked up after the application domain restarts.
        /// </summary>
        protected static string sendSocketId = SystemSetHelper.GetSendSocketIp() ;
        protected static string license = SystemSetHelper.Get92License();
        protected static string ip= SystemSetHelper.GetSocketIp();
        protected static int port = SystemSetHelper.GetSocketPort();

        [Authentication(ProxyLevel = 1)]
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first GET fills the totals; button postbacks skip this, and a successful
            // transfer redirects back so this runs again with fresh figures.
            if (!IsPostBack)
            {
                InitCoins();
            }
        }

        /// <summary>
        /// 初始化信息
        /// </summary>
        private void InitCoins()
        {
            //得到总代总共上下分的情况
            BLL.ProxyInfo bProxyInfo = new BLL.ProxyInfo();
            // Records are picked by Type 0 with Operate 1, 2 or 0; when none matches, a new blank
            // ScoreChangeRecord stands in so the sums below still have an object to read.
            List<ScoreChangeRecord> listScore = bProxyInfo.GetTotalScoreByOperate(Proxy.ProxyID);
            //总上分金额
            ScoreChangeRecord model = listScore.Count(d => d.Type == 0 && d.Operate == 1) > 0 ? listScore.FirstOrDefault(d => d.Type == 0 && d.Operate == 1) : new ScoreChangeRecord();
            //总下分金额
            ScoreChangeRecord modelDown = listScore.Count(d => d.Type == 0 && d.Operate == 2) > 0 ? listScore.FirstOrDefault(d => d.Type == 0 && d.Operate == 2) : new ScoreChangeRecord();
            //通过总代操作的金额
            ScoreChangeRecord operateModelUp = listScore.Count(d => d.Type == 0 && d.Operate == 0) > 0 ? listScore.FirstOrDefault(d => d.Type == 0 && d.Operate == 0) : new ScoreChangeRecord();
            // The Operate 1 and Operate 2 records are added into one literal; for example,
            // ChangeScore values of 300 and 120 show as FormatMoney(420).
            this.ltDownScore.Text = FormatMoney(model.ChangeScore + modelDown.ChangeScore);
            this.ltGoldCoin.Text = FormatMoney(Proxy.score);
            this.ltUpScore.Text = FormatMoney(operateModelUp.ChangeScore);
            //验证方式
            string userId = Request.QueryString["userId"];
            // The query value is copied in only when it is numeric, so a link can preselect a
            // member by ID; the validation type dropdown is left as it is.
            if (!string.IsNullOrEmpty(userId) && PageValidate.IsNumber(userId))
            {
                this.txtUserId.Value = userId;
            }
            this.ltProxyID.Text = Proxy.ProxyID.ToString();
        }

        /// <summary>
        /// 给会员上下分数
        /// </summary>
        /// <param name="operateType">上分下分标识 0 上  1 下</param>
        protected void TransMemberScore(int operateType)
        {
            int userId = 0;
            string account = string.Empty;
            // The member is looked up again on every click, so userId and account come from the
            // database row rather than from earlier page state.
            if (ValidateMember(ref userId, ref account))
            {
                string userOperateNum = this.txtUserOperateNumber.Value.Trim();
                // Only numeric input passes. The amount is multiplied by the change scale and
                // negated for a down transfer: input 5 with scale 100 gives 500 up or -500 down.
                // The checked product throws OverflowException rather than wrapping past the long
                // range.
                if (PageValidate.IsNumber(userOperateNum))
                {
                    BLL.Members bMember = new ObteVel.BLL.Members();
                    //上下分数，根据上下分比例而定
                    long operateScore = checked((operateType == 0 ? Convert.ToInt64(userOperateNum) : -Convert.ToInt64(userOperateNum)) * Convert.ToInt64(SystemSetHelper.GetChangeScale()));
                    try
                    {
                        //验证账号合法性（账号是否隶属于某个代理商 即判断账号的proxyid是否为该代理商的proxyid）

                        int result = bMember.TransMemberScore(Proxy.ProxyID, userId, operateScore, Request.UserHostAddress, Proxy.account);
                        // Only Success goes on to the game server, but ShowResultInfo runs in
                        // every case, including when the socket call below threw.
                        if (result == (int)BankOperateResult.Success)
                        {
                            try
                            {
                                //QP server api connect
                                SocketAPI client = new SocketAPI(ip, port);
                                // The key is the MD5 of license followed by sendSocketId;
                                // operateScore keeps its sign, so the server receives the same
                                // signed value that was recorded.
                                string key = ObteVel.Common.DEncrypt.TextEncrypt.MD5EncryptPassword(license + sendSocketId);
                                client.SocketUserUpDownScore(Proxy.account,
                        Proxy.password, userId, operateScore, key, 2);
                            }
                            catch (Exception ex)
                            {
                                // A socket error is only shown; the recorded change stays, and the
                                // result message still follows.
                                MessageBox.Show(this.Page, ex.Message);
                            }
                        }
                        ShowResultInfo(result, operateType);
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the business call and from ShowResultInfo end up here.
                        MessageBox.Show(this.Page, ex.Message);
                    }
                }
                else
                {
                    JsAlert("请输入正确数字");
                }
            }
        }

        /// <summary>
        /// 验证操作结果
        /// </summary>
        /// <param name="result">验证结果</param>
        protected void ShowResultInfo(int result, int operateType)
        {
            string strOperate = operateType == 0 ? "上分" : "下分";
            switch (result)
            {
                case (int)BankOperateResult.BankPasswordError:        //错误的银行密码
                    MessageBox.Show(this.Page, strOperate + "不成功，密钥错误！");
                    break;
                case (int)BankOperateResult.AccountScoreNotEnough: //账户金额不足
                    MessageBox.Show(this.Page, strOperate + "不成功，账户金额不足！");
                    break;
                case (int)BankOperateResult.MemberScoreNotEnough://会员金币不足
                    // For an up transfer the wording blames the account's coins, for a down
                    // transfer the member's.
                    MessageBox.Show(this.Page, string.Format(strOperate + "不成功，{0}金币不足！", operateType == 0 ? "账户" : "会员"));
                    break;
                case (int)BankOperateResult.Success:
                    // Proxy is reloaded so its balance includes the transfer, then the redirect to
                    // the same URL reloads the page as a GET.
                    Proxy = ProxyAuth.RetryGetPermission();
                    MessageBox.ShowAndRedirect(this.Page, strOperate + "成功！", Request.RawUrl);
                    break;
                default:
                    // Any other code is shown as its number.
                    MessageBox.Show(this.Page, string.Format(strOperate + "不成功，错误代码：{0}", result));
                    break;
            }
        }
        //上分
        protected void btnUserUpScore_Click(object sender, EventArgs e)
        {
            // 0 and 1 are the operateType values that TransMemberScore and ShowResultInfo read as
            // up and down.
            TransMemberScore(0);
        }
        //下分
        protected void btnUserDownScore_Click(object sender, EventArgs e)
        {
            TransMemberScore(1);
        }

        protected void btnValidateMember_Click(object sender, EventArgs e)
        {
            int userId = 0;
            string account = string.Empty;

            // The return value is not used here; on success the member panel and both transfer
            // buttons become visible.
            ValidateMember(ref userId, ref account);
        }
        //账户验证码
        protected bool ValidateMember(ref int userId, ref string account)
        {
            string input = this.txtUserId.Value;
            if (string.IsNullOrWhiteSpace(input))
            {
                JsAlert("请输入会员ID或会员账号");
                return false;
            }
            string flag = this.ddlValidateType.SelectedValue;
            // Value "1" means ID mode; in any other mode the input is treated as an account, and
            // userId stays 0 for the lookup.
            if (flag == "1")
            {
                //验证输入合法性
                string id = input;
                if (PageValidate.IsNumber(id))
                {
                    userId = Convert.ToInt32(id);
                }
                else
                {
                    JsAlert("会员ID格式错误");
                    return false;
                }
            }
            else
            {
                account = input;
            }
            BLL.Members bMembers = new ObteVel.BLL.Members();
            var dataSet = bMembers.GetModelInfo(userId, account);
            // Exactly one row is required; zero rows or several rows both fall to the error
            // branch.
            if (dataSet.Tables[0].Rows.Count == 1)
            {
                string proxyIdStr = dataSet.Tables[0].Rows[0]["ParentProxyId"].ToString();
                //获取代理账号所属的总代编号
                if (Convert.ToInt32(dataSet.Tables[0].Rows[0]["ProxyId"]) != Proxy.ProxyID)
                {
                    if (!string.IsNullOrEmpty(proxyIdStr))
                    {
                        BLL.ProxyInfo bProxyInfo = new BLL.ProxyInfo();
                        ObteVel.Model.ProxyInfo proxyModel = bProxyInfo.GetModel(proxyIdStr);
                        if (null == proxyModel || proxyModel.ProxyID != Proxy.ProxyID)
                        {
                            JsAlert("此人非自己推广人员");
                            return false;
                        }
                    }
                    else
                    {
                        JsAlert("此人非自己推广人员");
                        return false;
                    }
                }
                // The ref values are overwritten from the row, so a lookup by account still hands
                // back the numeric userId.
                account = dataSet.Tables[0].Rows[0]["account"].ToString();
                userId = Convert.ToInt32(dataSet.Tables[0].Rows[0]["userId"].ToString());
                // Text fields are HTML-encoded before display; score fields go through FormatMoney
                // instead.
                ltMemberAccount.Text = HttpUtility.HtmlEncode(dataSet.Tables[0].Rows[0]["account"].ToString());
                ltMemberBelongsProxy.Text = HttpUtility.HtmlEncode(dataSet.Tables[0].Rows[0]["ProxyName"].ToString());
                ltMemberScore.Text = FormatMoney(dataSet.Tables[0].Rows[0]["score"]);
                ltMemberBackScore.Text = FormatMoney(dataSet.Tables[0].Rows[0]["backScore"]);
                // Only flag "1" shows as enabled; any other value shows as disabled.
                ltMemberStatus.Text = dataSet.Tables[0].Rows[0]["flag"].ToString() == "1" ? "正常" : "禁用";
                ltRecommendName.Text = HttpUtility.HtmlEncode(dataSet.Tables[0].Rows[0]["recommendName"].ToString());
                liMemberValidate.Visible = true;
                btnUserDownScore.Visible = true; //验证成功 允许下分
                btnUserUpScore.Visible = true;
                // The scale is put in a hidden field so the page holds the same multiplier that
                // TransMemberScore applies.
                hdChangeScale.Value = SystemSetHelper.GetChangeScale();  //上下分比例
                return true;
            }
            else
            {
                // userId is above 0 only in ID mode, so the message names the field the user
                // filled in.
                JsAlert(string.Format("{0}错误", userId > 0 ? "会员ID" : "会员账号"));
                return false;
            }
        }
        /// <summary>
        /// Every validation failure comes through here, so the member panel and the transfer
        /// buttons are hidden again and the input box is cleared.
        /// </summary>
        private void JsAlert(string msg)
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
