/*
 * Holds one game user row from table TUsers. AgentID is a string here, unlike the int agent ids
 * elsewhere, and IsRobot and Disabled are ints rather than bools.
 */
using System;

namespace ObteVel.Model
{
    /// <summary>
    /// 游戏用户（表 TUsers）
    /// </summary>
    [Serializable]
    public class TUsers
    {
        public int UserID { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public int IsRobot { get; set; }

        public string BankPassword { get; set; }

        /// <summary>所属代理（字符串列）</summary>
        public string AgentID { get; set; }

        public int Disabled { get; set; }
    }
}
