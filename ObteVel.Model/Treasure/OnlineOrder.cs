/*
 * Carries the inputs of an online recharge order for the stored procedure RP_OnLinePayOrder:
 * player and channel ids, account, order id, card type and total, amount and IP.
 */
using System;

namespace ObteVel.Model.Treasure
{
    /// <summary>
    /// 在线充值订单请求（存储过程 RP_OnLinePayOrder）
    /// </summary>
    [Serializable]
    public class OnlineOrder
    {
        /// <summary>玩家游戏ID</summary>
        public int OperUserID { get; set; }

        /// <summary>渠道ID</summary>
        public int ShareID { get; set; }

        public string Accounts { get; set; }

        public string OrderID { get; set; }

        public int CardTypeID { get; set; }

        public int CardTotal { get; set; }

        /// <summary>
        /// The amount is an int here, while PayOrder keeps its amounts as longs.
        /// </summary>
        public int OrderAmount { get; set; }

        public string IPAddress { get; set; }
    }
}
