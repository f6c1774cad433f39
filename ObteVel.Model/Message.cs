/*
 * Wraps an operation result: a success flag, message text and a typed entity list.
 */
using System;
using System.Collections.Generic;

namespace ObteVel.Model
{
    /// <summary>
    /// 操作结果消息（银行存取、转账）
    /// </summary>
    [Serializable]
    public class Message<T>
    {
        /// <summary>存储过程返回值（0 为成功）</summary>
        public int MessageID { get; set; }

        public bool Success { get; set; }

        public string Content { get; set; }

        public List<T> EntityList { get; set; }

        /// <summary>
        /// Success comes from the id: 0 gives true, any other value, e.g. 3, gives false.
        /// </summary>
        public Message(int messageId, string content, List<T> entityList)
        {
            MessageID = messageId;
            Success = messageId == 0;
            Content = content;
            EntityList = entityList;
        }

        /// <summary>
        /// MessageID stays at its default 0 here, so only Success carries the outcome.
        /// </summary>
        public Message(bool success, string content, List<T> entityList)
        {
            Success = success;
            Content = content;
            EntityList = entityList;
        }

        /// <summary>
        /// Chains with a new empty list, so EntityList is not null after this constructor.
        /// </summary>
        public Message(bool success, string content)
            : this(success, content, new List<T>())
        {
        }
    }
}
