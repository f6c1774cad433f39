/*
 * Holds a user's wealth, game statistics and login history from table GameScoreInfo as one
 * serializable data object.
 */
using System;

namespace ObteVel.Model.Treasure
{
    /// <summary>
    /// 用户财富与登录信息（表 GameScoreInfo）
    /// </summary>
    [Serializable]
    public class GameScoreInfo
    {
        public int UserID { get; set; }

        public long Score { get; set; }

        public long ControlScore { get; set; }

        /// <summary>
        /// The win, lost, draw and flee counts are ints, while the score fields are longs.
        /// </summary>
        public int WinCount { get; set; }

        public int LostCount { get; set; }

        public int DrawCount { get; set; }

        public int FleeCount { get; set; }

        public int MasterOrder { get; set; }

        public int MasterRight { get; set; }

        public int UserRight { get; set; }

        /// <summary>
        /// Left unset, the logon and register dates hold DateTime.MinValue.
        /// </summary>
        public DateTime LastLogonDate { get; set; }

        public string LastLogonIP { get; set; }

        public string LastLogonMachine { get; set; }

        public int AllLogonTimes { get; set; }

        public DateTime RegisterDate { get; set; }

        public string RegisterIP { get; set; }

        public string RegisterMachine { get; set; }

        public int PlayTimeCount { get; set; }

        public int OnLineTimeCount { get; set; }

        /// <summary>
        /// InsureScore, Revenue and Gold, together with Score, repeat the fields of GameUserScore
        /// with the same long types.
        /// </summary>
        public long InsureScore { get; set; }

        public long Revenue { get; set; }

        public long Gold { get; set; }
    }
}
