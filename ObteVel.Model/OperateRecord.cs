/*
 * Holds one operation log row from table OperateRecord: who acted, the kind of action, its content
 * and IP, the person acted on, and when.
 */
using System;

namespace ObteVel.Model
{
    /// <summary>
    /// 操作日志（表 OperateRecord）
    /// </summary>
    [Serializable]
    public class OperateRecord
    {
        public int operateRId { get; set; }

        public int userId { get; set; }

        public string operateType { get; set; }

        public string operateContent { get; set; }

        public string operateIp { get; set; }

        public string beOperatePerson { get; set; }

        public DateTime operateTime { get; set; }
    }
}
