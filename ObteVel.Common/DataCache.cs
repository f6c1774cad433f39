using System;
using System.Web;
using System.Web.Caching;

namespace ObteVel.Common
{
    /// <summary>
    /// 应用程序缓存（HttpRuntime.Cache）
    /// </summary>
    public class DataCache
    {
        /// <summary>
        /// 获取缓存值
        /// </summary>
        /// <param name="cacheKey">缓存Key</param>
        /// <returns>缓存值，不存在或已过期时为null</returns>
        public static object GetCache(string cacheKey)
        {
            // Reads the same store as GetCacheByExpire, so keys set by either setter are shared.
            return HttpRuntime.Cache.Get(cacheKey);
        }

        /// <summary>
        /// 设置缓存值（内存不足时可被提前移除）
        /// </summary>
        /// <param name="cacheKey">缓存Key</param>
        /// <param name="objObject">缓存值，为null时不缓存</param>
        /// <param name="absoluteExpiration">绝对到期时间</param>
        /// <param name="slidingExpiration">可调到期时间，不用时传TimeSpan.Zero</param>
        public static void SetCache(string cacheKey, object objObject, DateTime absoluteExpiration, TimeSpan slidingExpiration)
        {
            if (objObject == null)
            {
                return;
            }
            // Replaces any item with the same key. Insert throws ArgumentException if both an
            // absolute expiry and a non-zero sliding expiry are given. Pass
            // Cache.NoAbsoluteExpiration when sliding.
            HttpRuntime.Cache.Insert(cacheKey, objObject, null, absoluteExpiration, slidingExpiration);
        }

        /// <summary>
        /// 获取由SetCacheAndExpire设置的缓存值
        /// </summary>
        /// <param name="cacheKey">缓存Key</param>
        /// <returns>缓存值，不存在或已过期时为null</returns>
        public static object GetCacheByExpire(string cacheKey)
        {
            return HttpRuntime.Cache.Get(cacheKey);
        }

        /// <summary>
        /// 设置缓存值并指定到期时间；到期前不会因内存不足被移除
        /// </summary>
        /// <param name="cacheKey">缓存Key</param>
        /// <param name="objObject">缓存值，为null时不缓存</param>
        /// <param name="absoluteExpiration">绝对到期时间</param>
        /// <param name="slidingExpiration">可调到期时间，不用时传TimeSpan.Zero（Cache.NoSlidingExpiration）</param>
        public static void SetCacheAndExpire(string cacheKey, object objObject, DateTime absoluteExpiration, TimeSpan slidingExpiration)
        {
            if (objObject == null)
            {
                return;
            }
            // Mono 的缓存覆盖已有的 NotRemovable 项时抛出 InvalidOperationException（LRU 链表中没有该项），先移除
            HttpRuntime.Cache.Remove(cacheKey);
            // Removing and then inserting is not atomic, so a concurrent read in between can get
            // null.
            HttpRuntime.Cache.Insert(cacheKey, objObject, null, absoluteExpiration, slidingExpiration, CacheItemPriority.NotRemovable, null);
        }
    }
}
