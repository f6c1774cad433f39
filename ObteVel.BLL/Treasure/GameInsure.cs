/*
 * Business layer for card recharge, insure deposits and withdrawals, transfers between users and
 * paged insure trade records. Every call goes to DAL.Treasure.GameInsure with its arguments
 * unchanged. Deposit and withdrawal return a Message carrying GameScoreInfo, and transfer returns
 * a Message carrying a bool. Minimum amounts are passed through without being checked here.
 */
using System.Collections.Generic;
using System.Data;
using ObteVel.Common;

using ObteVel.Model;
using ObteVel.Model.Treasure;
using ObteVel.DAL.Treasure;

namespace ObteVel.BLL.Treasure
{
    public class GameInsure
    {
        /// <summary>
        /// Public, so callers can use the data layer directly and skip this class.
        /// </summary>
        public readonly DAL.Treasure.GameInsure dal = new DAL.Treasure.GameInsure();

        /// <summary>
        /// 充值卡片
        /// </summary>
        /// <param name="operUserId">操作者ID</param>
        /// <param name="serialId">卡密序列号</param>
        /// <param name="password">卡密密码</param>
        /// <param name="accounts">充值者游戏ID</param>
        /// <param name="ip">IP</param>
        /// <returns></returns>
        public DataSet FilledLivcard(int operUserId, string serialId, string password, string accounts, string ip)
        {
            return dal.FilledLivcard(operUserId, serialId, password, accounts, ip);
        }
        /// <summary>
        /// Unlike InsureOut and InsureTransfer, this takes no insure password.
        /// </summary>
        public Message<Model.Treasure.GameScoreInfo> InsureIn(int userId, int TradeScore, int minTradeScore, string clientIp, string note)
        {
            return dal.InsureIn(userId, TradeScore, minTradeScore, clientIp, note);
        }
        public Message<Model.Treasure.GameScoreInfo> InsureOut(int userId, string insurePass, int TradeScore, int minTradeScore, string clientIp, string note)
        {
            // The password is forwarded as given; this class does not compare it.
            return dal.InsureOut(userId, insurePass, TradeScore, minTradeScore, clientIp, note);
        }

         /// <summary>
         /// 转账
         /// </summary>
         /// <param name="srcUserId"></param>
         /// <param name="insurePass"></param>
         /// <param name="dstUserId"></param>
         /// <param name="tradeAmout"></param>
         /// <param name="minTradeAmount"></param>
         /// <param name="clientIP"></param>
         /// <param name="note">备注</param>
         /// <returns></returns>
        public Message<bool> InsureTransfer(int srcUserId, string insurePass, int dstUserId, int tradeScore, int minTradeScore, string clientIp, string note, int tradeType = 4)
        {
            // When the caller omits tradeType, it is 4, forwarded unchanged along with the source
            // and destination ids.
            return dal.InsureTransfer(srcUserId, insurePass, dstUserId, tradeScore, minTradeScore, clientIp, note, tradeType);
        }

        /// <summary>
        /// Same parameters as GetInsureTradeRecordByReceive but a different data-layer query.
        /// </summary>
        public List<RecordInsure> GetInsureTradeRecord(int userId, int tradeType, int pageIndex, int pageSize)
        {
            return dal.GetInsureTradeRecord(userId, tradeType, pageIndex, pageSize);
        }

        /// <summary>
        /// 获取提取记录
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="tradeType"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public List<RecordInsure> GetInsureTradeRecordByReceive(int userId, int tradeType, int pageIndex, int pageSize)
        {
            // Paging values go straight to the data layer without range checks.
            return dal.GetInsureTradeRecordByReceive(userId, tradeType, pageIndex, pageSize);
        }



    }
}
