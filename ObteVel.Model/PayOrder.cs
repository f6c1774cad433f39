/*
 * Holds one recharge or withdrawal order from table PayOrder, with OrderType telling which.
 * Amounts are longs split into PayAmount and GameAmount, and ThreeOrderNo is kept beside the
 * order's own OrderNo.
 */
using System;

namespace ObteVel.Model
{
    /// <summary>
    /// 充值/提现订单（表 PayOrder）
    /// </summary>
    [Serializable]
    public class PayOrder
    {
        public long OrderId { get; set; }

        public int UserId { get; set; }

        public int ProxyId { get; set; }

        public string OrderNo { get; set; }

        public int OrderStatus { get; set; }

        public long PayAmount { get; set; }

        public long GameAmount { get; set; }

        public string ThreeOrderNo { get; set; }

        /// <summary>订单类型：200 充值，201 提现</summary>
        public int OrderType { get; set; }

        public DateTime OrderTime { get; set; }

        public string SubmitRemark { get; set; }

        public string CancelRemark { get; set; }

        public int OrderCategory { get; set; }
    }
}
