using System.Data;
using ObteVel.Common;

namespace ObteVel.BLL
{
	/// <summary>
	/// OnLinePayOrderBLL
	/// </summary>
	public class OnLinePayOrder
	{
		/// <summary>
		/// All order operations go through this data-access object.
		/// </summary>
		private readonly DAL.OnLinePayOrder dal=new DAL.OnLinePayOrder();
		public OnLinePayOrder()
		{}
		#region  BasicMethod
        /// <summary>
        /// 请求线上订单
        /// </summary>
        /// <param name="userId">操作者Id</param>
        /// <param name="shareId">代理ID</param>
        /// <param name="accounts">充值账号</param>
        /// <param name="orderId">充值号码</param>
        /// <param name="cardTypeId">交易方式Id</param>
        /// <param name="cardTotal">卡面额</param>
        /// <param name="orderAmount">订单金额</param>
        /// <param name="ip">Ip</param>
        /// <returns></returns>
        public string RequestOrder(int operUserID, int shareId, string accounts, string orderId, int cardTypeId, int cardTotal, int orderAmount, string ip)
        {
            return dal.RequestOrder(operUserID, shareId, accounts, orderId, cardTypeId, cardTotal, orderAmount, ip);
        }
        /// <summary>
        /// Overload that takes the whole order model instead of separate fields.
        /// </summary>
        public string RequestOrder(ObteVel.Model.Treasure.OnlineOrder onlineOrder)
        {
            return dal.RequestOrder(onlineOrder);
           
        }
		/// <summary>
		/// 0：成功，1：失败
		/// </summary>
		/// <param name="strOrdersID"></param>
		/// <param name="strIPAddress"></param>
		/// <returns></returns>
        public string HandleRechargeSuccess(string orderId, string strIPAddress)
        {
            // Stays empty unless the order is filled below, so an empty return means nothing was
            // processed.
            string sReturn = string.Empty;
            DataSet dt;
            string orderStatus;
            // The order must exist. An unknown orderId leaves Tables[0] without rows, and Rows[0]
            // throws.
            dt = GetOnLinePayOrder(orderId);
            orderStatus = dt.Tables[0].Rows[0][StringResources.OZJBWsd7v(692)].ToString();
            //钱未到账
            if (orderStatus == StringResources.OZJBWsd7v(718))
            {
                // Only an order in this one status reaches FilledOnline. Any other status returns
                // the empty string.
                sReturn = FilledOnline(orderId,strIPAddress);
            }
           return sReturn;
        }
        /// <summary>
        /// 获取订单信息
        /// </summary>
        /// <param name="orderId"></param>订单号(为空时表示所有订单)
        /// <returns></returns>
        public DataSet GetOnLinePayOrder(string orderId = null)
        {
            // A null orderId returns all orders.
            return dal.GetOnLinePayOrder(orderId);
        }
        /// <summary>
        /// 获取金币最小充值参数
        /// </summary>
        /// <returns></returns>
        public int GetMinPayAmount()
        {
            return dal.GetMinPayAmount();
        }
        /// <summary>
        /// 充值成功通知 
        /// </summary>
        /// <param name="strOrdersID">订单ID</param>
        /// <param name="strIPAddress">操作者IP</param>
        /// <returns></returns>
        public string FilledOnline(string strOrdersID, string strIPAddress)
        {
            return dal.FilledOnline( strOrdersID,  strIPAddress);
        }
        /// <summary>
        /// 充值Livcard
        /// </summary>
        /// <param name="operUserID">操作者ID</param>
        /// <param name="serialID">卡号</param>
        /// <param name="password">密码</param>
        /// <param name="accounts">游戏帐号</param>
        /// <param name="ip">操作者IP</param>
        /// <returns></returns>
        public DataSet FilledLivcard(int operUserID, string serialId, string password, string accounts, string ip)
        {
            return dal.FilledLivcard(operUserID, serialId, password, accounts, ip);
        }
        /// <summary>
        /// 获取充值用户信息
        /// </summary>
        /// <param name="UserId"></param>用户Id
        /// <param name="account"></param>用户账号
        /// <returns></returns>
        public ObteVel.Model.TUsers GetGameUserInfo(int? UserId = null, string account = null)
        {
            // Either the id or the account may be given. Both default to null and are forwarded as
            // they are.
            return dal.GetGameUserInfo(UserId, account);
        }
        #endregion  BasicMethod
	}
}
