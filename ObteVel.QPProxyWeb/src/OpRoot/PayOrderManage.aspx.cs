/*
 * Shows the current proxy's pay orders for a status picked in a radio list, a page at a time.
 * BindData runs the same query twice, first for a total count and then for the rows of the current
 * page, and every status or page change rebinds. Two helpers turn a status code or a member ID
 * into display text.
 */
using System;
using ObteVel.BLL;

namespace ObteVel.QPProxyWeb.OpRoot
{
	public partial class PayOrderManage : OpAdminBase
	{
		PayOrder bll = new PayOrder();
		BLL.Members usertable = new BLL.Members();
		ProxyInfo ProxyInfotable = new ProxyInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
				// When the query value is missing or blank, a fixed default status is used
				// instead.
				string StatusId=Request.QueryString[FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(4662)];
				if(string.IsNullOrWhiteSpace(StatusId))
				{
					StatusId=FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(550);
                }
				rblOrderStatus.SelectedValue = StatusId;

                //排序
                hdOrderByField.Value = OrderByField;
                hdOrderByType.Value = OrderByType;

                BindData();
            }
        }

        protected void BindData()
		{
			int orderType=0;
			int StatusId=int.Parse(rblOrderStatus.SelectedValue);
			// The call with flag 1 returns the matching row count in the first cell of its first
			// table. The later call uses the same filters with flag 0 and returns the page rows.
			int orderCount = int.Parse(bll.GetUserPayOrders(0, StatusId, 0, 0, null, orderType, (short)1, Proxy.ProxyID, 0, null).Tables[0].Rows[0][0].ToString());
        	// This is set before the start and end indexes are read, so the indexes are computed
        	// against the new total.
        	anpDataPager.RecordCount = orderCount;

			int iStartRecordIndex = anpDataPager.StartRecordIndex;
			int iEndRecordIndex = anpDataPager.EndRecordIndex;

           	System.Data.DataSet ds = bll.GetUserPayOrders(0, StatusId, iStartRecordIndex, iEndRecordIndex, null, orderType, (short)0, Proxy.ProxyID, 0, GetOrderByStr());
			reptDataPager.DataSource = ds;
			reptDataPager.DataBind();
		}

        protected void anpDataPager_PageChanged(object sender, EventArgs e)
        {
            BindData();
        }

		protected void rblOrderStatus_SelectedIndexChanged(object sender, EventArgs e)
		{
			BindData();
		}

		public static string GetOrderStatus(string StatusId)
		{
			string ret = "";
			// Maps three known status codes to display text; any other value yields an empty
			// string.
			if (StatusId == FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(2660))
			{
				ret = FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(4694);
			}
			else if (StatusId == FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(550))
			{
				ret = FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(2762);
			}
			else if (StatusId == FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(556))
			{
				ret = FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(2772);
			}
			return ret;
		}

		public string GetBelongName( int userid )
		{
			// Looks up the member's owning agent, then joins the agent's ID and account with fixed
			// text between them and after them.
			ObteVel.Model.Members userinfo = usertable.GetModel(userid);
			ObteVel.Model.ProxyInfo ProxyInfo = ProxyInfotable.GetModel(userinfo.belongsAgent);
			string[] ret = new string[4];
			ret[0] = ProxyInfo.ProxyID.ToString();
			ret[1] = FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(4706);
			ret[2] = ProxyInfo.account;
			ret[3] = FDcD2OY4SH0yZ2FUhh.h3q306BbD5SIB2AiEl.Vx0HMUHMvB(4712);
			return string.Concat(ret);
		}
	}
}
