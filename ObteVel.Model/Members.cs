/*
 * Holds one member row from table Members as a serializable data object: tax and score totals kept
 * as longs, details of who recommended the member, and the id of the agent the member belongs to.
 */
using System;

namespace ObteVel.Model
{
    /// <summary>
    /// 平台会员（表 Members）
    /// </summary>
    [Serializable]
    public class Members
    {
        public int UserID { get; set; }

        public int allRebate { get; set; }

        public long tmpTax { get; set; }

        public long allTax { get; set; }

        public long totalUpScore { get; set; }

        public long totalDownScore { get; set; }

        public long totalWin { get; set; }

        public string OtherOperator { get; set; }

        public int RecommendUserType { get; set; }

        public string RecommendUserName { get; set; }

        public int RecommendUserId { get; set; }

        /// <summary>所属代理ID</summary>
        public int belongsAgent { get; set; }
    }
}
