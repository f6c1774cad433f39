/*
 * Shows a paged list of score records for one proxy, chosen by the query string. On the first
 * request, GetParam checks that uid and op are numeric and copies them into hidden fields, along
 * with the sort settings. BindData then checks that the signed-in proxy may see that proxy, counts
 * the records and loads only the current page. Later page changes rebind from those hidden fields.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ObteVel.Common;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxyScoreList : AdminBase
    {        
        /// <summary>
        /// Business object used for both the count query and the page query.
        /// </summary>
        ObteVel.BLL.Members bll = new ObteVel.BLL.Members();
        public bool operate 
        {
            get;set;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request reads the query string, because postbacks such as page
            // changes rebuild everything from the hidden fields.
            if (!IsPostBack)
            {                
                GetParam();
                BindData();
            }
        }

        private void GetParam()
        {
            string id = Request.QueryString["uid"];
            string op = Request.QueryString["op"];
            // A missing or non-numeric uid or op sends the user to the index page, and passing
            // true ends the response, so no binding runs.
            if (!ObteVel.Common.PageValidate.IsNumber(id) || !ObteVel.Common.PageValidate.IsNumber(op))
            {
                Response.Redirect("/SysRoot/Index.aspx", true);
                return;
            }
            hdpid.Value = id;
            hduname.Value = Request.QueryString["kw"]; 
            hdop.Value = op;
            hdOrderByField.Value=OrderByField;
            hdOrderByType.Value = OrderByType;
        }

        protected void BindData()
        {
            int proxyId = Convert.ToInt32(hdpid.Value);
            //只能查看本级及下级代理的记录
            if (!new ObteVel.BLL.ProxyInfo().IsLowerProxy(Proxy.ProxyID, proxyId))
            {
                Response.Redirect("/SysRoot/Index.aspx", true);
                return;
            }
            int op = Convert.ToInt32(hdop.Value);
            // Any nonzero op, such as 2, makes operate true.
            operate = op == 0 ? false : true;
            // This first call asks for the count: with flag 1 and no ordering, the first cell of
            // its first table holds the total. For example, 45 there lets the pager work out which
            // records the current page covers.
            DataSet ds =  bll.GetUserScoreList(0, operate, 0, 0, 1, proxyId, null);
            int count = int.Parse(ds.Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = count;
            int start, end;//必须赋值
            start = anpDataPager.StartRecordIndex;
            end = anpDataPager.EndRecordIndex;
            // This second call passes the pager's start and end indexes, flag 0 and the sort
            // string, so it fetches only that page's rows.
            ds = bll.GetUserScoreList(0, operate, start, end, 0, proxyId, GetOrderByStr());
            reptDataPager.DataSource = ds;
            reptDataPager.DataBind();
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            // Rebinding works on a postback because the ids still sit in the hidden fields.
            BindData();
        }
    }
}
