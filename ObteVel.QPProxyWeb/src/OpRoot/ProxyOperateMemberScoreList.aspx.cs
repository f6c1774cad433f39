/*
 * Lists score operations for a subordinate proxy, paged and sorted. The proxy ID and operation
 * flag come from the query string and are checked as numbers once. They are then kept in hidden
 * fields, so later page changes rebind with the same values.
 */
using System;
using System.Data;
using ObteVel.BLL;
using ObteVel.Common;

namespace ObteVel.QPProxyWeb.OpRoot
{
	public partial class ProxyOperateMemberScoreList : OpAdminBase
	{
		ProxyInfo bll = new ProxyInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
		    	string proxyId = Request.QueryString[FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(4718)];
                string op = Request.QueryString[FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(4598)];
			    // If either value is not numeric, the user is redirected. Passing true ends the
			    // response, so no binding runs.
			    if(PageValidate.IsNumber(proxyId) == false || PageValidate.IsNumber(op) == false)
			    {
				    Response.Redirect(FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(4606), true);
				    return;
			    }
                else
                    hdproxyId.Value = proxyId;
                hdop.Value = op;
                //排序
                hdOrderByField.Value = OrderByField;
                hdOrderByType.Value = OrderByType;
                BindData();
		    }
        }



        protected void BindData()
		{
		    
			int proxyId = Convert.ToInt32(hdproxyId.Value);
			// This check runs on every bind, not only on the first load, so each page change is
			// also checked against the current proxy's subordinates.
			if (!bll.IsLowerProxy(Proxy.ProxyID, proxyId))
			{
				Response.Redirect(FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(4606), true);
				return;
			}
            int op = Convert.ToInt32(hdop.Value);
            // An op of 0 sets operate to false; any other number sets it to true.
            if (op == 0)
                operate = false;
            else
                operate = true;
            
            //取得记录数
            int recordCount = int.Parse(bll.GetOperatorScoreList(proxyId, operate, 0, 0, (short)1, (short)0, null).Tables[0].Rows[0][0].ToString());
            anpDataPager.RecordCount = recordCount;

			int iStartRecordIndex = anpDataPager.StartRecordIndex;
			int iEndRecordIndex = anpDataPager.EndRecordIndex;
            System.Data.DataSet ds = bll.GetOperatorScoreList(proxyId, operate, iStartRecordIndex, iEndRecordIndex, (short)0, (short)0, GetOrderByStr());
			reptDataPager.DataSource = ds;
			reptDataPager.DataBind();
		}
        public bool operate
        {
            get;
            set;
        }

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }
	}
}
