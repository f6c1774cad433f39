/*
 * Adds the operator's own id, credentials, enabled flag and quota to the inherited agent record,
 * so one Session object carries both.
 */
using System;

namespace ObteVel.Model
{
    /// <summary>
    /// 代理的操作员：所属代理的信息（ProxyInfo）加操作员自身字段，登录后存入 Session。
    /// 注意 Account/account、Password/password 是大小写不同的两组成员：
    /// 大写的是操作员自己的，小写的继承自所属代理。
    /// </summary>
    [Serializable]
    public class ProxyOperator : ProxyInfo
    {
        public int OperatorId { get; set; }

        /// <summary>操作员账号</summary>
        public string Account { get; set; }

        /// <summary>操作员登录密码（MD5）</summary>
        public string Password { get; set; }

        /// <summary>操作员操作密码（MD5，列 OperatePassword）</summary>
        public string OPassword { get; set; }

        /// <summary>
        /// This is the operator's own flag; the agent's freezeState is a separate inherited field.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>上下分额度</summary>
        public long QuotaScore { get; set; }
    }
}
