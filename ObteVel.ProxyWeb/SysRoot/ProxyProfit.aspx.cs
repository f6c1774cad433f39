/*
 * Lists the signed-in proxy's sub-proxies for profit handling and sends a bonus to a chosen one.
 * Filtering works as on the proxy list, by ID or account plus lock type, with no parent filter.
 * BindData sizes the pager with a count query and then loads the current page. The bonus button
 * reads the target proxy ID from a posted hidden field and calls SendBonus. It then reports the
 * outcome by result code.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using ObteVel.Common;
using ObteVel.BLL;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.ProxyWeb.SysRoot
{
    public partial class ProxyProfit : AdminBase
    {
        ProxyInfo bllProxy = new ProxyInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                InitParameter();
                BindData();
            }
        }

        #region 初始化参数
        private void InitParameter()
        {

            string _proxyQueryType = string.IsNullOrWhiteSpace(Request.QueryString["ddlProxyQueryType"]) ? "0" : Request.QueryString["ddlProxyQueryType"];
            this.ddlProxyQueryType.SelectedValue = _proxyQueryType;
            this.txtProxyId.Value = Request.QueryString["txtProxyId"];

            // The lock-type default here is "-1".
            string _lockType = string.IsNullOrWhiteSpace(Request.QueryString["ddlLockType"]) ? "-1" : Request.QueryString["ddlLockType"];
            this.ddlLockType.SelectedValue = _lockType;


            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;
        }
        #endregion

        protected void BindData()
        {

            int queryId = 0;
            string queryName = "";

            // ID mode uses the number, 999999999 for non-numeric text, or 0 for empty text.
            // Account mode sends the text with ID -1.
            switch (ddlProxyQueryType.SelectedValue)
            {
                case "0":  //代理商编号
                    if (txtProxyId.Value.Trim() != "" && PageValidate.IsNumber(txtProxyId.Value.Trim()))
                    {
                        queryId = Convert.ToInt32(txtProxyId.Value.Trim());
                    }
                    else if (txtProxyId.Value.Trim() != "" && !PageValidate.IsNumber(txtProxyId.Value.Trim()))
                    {
                        queryId = 999999999;
                        queryName = string.Empty;
                    }
                    break;
                case "1":  //代理商账号
                    queryName = txtProxyId.Value.Trim();
                    queryId = -1;
                    break;

            }

            short lockType = -1;
            // A value that does not parse leaves lockType at 0.
            short.TryParse(ddlLockType.SelectedValue, out lockType);

            // Parent filters are fixed at -1 and null, so only the proxy and lock filters apply.
            int recordCount = Int32.Parse(bllProxy.GetProxyList(Proxy.ProxyID, queryName, queryId, 0, 0, 1,null, lockType, -1, null).Tables[0].Rows[0][0].ToString());

            anpDataPager.RecordCount = recordCount;
            int start = anpDataPager.StartRecordIndex;
            int end = anpDataPager.EndRecordIndex;

            DataSet ds = bllProxy.GetProxyList(Proxy.ProxyID, queryName, queryId, start, end, 0, GetOrderByStr(), lockType, -1, null);

            this.reptDataPager.DataSource = ds;
            this.reptDataPager.DataBind();


        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            this.BindData();
        }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            this.BindData();
        }

        /// <summary>
        /// Sends a bonus from the current proxy to the sub-proxy in the posted hidden field,
        /// recording the client IP.
        /// </summary>
        protected void SendBonus()
        {
            int executeProxyId = Proxy.ProxyID;

            // Read by raw form key rather than through the hfSubProxyId control. A missing key
            // gives null, which Convert.ToInt32 turns into 0. A non-numeric value throws.
            string subProxyId = Request.Form["hfSubProxyId"];
            int result = bllProxy.SendBonus(executeProxyId, Convert.ToInt32(subProxyId), Request.UserHostAddress);
            // Code 0 redirects to the same URL, so the list reloads through a fresh GET. Codes 1
            // and 2 show a message. Any other code shows nothing.
            switch (result)
            {
                case 0:
                    Common.MessageBox.ShowAndRedirect(this.Page, "红利发送成功！", Request.RawUrl);
                    break;
                case 1:
                    Common.MessageBox.Show(this.Page, "未设置用户的分红比例！");
                    break;
                case 2:
                    Common.MessageBox.Show(this.Page, "你的余额不足，请稍后发放！");
                    break;
            }
        }

        protected void btnSendBonus_Click(object sender, EventArgs e)
        {
            SendBonus();
        }
    }
}
