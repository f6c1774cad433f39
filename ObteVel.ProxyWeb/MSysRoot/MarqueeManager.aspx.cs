/*
 * Lets a proxy pay for a marquee broadcast. BindData loads the price, interval and cycle-count
 * settings. btnSubmit_Click validates the send count and content and checks the proxy's score
 * against the total price. It then saves the marquee through SendMarquee and pushes it to the game
 * server over a socket. Every outcome is shown in a message box, and success redirects back to
 * this page.
 */
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.Common.BaseConfig;
using ObteVel.Common.DEncrypt;
using ObteVel.Model;
using ObteVel.ProxyWeb.Public;
using System;
using System.Web.UI.HtmlControls;

namespace ObteVel.ProxyWeb.MSysRoot
{
    public partial class MarqueeManager : MobileAdminBase
    {
        private ObteVel.BLL.ProxyInfo bllProxy = new ObteVel.BLL.ProxyInfo();
        /// <summary>
        /// Per-request fields filled by BindData; they start at 0 on each request.
        /// </summary>
        public int sendPrice = 0;
        public int marqueeInterval = 0;
        public int marqueeCycleCount = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindData();
            }
        }


        protected void BindData()
        {
            // If a setting is missing or not an integer, the exception is swallowed and any field
            // not yet assigned stays 0.
            try
            {
                sendPrice = Convert.ToInt32(SystemSetHelper.GetSystemSetInfoForCache("MarqueePrice"));
                txtSendPrice.InnerText = FormatMoney(sendPrice);

                marqueeInterval = Convert.ToInt32(SystemSetHelper.GetSystemSetInfoForCache("MarqueeInterval"));
                marqueeCycleCount = Convert.ToInt32(SystemSetHelper.GetSystemSetInfoForCache("MarqueeCycleCount"));
            }
            catch (Exception)
            {
            }
        }


        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Page_Load skips BindData on postback, so the settings are reloaded here before
                // sendPrice and marqueeCycleCount are used.
                BindData();
                string sendCounts = txtSendCounts.Value;
                string content = txtContent.Value;

                int _sendCounts = 0;
                // Accepts only a positive whole number; empty, decimal, non-numeric, zero and
                // negative values are rejected.
                if (sendCounts == "" || sendCounts.IndexOf(".") > -1 || !int.TryParse(sendCounts, out _sendCounts) || _sendCounts <= 0)
                {
                    MessageBox.Show(this, "发送次数只能为大于0的数字！");
                    return;
                }
                if (string.IsNullOrWhiteSpace(content) || content.Length > 56)
                {
                    MessageBox.Show(this, "消息内容填写错误，字符数必须在 1-56。");
                    return;
                }
                // Cast to long before multiplying so a large count cannot overflow int, e.g. price
                // 500 × 3 sends = 1500, checked against Proxy.score.
                long totalPrice = (long)sendPrice * _sendCounts;
                if (Proxy.score < totalPrice)
                {
                    MessageBox.Show(this, "您的余额不足，发送失败。");
                    return;
                }

                Marquee marquee = new Marquee
                {
                    MType = 0,
                    Content = content,
                    SendCounts = _sendCounts,
                    CreateUserId = this.Proxy.ProxyID,
                    CreateUserAccount = this.Proxy.account,
                    Ip = this.Request.UserHostAddress
                };
                // The marquee is saved before the broadcast, so a socket failure is reported after
                // SendMarquee has already run.
                bllProxy.SendMarquee(marquee);
                SendClientMessage(marquee);  //发送广播消息
                MessageBox.ShowAndRedirect(this, "广告发送成功。", "/MSysRoot/MarqueeManager.aspx");
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "发送失败：" + ex.Message);
            }
        }

        private void SendClientMessage(Marquee marquee)
        {
            try
            {
                //秘钥
                string sendKey = TextEncrypt.EncryptPassword(SystemSetHelper.Get92License() + SystemSetHelper.GetSendSocketIp());
                string ip = SystemSetHelper.GetSocketIp();
                int port = SystemSetHelper.GetSocketPort();

                QPServiceAPI.SocketAPI _sockClient = new QPServiceAPI.SocketAPI(ip, port);

                short marqueeType = 1; //0-游戏内滚动公告，1-大厅滚动广告，-2-信息框提示 
                // The repeat count is SendCounts × marqueeCycleCount cast to short, e.g. 3 × 2 =
                // 6; playback starts one minute from now with the configured interval.
                _sockClient.SockeSendMarquee(0, marqueeType, DateTime.Now.AddMinutes(1), (short)(marquee.SendCounts * marqueeCycleCount), (short)marqueeInterval, marquee.Content, sendKey);
            }
            catch (Exception)
            {
                // Any socket error is replaced by a fixed network message, which the catch in
                // btnSubmit_Click shows to the user.
                throw new Exception("网络连接错误！");
            }
        }
    }
}
