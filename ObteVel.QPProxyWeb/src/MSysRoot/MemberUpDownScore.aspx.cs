/*
 * Lets a logged-in proxy look up one of its members and add score to or deduct score from that
 * member's account. On first load the page shows the proxy's own balance and its up/down totals,
 * and it pre-fills a member ID taken from the query string. Each button postback runs
 * ValidateMember first: it loads the member, checks that the member belongs to this proxy and
 * reveals the detail panel and buttons. TransMemberScore then scales the entered amount and passes
 * it to the business layer. On success it notifies the socket server and reloads the page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObteVel.Common;
using ObteVel.Common.DEncrypt;
using ObteVel.Model;
using ObteVel.BLL;
using QPServiceAPI;
using ObteVel.ProxyWeb.Public;
using ProxyInfo = ObteVel.Model.ProxyInfo;
using ScoreChangeRecord = ObteVel.Model.ScoreChangeRecord;

namespace ObteVel.QPProxyWeb.MSysRoot
{
    public partial class MemberUpDownScore : MobileAdminBase
    {
        #region 成员变量
        /// <summary>
        /// Static settings are read once per AppDomain by the static constructor and shared by
        /// every request to this page.
        /// </summary>
        protected static string sendSocketId; //发送socketid
        protected static string license;
        protected static string ip;
        protected static int port;
        #endregion
        private QPOtherBaseBll bll = null;
        #region 初始化
        static MemberUpDownScore()
        {
            sendSocketId = SystemSetHelper.GetSendSocketIp();
            license = SystemSetHelper.Get92License();
            ip = SystemSetHelper.GetSocketIp();
            port = SystemSetHelper.GetSocketPort();
        }
        #endregion

        #region 页面加载
        /// <summary>
        /// The figures are built only on the first GET, so after a postback they stay as they were
        /// rendered until the success redirect reloads the page.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string userid = null;
                //按操作类型统计代理分数
                List<ScoreChangeRecord> scoreList = bllProxy.GetTotalScoreByOperate(Proxy.ProxyID);
                // Only records with Type 0 are used: Operate 1 and 2 both count as down-score and
                // Operate 0 counts as up-score. A missing group falls back to a new, empty record.
                ScoreChangeRecord downScoreInfo = (scoreList.Count > 0 && scoreList.Where(d => d.Type == 0 && d.Operate == 1).Count() > 0) ? scoreList.Where(d => d.Type == 0 && d.Operate == 1).FirstOrDefault() : new ScoreChangeRecord();
                ScoreChangeRecord onLineDownScoreInfo = (scoreList.Count > 0 && scoreList.Where(d => d.Type == 0 && d.Operate == 2).Count() > 0) ? scoreList.Where(d => d.Type == 0 && d.Operate == 2).FirstOrDefault() : new ScoreChangeRecord();
                ScoreChangeRecord upScoreInfo = (scoreList.Count > 0 && scoreList.Where(d => d.Type == 0 && d.Operate == 0).Count() > 0) ? scoreList.Where(d => d.Type == 0 && d.Operate == 0).FirstOrDefault() : new ScoreChangeRecord();

                spProxyId.InnerText = Proxy.ProxyID.ToString();
                if (Request.QueryString != null)
                {
                    userid = Request.QueryString["userid"];
                }
                // A query-string userid is copied into the input only when it is numeric. Other
                // values are ignored.
                if (!string.IsNullOrEmpty(userid) && PageValidate.IsNumber(userid))
                {
                    txtUserId.Value = userid;
                }
                spGoldCoin.InnerText = FormatMoney(Proxy.score);
                spUpScore.InnerText = FormatMoney(upScoreInfo.ChangeScore);
                // The down total adds the Operate 1 and Operate 2 groups together. Unlike the
                // other two spans, it is written without FormatMoney.
                spDownScore.InnerText = (downScoreInfo.ChangeScore + onLineDownScoreInfo.ChangeScore).ToString();
            }
        }
        #endregion
        #region 会员入分、下分实现
        /// <summary>
        /// operateType 0 adds score; any other value deducts it. The member is validated again on
        /// every call because the userid from the earlier Match postback is not kept.
        /// </summary>
        protected void TransMemberScore(int operateType)
        {
            int userid = 0;
            string strScore = string.Empty;
            long score = 0;
            #region  当前页面数据验证和会员信息有效性验证
            // ValidateMember fills userid from the found row. The account it writes into strScore
            // is overwritten by the amount on the next line.
            if (!ValidateMember(ref userid, ref strScore))
                return;
            strScore = txtUserOperateNumber.Value.Trim();
            if (!PageValidate.IsNumber(strScore))
                return;
            BLL.Members bll = new BLL.Members();
            #endregion
            #region 会员入分
            if (operateType == 0)
            {
                score = Convert.ToInt64(strScore);
            }
            #endregion
            #region 会员下分
            else
            {
                score = (-Convert.ToInt64(strScore));
            }
            #endregion
            // The amount is multiplied by the configured change scale. With an amount of 50 and a
            // scale of 100, an up-score gives 5000 and a down-score gives -5000. checked makes an
            // overflowing product throw OverflowException instead of wrapping, and this happens
            // before the try below.
            score = checked(score * Convert.ToInt64(SystemSetHelper.GetChangeScale()));
            try
            {
                int result = bll.TransMemberScore(Proxy.ProxyID, userid, score, Request.UserHostAddress, Proxy.account);
                #region SOCKET SERVER 交互
                // Result 4 is the success code, as ShowResultInfo shows. The socket server is only
                // told about transfers that the business layer accepted.
                if (result == 4)
                {
                    try
                    {
                        SocketAPI api = new SocketAPI(ip, port);
                        // The send key is the MD5 of the license followed by the send socket id,
                        // both taken from the static settings.
                        string sendKey = TextEncrypt.MD5EncryptPassword(license + sendSocketId);
                        api.SocketUserUpDownScore(Proxy.account, Proxy.password, userid, score, sendKey, 2);
                    }
                    catch (Exception ex)
                    {
                        // A socket failure is reported but not rethrown, so ShowResultInfo still
                        // runs and reports the stored transfer as successful.
                        MessageBox.Show(this.Page, ex.Message);
                    }
                }
                #endregion
                ShowResultInfo(result, operateType);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this.Page, ex.Message);
            }
        }

        /// <summary>
        /// 根据会员入分下分结果，给出提示信息
        /// </summary>
        /// <param name="result"></param>
        protected void ShowResultInfo(int result, int operateType)
        {
            // Maps the business-layer result code to a message. Code 4 is the only success case.
            string operate = operateType == 0 ? "入分" : "下分";
            switch (result)
            {
                case 1:
                    MessageBox.Show(this.Page, operate + "操作失败，接收人的钱为NULL");
                    break;
                case 2:
                    MessageBox.Show(this.Page, operate + "失败，您没有当前会员下分权限");
                    return;
                case 3:
                    MessageBox.Show(this.Page, string.Format(operate + "操作失败，{0}未完成", operateType == 0 ? "入分" : "下分"));
                    break;
                case 4:
                    // The proxy info is reloaded so the new balance is picked up. Redirecting to
                    // the same URL then re-runs the non-postback branch of Page_Load, which
                    // refreshes the totals.
                    Proxy = ProxyAuth.RetryGetPermission();
                    MessageBox.ShowAndRedirect(this.Page, operate + "操作成功", Request.RawUrl);
                    break;
                default:
                    MessageBox.Show(this.Page, string.Format(operate + "操作失败，{0}未完成", operateType == 0 ? "入分" : "下分"));
                    break;
            }
        }
        #endregion
        #region [上分] 按钮处理
        protected void btnUserUpScore_Click(object sender, EventArgs e)
        {
            TransMemberScore(0);
        }
        #endregion

        #region [下分] 按钮处理
        protected void btnUserDownScore_Click(object sender, EventArgs e)
        {
            TransMemberScore(1);
        }
        #endregion
        #region  会员匹配按钮 == [匹配]
        /// <summary>
        /// Runs the lookup only for its side effects: filling the detail panel and showing the
        /// buttons. The out values are discarded.
        /// </summary>
        protected void btnValidateMember_Click(object sender, EventArgs e)
        {
            int userId = 0;
            string account = String.Empty;
            ValidateMember(ref userId, ref account);
        }

        #endregion
        #region  验证会员
        /// <summary>
        /// Returns true only when exactly one member row is found and it belongs to the current
        /// proxy. On success userId and account hold the values from that row; on failure
        /// ShowErrorMsg resets the form.
        /// </summary>
        protected bool ValidateMember(ref int userId, ref string account)
        {
            #region  验证
            string sId = txtUserId.Value;
            if (string.IsNullOrWhiteSpace(sId))
            {
                ShowErrorMsg("请先输入会员ID或账号");
                return false;
            }
            string userSearchType = ddlValidateType.SelectedValue;
            // Selector value "0" means the input is a numeric ID. Any other value treats it as an
            // account, with userId left at 0.
            if (userSearchType == "0")
            {
                if (!PageValidate.IsNumber(sId))
                {
                    ShowErrorMsg("会员ID格式不正确");
                    return false;
                }
                userId = Convert.ToInt32(sId);
            }
            else
            {
                account = sId;
            }
            #endregion
            BLL.Members player = new BLL.Members();
            DataSet ds = player.GetModelInfo(userId, account);
            // Zero rows or several rows both count as "not found". The message says "ID" when
            // userId is above 0 and "account" otherwise.
            if (ds.Tables[0].Rows.Count == 1)
            {
                object belongsId = ds.Tables[0].Rows[0]["agent_id"];
                if (Convert.ToInt32(belongsId) == Proxy.ProxyID)
                {
                    account = ds.Tables[0].Rows[0]["account"].ToString();
                }
                else
                {
                    #region 代理归属错误
                    {
                        #region agent_Id 之错误处理
                        string agentId = ds.Tables[0].Rows[0]["agent_id"].ToString();
                        if (string.IsNullOrEmpty(agentId))
                        {
                            ShowErrorMsg("该会员并非当前代理的会员，暂不能进行资金转移");
                            return false;
                        }

                        // When agent_id does not match directly, the proxy record for that
                        // agent_id is loaded and its ProxyID is compared again. The member passes
                        // only if that record resolves to the current proxy.
                        ProxyInfo belongAgent = bllProxy.GetModel(agentId);
                        if (belongAgent == null || belongAgent.ProxyID != Proxy.ProxyID)
                        {
                            ShowErrorMsg("该会员并非当前代理的会员，暂不能进行资金转移");
                            return false;
                        }
                        #endregion
                    }
                    #endregion
                    account = ds.Tables[0].Rows[0]["account"].ToString();
                }
            }
            else
            {
                ShowErrorMsg(string.Format("该会员{0}不存在，或已被删除", userId > 0 ? "ID" : "账号"));
                return false;
            }
            #region  有效的会员
            {
                userId = Convert.ToInt32(ds.Tables[0].Rows[0]["userid"].ToString());
                spMemberAccount.InnerText = ds.Tables[0].Rows[0]["account"].ToString();
                spMemberBelongsProxy.InnerText = ds.Tables[0].Rows[0]["agent_id"].ToString();
                // The member's score is formatted with FormatMoney, the same way as the proxy
                // balance.
                spMemberScore.InnerText = FormatMoney(ds.Tables[0].Rows[0]["score"]);
                spMemberStatus.InnerText = ds.Tables[0].Rows[0]["isActivated"].ToString() == "0" ? "未激活" : "已激活";
                spRecommendName.InnerText = ds.Tables[0].Rows[0]["recommendAccount"].ToString();
                liMemberValidate.Visible = true;
                btnUserDownScore.Visible = true;
            }
            #endregion
            #region [上分] 按钮显示
            {
                btnUserUpScore.Visible = true;
            }
            #endregion
            #region 给兑换比例赋值
            {
                // The scale is copied into a hidden field so the page can use it client-side. The
                // server recomputes it in TransMemberScore and does not read this field back.
                hdChangeScale.Value = SystemSetHelper.GetChangeScale();
            }
            #endregion
            return true;
        }
        #endregion
        #region 私有方法区域
        #region 消息提示
        /// <summary>
        /// 消息提示
        /// </summary>
        /// <param name="sMsg"></param>
        void ShowErrorMsg(string sMsg)
        {
            // Hides the panel and both action buttons and clears the ID box, so after any failed
            // lookup a new search is needed before a transfer.
            MessageBox.Show(this.Page, sMsg);
            liMemberValidate.Visible = false;
            btnUserDownScore.Visible = false;
            btnUserUpScore.Visible = false;
            txtUserId.Value = "";
            txtUserId.Focus();
        }
        #endregion
        #endregion
    }
}
