/*
 * Stores key/value pairs in the current ASP.NET session through HttpContext.Current.Session. Every
 * add and update path is a plain indexer assignment, so adding an existing key overwrites it and
 * updating a missing key creates it. The timeout overloads change the lifetime of the whole
 * session rather than of single entries. Reads go through GetValue, which the indexer also uses
 * and which alone checks for a missing HTTP context.
 */
using System.Collections.Generic;
using System.Web.SessionState;
using System.Web;

namespace ObteVel.Common.Cache
{
    public class SessionCache : ICache
    {
         #region  构造函数
        public SessionCache()
        {
        }
        #endregion
        #region 增加
        public void Add(Dictionary<string, object> dic)
        {
                foreach (var item in dic)
                {
                    HttpContext.Current.Session[item.Key] = item.Value;
                }
        }
        /// <summary>
        /// 增加有效时间
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="timeout"></param>
        public void Add(Dictionary<string, object> dic, int? timeout)
        {
            // A null or non-positive timeout leaves Session.Timeout unchanged. A positive one is
            // in minutes and applies to the whole session, so 20 keeps every stored entry, not
            // only these, alive until 20 idle minutes pass.
            if (timeout != null)
                if (timeout > 0)
                {
                    HttpContext.Current.Session.Timeout = (int)timeout;
                }
            foreach (var item in dic) // 没有有效时间时按会话默认时间保存
            {
                HttpContext.Current.Session[item.Key] = item.Value;
            }
        }
        #endregion

        #region 删除
        public void Delete()
        {
            // RemoveAll clears every key but keeps the session itself and its timeout.
            HttpContext.Current.Session.RemoveAll();
        }

        public void Delete(string key)
        {
            HttpContext.Current.Session.Remove(key);
        }
        #endregion

        #region 修改
        public void Update(Dictionary<string, object> dic)
        {
            foreach (var item in dic)
            {
                HttpContext.Current.Session[item.Key] = item.Value;
            }
        }
        #endregion

        #region 查询
        public string ExpireTimeStr
        {
            get { return "session:expire"; }
        }

        public object GetValue(string key)
        {
            if (HttpContext.Current == null)
            {
                // Outside a request there is no context, so callers get an empty string rather
                // than null and must allow for both.
                return "";
            }
            // A key that was never set yields null from the session indexer.
            return HttpContext.Current.Session[key];
        }
        #endregion
        #region 增加缓存

        /// <summary>
        /// 增加缓存
        /// </summary>
        /// <param name="key">缓存Key</param>
        /// <param name="value">缓存Value</param>
        public void Add(string key, object value)
        {
            HttpContext.Current.Session[key] = value;
        }

        public void Add(string key, object value, int? timeout)
        {
            // Same rule as the dictionary overload: only a positive value changes the session-wide
            // timeout.
            if (timeout != null)
                if (timeout > 0)
                {
                    HttpContext.Current.Session.Timeout = (int)timeout;
                }
            HttpContext.Current.Session[key] = value; // 没有有效时间时按会话默认时间保存
        }
        #endregion

        #region 修改

        public void Update(string key, object value)
        {
            HttpContext.Current.Session[key] = value;
        }

        #endregion

        #region   索引器
        /// <summary>
        /// Read-only, with no setter; writes go through Add or Update.
        /// </summary>
        public object this[string key]
        {
            get 
            {
                return GetValue(key);
            }
        }

        #endregion
    }
}
