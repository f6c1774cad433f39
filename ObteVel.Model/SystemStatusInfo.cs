/*
 * Holds one configuration entry from table SystemStatusInfo, which carries both a string value and
 * an int value, plus a tip and a description.
 */
using System;

namespace ObteVel.Model
{
    /// <summary>
    /// 系统配置项（表 SystemStatusInfo）
    /// </summary>
    [Serializable]
    public class SystemStatusInfo
    {
        public string StatusName { get; set; }

        public string StatusTip { get; set; }

        public string StatusString { get; set; }

        public int StatusValue { get; set; }

        public string StatusDescription { get; set; }
    }
}
