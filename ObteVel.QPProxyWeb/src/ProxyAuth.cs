/*
 * Keeps the login state of a proxy or an operator in the session cache under four fixed keys: the
 * full proxy object and its ID, and the full operator object and its ID. An operator login also
 * fills the proxy pair, so GetPermission, which AdminBase checks, succeeds for operators as well.
 * The Retry methods drop the cached objects and rebuild them from the BLL layer, and the logout
 * methods delete the pairs.
 */
using System;
using ObteVel.Common;
using ObteVel.Model;
using ObteVel.Common.Cache;

namespace ObteVel.QPProxyWeb
{
    public class ProxyAuth
    {
        /// <summary>
        /// Each object key and its ID key are written and deleted together. The ID entries let
        /// GetCurrentProxyId read a plain number without loading the full object.
        /// </summary>
        private static string ProxyCacheKey = "uYlebW0WZQfCUvb0p9h";
        private static string CacheProxyID = "KYlebW0WZQfCUvb0p9h";
        private static string OpCacheKey = "KYlzbW0WZQfCUvb0p9h";
        private static string CacheOperatorID = "fYhebW0WZQfCUvb0p9h";

        /// <summary>
        ///     设置用户登录信息
        /// </summary>
        public static void SetProxyInfoCache(ProxyInfo proxyInfo)
        {
            JalsarioCache.Default.Save<SessionCache>(ProxyCacheKey, proxyInfo);
            JalsarioCache.Default.Save<SessionCache>(CacheProxyID, proxyInfo.ProxyID);
        }

        /// <summary>
        ///     获取当前登陆代理商ID
        /// </summary>
        public static int GetCurrentProxyId()
        {
            // Convert.ToInt32 turns the cached value back into a number, and 0 stands for no
            // logged-in proxy.
            var proxyId = JalsarioCache.Default.Get<SessionCache>(CacheProxyID);
            if (proxyId != null)
            {
                return Convert.ToInt32(proxyId);
            }
            return 0;
        }

        /// <summary>
        ///     获取用户权限
        /// </summary>
        /// <returns>代理商信息</returns>
        public static ProxyInfo GetPermission()
        {
            var proxyModel = JalsarioCache.Default.Get<SessionCache>(ProxyCacheKey);
            if (proxyModel != null)
            {
                // as yields null if the entry holds some other type, so callers also get null in
                // that case.
                return proxyModel as ProxyInfo;
            }

            return null;
        }


        /// <summary>
        ///     设置运营商登陆信息
        /// </summary>
        /// <param name="operatorInfo"></param>
        public static void SetOperatorCache(ProxyOperator operatorInfo)
        {
            JalsarioCache.Default.Save<SessionCache>(OpCacheKey, operatorInfo);
            JalsarioCache.Default.Save<SessionCache>(CacheOperatorID, operatorInfo.OperatorId);
            // Passing the operator as a ProxyInfo also stores it under the proxy keys, which is
            // what lets operator sessions pass AdminBase.
            SetProxyInfoCache(operatorInfo);
        }


        /// <summary>
        ///     获取运营商权限
        /// </summary>
        /// <returns>运营商</returns>
        public static ProxyOperator GetOpPermission()
        {
            var operateModel = JalsarioCache.Default.Get<SessionCache>(OpCacheKey);
            if (operateModel != null)
            {
                return operateModel as ProxyOperator;
            }

            return null;
        }

        /// <summary>
        ///     当权限被修改时，缓存中得权限更新
        /// </summary>
        /// <returns></returns>
        public static ProxyInfo RetryGetPermission()
        {
            var info = GetPermission();
            if (info == null)
            {
                return null;
            }
            int id = info.ProxyID;
            // Both keys are removed before the database read. If GetModel throws, the session is
            // left with no proxy, and the next AdminBase page redirects to login.
            JalsarioCache.Default.Delete<SessionCache>(ProxyCacheKey);
            JalsarioCache.Default.Delete<SessionCache>(CacheProxyID);
            info = new BLL.ProxyInfo().GetModel(id);
            JalsarioCache.Default.Save<SessionCache>(ProxyCacheKey, info);
            JalsarioCache.Default.Save<SessionCache>(CacheProxyID, info.ProxyID);
            return info;
        }

        /// <summary>
        ///     运营商修改了权限
        /// </summary>
        /// <returns>新权限</returns>
        public static ProxyOperator RetryGetOpPermission()
        {
            ProxyOperator info = GetOpPermission();
            if (info == null)
            {
                return null;
            }
            string pwd = info.Password;
            ObteVel.Common.Cache.JalsarioCache.Default.Delete<SessionCache>(OpCacheKey);
            JalsarioCache.Default.Delete<SessionCache>(CacheOperatorID);
            var proxy = new BLL.ProxyInfo().GetModel(info.ProxyID);
            var operatorModel = new BLL.Operator().GetModel(info.OperatorId);

            // The proxy fields come fresh from the database, and the operator record supplies only
            // QuotaScore. The account, the enabled flag and both passwords are carried over from
            // the cached copy.
            var newInfo = ObteVel.Common.ClassAutoCopy<ProxyInfo, ProxyOperator>.AutoCopy(proxy);
            newInfo.Account = info.Account;
            newInfo.OperatorId = info.OperatorId;
            newInfo.IsEnabled = info.IsEnabled;
            newInfo.OPassword = info.OPassword;
            newInfo.Password = pwd;
            newInfo.QuotaScore = operatorModel.QuotaScore;

            // Only the operator keys are rewritten here. The proxy keys still hold the object
            // saved at login.
            JalsarioCache.Default.Save<SessionCache>(OpCacheKey, newInfo);
            JalsarioCache.Default.Save<SessionCache>(CacheOperatorID, newInfo.OperatorId);
            return newInfo;
        }

        /// <summary>
        ///     退出
        /// </summary>
        public static void LoginOut()
        {
            // Deletion happens only when the full proxy object is present. An ID entry on its own
            // is left in place.
            var p = ObteVel.Common.Cache.JalsarioCache.Default.Get<SessionCache>(ProxyCacheKey);
            if (p != null)
            {
                JalsarioCache.Default.Delete<SessionCache>(ProxyCacheKey);
                JalsarioCache.Default.Delete<SessionCache>(CacheProxyID);
            }
        }

        /// <summary>
        ///     运营商退出
        /// </summary>
        public static void OpLoginOut()
        {
            var p = ObteVel.Common.Cache.JalsarioCache.Default.Get<SessionCache>(OpCacheKey);
            if (p != null)
            {
                JalsarioCache.Default.Delete<SessionCache>(OpCacheKey);
                JalsarioCache.Default.Delete<SessionCache>(CacheOperatorID);
            }
            // Called regardless of the check above, because SetOperatorCache also filled the proxy
            // keys.
            LoginOut();
        }

    }
}
