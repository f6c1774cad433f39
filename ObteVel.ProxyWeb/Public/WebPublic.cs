/*
 * Declares two int-backed enums: expiry values for file caches and numeric codes for operation
 * types.
 */
using System.Web;

using QPServiceAPI;

using log4net;

using ObteVel.BLL;
using ObteVel.Model;
using ObteVel.Common;

namespace ObteVel.ProxyWeb.Public
{
    /// <summary>
    /// 文件缓存更新时间
    /// </summary>
    public enum FileCacheExpire : int
    {
        SystemStatusInfo = 900,
        /// <summary>
        /// Shares 900 with SystemStatusInfo, so the value 900 cast back to this enum cannot tell
        /// the two apart.
        /// </summary>
        ProxyLevelName = 900,
    }

    public enum OperateType: int
    {
        上分 = 1,
        下分 = 2,
        添加会员 = 3,
        添加代理 = 4,
        解锁会员 = 5,
        解冻代理 = 6,
        发红利 = 7,
        修改用户 = 8,
        修改代理 = 9,
        登陆 = 10,
        注销 = 11,
        发布公告 = 12,
        修改公告 = 13,
        /// <summary>
        /// Stands apart from the consecutive codes 1 to 13.
        /// </summary>
        其他操作 = 999,
    }
}
