/*
 * Lists paged member score operations for one lower-level proxy chosen by the query string.
 * InitParams checks that the proxy id and operation type are numeric and stores them in hidden
 * inputs. BindData reads them back on the first load and on each pager postback. It re-checks that
 * the proxy sits below the signed-in one, then requests a count followed by one page of records.
 */
namespace ObteVel.QPProxyWeb.SysRoot
{
    using ObteVel.BLL;
    using ObteVel.Common;
    using ObteVel.Model.Enum;
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Wuqi.Webdiyer;

    public class ProxyOperateMemberScoreList : AdminBase
    {
        private ProxyInfo proxyInfo = new ProxyInfo();
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputHidden hdop;
        protected HtmlInputHidden hdproxyId;
        protected HtmlInputHidden hdOrderByType;
        protected HtmlInputHidden hdOrderByField;
        protected Repeater reptDataPager;
        protected AspNetPager anpDataPager;
        private bool operateValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            this.BindData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void BindData()
        {
            // The id comes from the hidden input, so pager postbacks keep listing the same proxy.
            int proxyId = Convert.ToInt32(this.hdproxyId.Value);
            // The check runs on every bind because the hidden value comes back from the client. On
            // failure the redirect with true ends the response, so no data is fetched.
            if (!this.proxyInfo.IsLowerProxy(base.Proxy.ProxyID, proxyId))
            {
                this.Response.Redirect(LeftS("L1N5c1Jvb3QvQWRtaW4uYXNweD9FUnJvcj00MDQ="), true);
                return;
            }
            int opType = Convert.ToInt32(this.hdop.Value);
            // Any nonzero op, such as 2, maps to true, and 0 maps to false.
            this.operate = (opType == 0 ? 0 : 1) != 0;
            // The Count search runs first so the pager knows the total before it yields this
            // page's start and end indexes for the Record search.
            int recordCount = int.Parse(
                this.proxyInfo.GetOperatorScoreList(proxyId, this.operate, 0, 0, (short)SPSearchType.Count, (short)BelongToType.Member, null).Tables[0].Rows[0][0].ToString());
            this.anpDataPager.RecordCount = recordCount;
            int startIndex = this.anpDataPager.StartRecordIndex;
            int endIndex = this.anpDataPager.EndRecordIndex;
            DataSet list = this.proxyInfo.GetOperatorScoreList(proxyId, this.operate, startIndex, endIndex, (short)SPSearchType.Record, (short)BelongToType.Member, this.GetOrderByStr());
            this.reptDataPager.DataSource = list;
            this.reptDataPager.DataBind();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitParams()
        {
            string proxyIdText = this.Request.QueryString[LeftS("cHJveHlJZD00NTk4")];
            string opText = this.Request.QueryString[LeftS("b3A0NzE4")];
            // Both parameters must pass IsNumber. Otherwise the request is redirected and ended
            // before the hidden fields are filled, so BindData does not run with them empty.
            if (!PageValidate.IsNumber(proxyIdText) || !PageValidate.IsNumber(opText))
            {
                this.Response.Redirect(LeftS("L1N5c1Jvb3QvQWRtaW4uYXNweD9FUnJvcj00MDQ="), true);
            }
            else
            {
                this.hdproxyId.Value = proxyIdText;
                this.hdop.Value = opText;
                this.hdOrderByField.Value = this.OrderByField;
                this.hdOrderByType.Value = this.OrderByType;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                this.InitParams();
                this.BindData();
            }
        }

        /// <summary>
        /// Holds the op flag set by the latest BindData. Its backing field is not persisted, so
        /// each bind sets it again from the hidden input.
        /// </summary>
        public bool operate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.operateValue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.operateValue = value;
            }
        }
    }
}
