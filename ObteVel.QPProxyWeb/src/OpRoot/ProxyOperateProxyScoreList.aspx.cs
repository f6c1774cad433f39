/*
 * Shows a paged list of operator score records for a proxy that must sit below the signed-in
 * proxy. On first load, Initialization copies the proxy id and op flag from the query string into
 * hidden fields, along with the sort field and direction, and then BindData runs. Each later page
 * change calls BindData again, which reads those hidden fields, so Initialization must have filled
 * them first. Bad input, or a proxy that is not below the current one, redirects to a fixed page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObteVel.Common;
using ObteVel.BLL;
using ObteVel.Model;

namespace ObteVel.QPProxyWeb.OpRoot
{
    public partial class ProxyOperateProxyScoreList : OpAdminBase
    {
        BLL.ProxyInfo proxyInfoBll = new BLL.ProxyInfo();
        public bool operate { get; set; }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Initialization();
                BindData();
            }
        }

        private void Initialization()
        {
            // ResString maps this key to "proxyId", so the query string key read here is proxyId.
            string selectedProxyId = Request.QueryString[ResString("OpRoot.CommonWord.DataId")];
            string op = Request.QueryString["op"];
            // Both values must be numeric, otherwise the redirect ends the response.
            if (!PageValidate.IsNumber(selectedProxyId) || !PageValidate.IsNumber(op))
            {
                Response.Redirect(ResString("jalsario.Error.Global.RequestFail"), true);
                return;
            }
            hdproxyId.Value = selectedProxyId;
            hdop.Value = op;

            hdOrderByField.Value = OrderByField;
            hdOrderByType.Value = OrderByType;
        }

        protected void BindData()
        {
            int proxyId = Convert.ToInt32(hdproxyId.Value);
            // This check runs on every bind, including page changes, because the hidden field
            // value comes back from the posted form.
            if (!proxyInfoBll.IsLowerProxy(Proxy.ProxyID, proxyId))
            {
                Response.Redirect(ResString("jalsario.Error.Global.RequestFail"), true);
                return;
            }

            int opType = System.Convert.ToInt32(hdop.Value);
            // Any nonzero op value, for example 2, sets operate to true.
            operate = opType == 0 ? false : true;

            System.Data.DataSet pagerData;
            // The result of this call is read as a single count in the first cell of the first
            // table. That count sizes the pager before its start and end indexes are read.
            int totalCount = int.Parse(proxyInfoBll.GetOperatorScoreList(proxyId, operate, 0, 0, 1, 1, null).Tables[0].Rows[0][0].ToString());

            anpDataPager.RecordCount = totalCount;
            int beginIndex = anpDataPager.StartRecordIndex;
            int endIndex = anpDataPager.EndRecordIndex;
            // Fetches only the rows between the pager's start and end indexes, in the order given
            // by GetOrderByStr.
            pagerData = proxyInfoBll.GetOperatorScoreList(proxyId, operate, beginIndex, endIndex, 0, 1, GetOrderByStr());
            reptDataPager.DataSource = pagerData;
            reptDataPager.DataBind();
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

        /// <summary>
        /// 资源键 → 本页所需的查询键 / 跳转地址（同其它版本的 ProxyOperateProxyScoreList）
        /// </summary>
        private static string ResString(string key)
        {
            // An unknown key throws instead of returning an empty string.
            switch (key)
            {
                case "OpRoot.CommonWord.DataId": return "proxyId";
                case "jalsario.Error.Global.RequestFail": return "/SysRoot/Index.aspx";
                default: throw new ArgumentOutOfRangeException("key");
            }
        }
    }
}
