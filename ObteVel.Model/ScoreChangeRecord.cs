/*
 * Holds one score-change row from table ScoreChangeRecord: the score before the change, the
 * operator and target ids, the amount, the direction and the target kind.
 */
using System;

namespace ObteVel.Model
{
    /// <summary>
    /// 上下分记录（表 ScoreChangeRecord）
    /// </summary>
    [Serializable]
    public class ScoreChangeRecord
    {
        public int ID { get; set; }

        public long SrcScore { get; set; }

        /// <summary>
        /// Operator and Target are ids; Type tells whether Target is a member or an agent.
        /// </summary>
        public int Operator { get; set; }

        public int Target { get; set; }

        public long ChangeScore { get; set; }

        /// <summary>操作（列 Calculated / operate），见 Enum.OperateType</summary>
        public int Operate { get; set; }

        /// <summary>对象类型：0 会员，1 代理（见 Enum.TotalScoreType）</summary>
        public int Type { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
