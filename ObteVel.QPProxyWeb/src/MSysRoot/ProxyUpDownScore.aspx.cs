/*
 * A mobile admin page lets the logged-in proxy look up another proxy below it and move score to or
 * from that proxy. On first load, InitPage fills the header with the caller's ID, its current
 * score and its totals of score put in and taken out. The validate button and both transfer
 * buttons all go through ValidateProxy. It reads the target from txtProxyId and ddlValidateType,
 * rejects a missing target, one not below the caller, or the caller itself, then shows the
 * target's details and reveals the transfer buttons. ShowInfo hides those buttons again on any
 * failure, and TransProxyScore sends a scaled, signed amount to the business layer and passes the
 * returned code to ShowResultInfo.
 */
using ObteVel.BLL;
using ObteVel.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.HtmlControls;
using ObteVel.ProxyWeb.Public;


namespace ObteVel.QPProxyWeb.MSysRoot
{
    public partial class ProxyUpDownScore : MobileAdminBase
    {
        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The summary is filled only on the first request, so a button postback does not
            // reload these figures on that same request.
            if (!IsPostBack)
            {
                InitPage();
            }
        }

        /// <summary>
        /// 初始化页面基本数据
        /// </summary>
        private void InitPage()
        {
            List<ObteVel.Model.ScoreChangeRecord> scoreChangeList = new List<ObteVel.Model.ScoreChangeRecord>();
            ObteVel.Model.ScoreChangeRecord scoreChangeDown = new ObteVel.Model.ScoreChangeRecord();
            ObteVel.Model.ScoreChangeRecord scoreChangeUp = new ObteVel.Model.ScoreChangeRecord();

            // Only records with Type 1 are used: Operate 1 gives the total taken out and Operate 0
            // the total put in, matching the 0/1 operateType convention of TransProxyScore.
            scoreChangeList = this.bllProxy.GetTotalScoreByOperate(Proxy.ProxyID);

            // When no record matches, the empty record created above stays in place, so its unset
            // ChangeScore is what gets formatted.
            if (scoreChangeList.Count(c => c.Type == 1 && c.Operate == 1) > 0)
            {
                scoreChangeDown = scoreChangeList.Where(c => c.Type == 1 && c.Operate == 1).FirstOrDefault();
            }

            if (scoreChangeList.Count(c => c.Type == 1 && c.Operate == 0) > 0)
            {
                scoreChangeUp = scoreChangeList.Where(c => c.Type == 1 && c.Operate == 0).FirstOrDefault();
            }

            spDownScore.InnerText = FormatMoney(scoreChangeDown.ChangeScore);
            spGoldCoin.InnerText = FormatMoney(Proxy.score);
            spUpScore.InnerText = FormatMoney(scoreChangeUp.ChangeScore);

            spProxyId.InnerText = Proxy.ProxyID.ToString();

            // A numeric proxyindex in the query string only pre-fills the lookup box; it does not
            // run validation.
            string proxyindex = Request.QueryString["proxyindex"];
            if (!string.IsNullOrEmpty(proxyindex) && PageValidate.IsNumber(proxyindex))
            {
                this.txtProxyId.Value = proxyindex;
            }

        }

        /// <summary>
        /// 代理转账接口
        /// </summary>
        /// <param name="operateType">手工存入0， 手工取出 1</param>
        protected void TransProxyScore(int operateType)
        {
            int userId = 0;
            string account = string.Empty;
            //操作结果
            int result = 0;
            string proxyScoreAdd = "";
            string proxyScoreReduce = "";

            // The target is looked up again from the current form values on every transfer, so the
            // proxy that receives the change is whatever txtProxyId holds now; on failure ShowInfo
            // has already shown a message.
            if (ValidateProxy(ref userId, ref account))
            {
                string strScore = this.txtProxyOperateNumber.Value.Trim();
                // A non-numeric amount returns without any message and leaves the target's details
                // on screen.
                if (!PageValidate.IsNumber(strScore))
                {
                    return;
                }
                // Both strings hold the same amount; operateType alone picks which one is used and
                // so sets the sign.
                proxyScoreAdd = strScore;
                proxyScoreReduce = strScore;
            }
            else
            {              
                return;
            }

            ObteVel.BLL.ProxyInfo bllProxyInfo = new ObteVel.BLL.ProxyInfo();

            try
            {
                // For example, amount "50" with a change scale of "100" and operateType 1 gives
                // -50 * 100 = -5000; checked turns overflow into an OverflowException, and that,
                // like a failed Convert.ToInt64, is caught below.
                long changeScore = checked(((operateType == 0) ? Convert.ToInt64(proxyScoreAdd) : -Convert.ToInt64(proxyScoreReduce)) * Convert.ToInt64(SystemSetHelper.GetChangeScale()));

                // The caller's ID, the target ID, the signed score, the client IP and the caller's
                // account are passed on; the returned int is a status code.
                result = bllProxyInfo.TransProxyScore(Proxy.ProxyID, userId, changeScore, Request.UserHostAddress
                    , Proxy.account);//用户分

                //打印出操作结果
                ShowResultInfo(result, operateType);
            }
            catch (Exception ex)
            {
                // Any exception's text is shown to the user as is.
                MessageBox.Show(this.Page, ex.Message);
            }
        }

        /// <summary>
        /// 打印返回结果
        /// </summary>
        /// <param name="result">操作结果</param>
        /// <param name="operateType">操作类型，转分0，扣分1</param>
        protected void ShowResultInfo(int result, int operateType)
        {
            // operateType 0 labels the action as a transfer in; any other value labels it as a
            // deduction.
            string message = (operateType == 0) ? "转分" : "扣分";

            // Code 1 is success and 2 to 5 have their own messages; any other code is appended to
            // a generic failure text, so result 7 on a deduction shows the number 7 in the
            // message.
            switch (result)
            {
                case 1:
                    MessageBox.Show(this.Page, message + "成功！");
                    break;
                case 5:
                    message += "失败，目前入款正忙，请稍后再试！";
                    MessageBox.Show(this.Page, message);
                    break;
                case 2://代理密保验证失败
                    MessageBox.Show(this.Page, message + "密保验证失败,请联系上级代理处理！");
                    break;
                case 3: //验证码错误
                    MessageBox.Show(this.Page, message + "验证码错误或过期，请重新输入验证码！");
                    break;
                case 4: //代理登陆状态失效
                    // Permissions are fetched again, then the page redirects to Request.RawUrl, so
                    // it reloads with its query string intact.
                    Proxy = ProxyAuth.RetryGetPermission();
                    MessageBox.ShowAndRedirect(this.Page, message + "失败，代理登录状态失效，请重新登陆！", Request.RawUrl);
                    break;
                default:
                    MessageBox.Show(this.Page, string.Format(message + "失败{0}，请稍后再试！", result));
                    break;
            }
        }

        /// <summary>
        /// 代理转分按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnProxyUpScore_Click(object sender, EventArgs e)
        {
            this.TransProxyScore(0);//转入
            
        }

        /// <summary>
        /// 代理扣分
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnProxyDownScore_Click(object sender, EventArgs e)
        {
            this.TransProxyScore(1);//转出
        }

        /// <summary>
        /// 验证代理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnValidateProxy_Click(object sender, EventArgs e)
        {
            int userId = 0;
            string account = string.Empty;

            this.ValidateProxy(ref userId, ref account);
        }

        /// <summary>
        /// 验证代理
        /// </summary>
        /// <param name="userId"></param>
        protected bool ValidateProxy(ref int userId, ref string account)
        {
            int userIdOrProxyCode;
            ObteVel.Model.ProxyInfo proxyInfo;
            // account begins as the raw box text and is replaced with the found proxy's account at
            // the end.
            account = this.txtProxyId.Value;

            if (string.IsNullOrWhiteSpace(account))
            {
                ShowInfo("请输入代理账号！");
                return false;
            }

            //取出用户输入的数据
            string strSearchType = this.ddlValidateType.SelectedValue;

            // In "userId" mode the text must be numeric and is looked up as an int ID; any other
            // selection looks it up as an account string.
            if (strSearchType == "userId")
            {
                if (!PageValidate.IsNumber(account))
                {
                    ShowInfo(string.Format("请检查“{0}”是否输入正确！", "代理账号"));
                    return false;
                }

                userIdOrProxyCode = Convert.ToInt32(account);
                userId = userIdOrProxyCode;
                proxyInfo = this.bllProxy.GetModel(userIdOrProxyCode);

            }
            else//account
            {
                proxyInfo = this.bllProxy.GetModel(account);
            }

            //只能查看本级及下级代理
            if (proxyInfo == null || !this.bllProxy.IsLowerProxy(this.Proxy.ProxyID, proxyInfo.ProxyID))
            {
                ShowInfo("查询的代理不存在！");
                return false;
            }
            else
            {
                // Reaching here means IsLowerProxy accepted the target; a match on the caller's
                // own ID is still rejected, so score never moves to the caller itself.
                if (proxyInfo.ProxyID == this.Proxy.ProxyID)
                {
                    ShowInfo("转分操作不支持对自己进行操作！");
                    return false;
                }
                else
                {
                    this.ltProxyScore.Text = FormatMoney(proxyInfo.score);
                }
            }

            /**
             * 获取用户的上下级

             * */
            ObteVel.Model.ProxyInfo belongsProxy = this.bllProxy.GetModel(proxyInfo.belongsAgent);

            // The target's parent is looked up through belongsAgent, and its account is shown, or
            // nothing when none is found.
            if (belongsProxy != null)
            {
                this.ltProxyBelongsProxy.Text = belongsProxy.account;
            }
            else
            {
                this.ltProxyBelongsProxy.Text = "";
            }


            // A frozen target is shown as such but still passes validation.
            this.ltProxyStatus.Text = proxyInfo.freezeState ? "冻结" : "正常";

            this.lttProxyAccount.Text = proxyInfo.account;

            //显示账户积分
            this.liProxyValidate.Visible = true;
            this.btnProxyUpScore.Visible = true;
            this.btnProxyDownScore.Visible = true;

            // Both ref values are overwritten from the found record, so in account mode userId is
            // set only here.
            userId = proxyInfo.ProxyID;
            account = proxyInfo.account;
            // The hidden field carries the same change scale that TransProxyScore multiplies by.
            hdChangeScale.Value = SystemSetHelper.GetChangeScale();
            return true;
        }

        /// <summary>
        /// 拼显示信息
        /// </summary>
        /// <param name="message"></param>
        private void ShowInfo(string message)
        {           
            MessageBox.Show(this.Page, message);
            // Besides showing the message, a failure hides the details and both transfer buttons
            // and clears the box, so no transfer can be sent until a later lookup succeeds.
            this.liProxyValidate.Visible = false;
            this.txtProxyId.Value = "";
            this.txtProxyId.Focus();

            this.btnProxyUpScore.Visible = false;
            this.btnProxyDownScore.Visible = false;            
        }
    }
}
