/*
 * Holds one bank transaction: the source and target user ids, each with gold and bank amounts, the
 * amount moved, the fee, the trade type, and the client IP, time and note of collection.
 */
using System;

namespace ObteVel.Model.Treasure
{
    /// <summary>
    /// 银行交易记录
    /// </summary>
    [Serializable]
    public class RecordInsure
    {
        public int RecordID { get; set; }

        public int KindID { get; set; }

        public int ServerID { get; set; }

        public int SourceUserID { get; set; }

        /// <summary>
        /// Each side keeps its gold and bank amounts apart, as longs like SwapScore and Revenue.
        /// </summary>
        public long SourceGold { get; set; }

        public long SourceBank { get; set; }

        public int TargetUserID { get; set; }

        public long TargetGold { get; set; }

        public long TargetBank { get; set; }

        /// <summary>交易财富</summary>
        public long SwapScore { get; set; }

        /// <summary>手续费</summary>
        public long Revenue { get; set; }

        public int IsGamePlaza { get; set; }

        /// <summary>交易类型（2 转账，5 领取，7 后台充值，9 限时赠送）</summary>
        public int TradeType { get; set; }

        public string ClientIP { get; set; }

        public DateTime CollectDate { get; set; }

        public string CollectNote { get; set; }

        public string DestAccount { get; set; }
    }
}
