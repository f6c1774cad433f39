/*
 * Carries a marquee message for the stored procedure USP_SendProxyMarquee, together with the
 * sender's user id, account and IP; it is a plain serializable data holder with no checks.
 */
using System;

namespace ObteVel.Model
{
    /// <summary>
    /// 跑马灯消息（存储过程 USP_SendProxyMarquee）
    /// </summary>
    [Serializable]
    public class Marquee
    {
        /// <summary>消息类型（发送时为 0）</summary>
        public int MType { get; set; }

        public string Content { get; set; }

        /// <summary>发送次数</summary>
        public int SendCounts { get; set; }

        public int CreateUserId { get; set; }

        public string CreateUserAccount { get; set; }

        public string Ip { get; set; }
    }
}
