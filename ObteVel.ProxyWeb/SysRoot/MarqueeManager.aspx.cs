/*
 * Lets the logged-in proxy buy a scrolling marquee message. BindData reads the price, interval and
 * cycle count from cached system settings into public fields. The submit handler validates the
 * form and checks the total cost against the proxy's score. It then saves the marquee through the
 * ProxyInfo business layer and pushes it to the game socket server. Because fields start at 0 on
 * every request, BtnSubmit_Click must call BindData before cost is computed and before
 * SendClientMessage reads marqueeInterval and marqueeCycleCount.
 */
namespace ObteVel.ProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using ObteVel.Common;
    using ObteVel.Common.DEncrypt;
    using ObteVel.Model;
    using ObteVel.ProxyWeb.Public;
    using QPServiceAPI;
    using System;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class MarqueeManager : AdminBase
    {
        private ObteVel.BLL.ProxyInfo bllProxy = new ObteVel.BLL.ProxyInfo();
        protected HtmlForm form1;
        protected HtmlHead Head1;
        protected Button btnSubmit;
        protected HtmlInputHidden hdTextColor1;
        public int marqueeCycleCount = 0;
        public int marqueeInterval = 0;
        public int sendPrice = 0;
        protected HtmlGenericControl txtSendPrice;
        protected HtmlInputText txtSendCounts;
        protected HtmlInputText txtContent;

        protected void BindData()
        {
            // The empty catch swallows any lookup or conversion failure. Fields not yet assigned
            // keep their value, which is 0 on a new page instance, so a bad MarqueePrice setting
            // leaves all three at 0.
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

        protected void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Values set on the initial GET are not kept across the postback, so the settings
                // are read again here.
                this.BindData();
                string countText = txtSendCounts.Value;
                string content = txtContent.Value;
                int sendCounts = 0;
                // Accepts only a non-empty, dot-free integer from 1 to 15: "3" passes, while
                // "3.0", "0" and "16" are rejected. The "> 15" test sits outside the negation and
                // sees the value TryParse wrote.
                if (!(!(countText == "") && (countText.IndexOf(".") <= -1) && (int.TryParse(countText, out sendCounts) && (sendCounts >= 1))) || (sendCounts > 15))
                {
                    MessageBox.Show(this, "发送次数只能为1-15之间的数字！");
                }
                else if (string.IsNullOrWhiteSpace(content) || (content.Length > 40))
                {
                    // The content check applies to the raw value: whitespace-only text fails, and
                    // 40 characters is the upper bound.
                    MessageBox.Show(this, "消息内容填写错误，消息长度必须在1-40之间。");
                }
                else
                {
                    // Example: a MarqueePrice of 100 and 3 sends costs 300, which Proxy.score must
                    // cover.
                    int totalPrice = sendPrice * sendCounts;
                    if (Proxy.score < totalPrice)
                    {
                        MessageBox.Show(this, "您的余额不足，发送失败。");
                    }
                    else
                    {
                        Marquee marquee = new Marquee {
                            MType = 0,
                            Content = content,
                            SendCounts = sendCounts,
                            CreateUserId = Proxy.ProxyID,
                            CreateUserAccount = Proxy.account,
                            Ip = base.Request.UserHostAddress
                        };
                        // The record is stored before the socket push. If SendClientMessage then
                        // throws, the outer catch shows its network error even though SendMarquee
                        // has already run.
                        this.bllProxy.SendMarquee(marquee);
                        this.SendClientMessage(marquee);
                        MessageBox.ShowAndRedirect(this, "广告发送成功。", "/SysRoot/MarqueeManager.aspx");
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, "发送失败：" + exception.Message);
            }
        }

        /// <summary>
        /// Builds the coloured message text and the key, then sends one marquee command to the
        /// configured socket host and port.
        /// </summary>
        private void SendClientMessage(Marquee marquee)
        {
            try
            {
                // An empty hidden colour defaults to 000000. A three-character value is widened by
                // doubling each character, so "f0a" becomes "ff00aa".
                string color = string.IsNullOrWhiteSpace(this.hdTextColor1.Value) ? "000000" : this.hdTextColor1.Value;
                if (color.Length == 3)
                {
                    StringBuilder builder = new StringBuilder();
                    foreach (char ch in color)
                    {
                        builder.AppendFormat("{0}{0}", ch);
                    }
                    color = builder.ToString();
                }
                string content = string.Empty;
                if (!string.IsNullOrWhiteSpace(marquee.Content))
                {
                    // The text is wrapped as [colour]content[-]. Blank content is sent as an empty
                    // string.
                    content = $"[{color}]{marquee.Content}[-]";
                }
                // The key is derived by TextEncrypt.EncryptPassword from the license text joined
                // with the send-socket IP.
                string key = TextEncrypt.EncryptPassword(SystemSetHelper.Get92License() + SystemSetHelper.GetSendSocketIp());
                string socketIp = SystemSetHelper.GetSocketIp();
                int socketPort = SystemSetHelper.GetSocketPort();
                SocketAPI api = new SocketAPI(socketIp, socketPort);
                short rightOption = 1;
                // The repeat count is the purchased sends times the cycle setting, cast to short
                // (for example, 3 × 2 = 6). The time argument is one minute from now.
                api.SockeSendMarquee(0, rightOption, DateTime.Now.AddMinutes(1.0), (short) (marquee.SendCounts * marqueeCycleCount), (short) marqueeInterval, content, key);
            }
            catch (Exception)
            {
                // Every failure here, setting lookups included, is replaced by a generic network
                // error and the original exception is dropped.
                throw new Exception("网络连接错误！");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                // Only the first GET fills the displayed price; postbacks reload settings inside
                // the click handler.
                this.BindData();
            }
        }
    }
}
