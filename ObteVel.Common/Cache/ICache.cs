using System.Collections.Generic;

namespace ObteVel.Common.Cache
{
    /// <summary>
    /// 缓存接口（SessionCache、CookiesCache）
    /// </summary>
    public interface ICache
    {
        /// <summary>
        /// 到期时间标识串
        /// </summary>
        string ExpireTimeStr { get; }

        /// <summary>
        /// 按key取值
        /// </summary>
        object this[string key] { get; }

        /// <summary>
        /// 增加一组值
        /// </summary>
        void Add(Dictionary<string, object> dic);

        /// <summary>
        /// 增加一组值，并指定有效时间（分钟）
        /// </summary>
        void Add(Dictionary<string, object> dic, int? timeout);

        /// <summary>
        /// 增加一个值
        /// </summary>
        void Add(string key, object value);

        /// <summary>
        /// 增加一个值，并指定有效时间（分钟）
        /// </summary>
        void Add(string key, object value, int? timeout);

        /// <summary>
        /// 删除全部
        /// </summary>
        void Delete();

        /// <summary>
        /// 删除一个值
        /// </summary>
        void Delete(string key);

        /// <summary>
        /// 修改一组值
        /// </summary>
        void Update(Dictionary<string, object> dic);

        /// <summary>
        /// 修改一个值
        /// </summary>
        void Update(string key, object value);

        /// <summary>
        /// 按key取值
        /// </summary>
        object GetValue(string key);
    }
}
