/*
 * Holds one operator row from table Operator; an operator belongs to an agent through ProxyId and
 * has two MD5 passwords, one for login and one for operations, plus contact fields, an authority
 * string, an enabled flag and a score quota.
 */
using System;

namespace ObteVel.Model
{
    /// <summary>
    /// 代理的操作员（表 Operator）
    /// </summary>
    [Serializable]
    public class Operator
    {
        public int OperatorId { get; set; }

        /// <summary>所属代理ID</summary>
        public int ProxyId { get; set; }

        public string Account { get; set; }

        /// <summary>登录密码（MD5）</summary>
        public string Password { get; set; }

        /// <summary>操作密码（MD5）</summary>
        public string OperatePassword { get; set; }

        public string QQ { get; set; }

        public string WeChat { get; set; }

        public DateTime RegDate { get; set; }

        public string Authority { get; set; }

        public bool IsEnabled { get; set; }

        /// <summary>上下分额度</summary>
        public long QuotaScore { get; set; }
    }
}
