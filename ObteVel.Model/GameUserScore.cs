/*
 * Carries one user's wealth row from table WEALTH; every balance field is a long, so amounts
 * beyond the int range fit.
 */
using System;

namespace ObteVel.Model
{
    /// <summary>
    /// 游戏用户财富（表 WEALTH）
    /// </summary>
    [Serializable]
    public class GameUserScore
    {
        public int UserId { get; set; }

        public long Score { get; set; }

        public long Gold { get; set; }

        public long Revenue { get; set; }

        public long InsureScore { get; set; }
    }
}
