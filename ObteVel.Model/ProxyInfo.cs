/*
 * Holds an agent's row from table Proxy and is put in Session after login; being serializable lets
 * it be stored when session state is kept out of process. ProxyOperator derives from this class,
 * so every field here also travels with an operator, where the lower-case account and password
 * still mean the agent's own values.
 */
using System;

namespace ObteVel.Model
{
    /// <summary>
    /// 代理商信息（表 Proxy），登录后存入 Session
    /// </summary>
    [Serializable]
    public class ProxyInfo
    {
        /// <summary>代理ID</summary>
        public int ProxyID { get; set; }

        /// <summary>代理级别（1 为一级代理）</summary>
        public int ProxyLevel { get; set; }

        /// <summary>代理账号</summary>
        public string account { get; set; }

        /// <summary>真实姓名</summary>
        public string name { get; set; }

        /// <summary>登录密码（MD5）</summary>
        public string password { get; set; }

        /// <summary>银行密码（MD5，列 bankPassword）</summary>
        public string BankPassword { get; set; }

        public string phone { get; set; }

        public string qq { get; set; }

        /// <summary>代理余额（游戏币）</summary>
        public long score { get; set; }

        /// <summary>权限（bit）</summary>
        public bool authority { get; set; }

        /// <summary>是否冻结（bit）</summary>
        public bool freezeState { get; set; }

        /// <summary>是否在线（bit）</summary>
        public bool isOnLine { get; set; }

        /// <summary>
        /// tmpTax and allTax are longs, like score, and match the fields of the same names on
        /// Members.
        /// </summary>
        public long tmpTax { get; set; }

        public long allTax { get; set; }

        /// <summary>
        /// Left unset, this DateTime holds DateTime.MinValue.
        /// </summary>
        public DateTime registerDate { get; set; }

        /// <summary>上级代理ID</summary>
        public int belongsAgent { get; set; }

        /// <summary>
        /// Running up and down totals, longs like score, matching the same-named fields on Members.
        /// </summary>
        public long totalUpScore { get; set; }

        public long totalDownScore { get; set; }

        /// <summary>会员数</summary>
        public int members { get; set; }

        /// <summary>活跃会员数</summary>
        public int activeMembers { get; set; }

        /// <summary>分红比例</summary>
        public int assignProportion { get; set; }

        /// <summary>红利比例</summary>
        public int ProfitProportion { get; set; }
    }
}
