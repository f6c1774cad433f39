namespace ObteVel.Common.Cache
{
    /// <summary>
    /// 缓存入口：值保存在类型参数T所指的缓存（如SessionCache、CookiesCache）中
    /// </summary>
    public class JalsarioCache
    {
        /// <summary>
        /// 默认实例
        /// </summary>
        public static readonly JalsarioCache Default = new JalsarioCache();

        /// <summary>
        /// 保存（已存在时覆盖）
        /// </summary>
        /// <typeparam name="T">缓存类型</typeparam>
        /// <param name="key">缓存Key</param>
        /// <param name="value">缓存值</param>
        public void Save<T>(string key, object value) where T : ICache, new()
        {
            // Creates a new T on every call. Save uses Add without a timeout, so CookiesCache
            // applies its CookiesExpireTime setting.
            new T().Add(key, value);
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <typeparam name="T">缓存类型</typeparam>
        /// <param name="key">缓存Key</param>
        /// <returns>缓存值，不存在时为null</returns>
        public object Get<T>(string key) where T : ICache, new()
        {
            // Null when the key is missing or expired; SessionCache returns "" when there is no
            // HttpContext.
            return new T().GetValue(key);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <typeparam name="T">缓存类型</typeparam>
        /// <param name="key">缓存Key</param>
        public void Delete<T>(string key) where T : ICache, new()
        {
            new T().Delete(key);
        }
    }
}
