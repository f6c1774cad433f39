/*
 * Holds one game row from table GameGame as a serializable data object with only settable
 * properties and no logic of its own.
 */
using System;

namespace ObteVel.Model
{
    /// <summary>
    /// 游戏（表 GameGame）
    /// </summary>
    [Serializable]
    public class Game
    {
        public int KindID { get; set; }

        /// <summary>排序（列 SortID）</summary>
        public int IDSort { get; set; }

        public int NameID { get; set; }

        public int Enable { get; set; }

        public string ComName { get; set; }

        public string ComProcess { get; set; }
    }
}
