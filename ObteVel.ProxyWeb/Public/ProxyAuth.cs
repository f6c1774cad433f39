/*
 * Keeps the signed-in proxy and operator in the session-scoped JalsarioCache under two fixed keys,
 * one per role. The Get methods cast the cached object with as, so a missing entry or an object of
 * another type gives null. The Retry methods delete the entry, rebuild it from the database and
 * save it again. LoginOut removes both entries.
 */
using ObteVel.Common;
using ObteVel.Common.Cache;
using ObteVel.Model;

namespace ObteVel.ProxyWeb.Public
{
    /// <summary>
    /// 代理商登录验证
    /// </summary>
    public class ProxyAuth
    {
        private static string LoginSession = "uYlebW0WZQfCUvb0p9h";

        private static string OpSession = "KYlzbW0WZQfCUvb0p9h";

        public static ProxyInfo GetPermission()
        {
            var info = JalsarioCache.Default.Get<SessionCache>(LoginSession);
            if (info != null)
                return info as ProxyInfo;
            return null;
        }

        public static ProxyOperator GetOpPermission()
        {
            var info = JalsarioCache.Default.Get<SessionCache>(OpSession);
            if (info != null)
                return info as ProxyOperator;
            return null;
        }

        /// <summary>
        /// 重新获取代理商信息
        /// </summary>
        /// <returns></returns>
        public static ProxyInfo RetryGetPermission()
        {
            var result = GetPermission();

            if (result != null)
            {
                var proxyId = result.ProxyID;
                JalsarioCache.Default.Delete<SessionCache>(LoginSession);
                // Only the ProxyID of the old cached model is kept; every other field comes from
                // the fresh GetModel result that is cached and returned.
                result = new BLL.ProxyInfo().GetModel(proxyId);
                JalsarioCache.Default.Save<SessionCache>(LoginSession, result);
            }

            return result;
        }

        /// <summary>
        /// 重新获取代理商信息(包含操作员)
        /// </summary>
        /// <returns></returns>
        public static ProxyOperator RetryGetOpPermission()
        {
            var result = GetOpPermission();
            // op keeps the old cached operator because result is reassigned below, and the
            // operator fields must be copied from the old session.
            var op = result;

            if (result != null)
            {
                JalsarioCache.Default.Delete<SessionCache>(OpSession);
                var proxy = new BLL.ProxyInfo().GetModel(result.ProxyID);
                var operatorModel = new BLL.Operator().GetModel(op.OperatorId);
                // The proxy's fields are copied into a new ProxyOperator. Account, ids, enabled
                // flag and passwords are then laid over it from the old session, and QuotaScore
                // from the freshly loaded operator record.
                result = ClassAutoCopy<ProxyInfo, ProxyOperator>.AutoCopy(proxy);
                result.Account = op.Account;
                result.OperatorId = op.OperatorId;
                result.IsEnabled = op.IsEnabled;
                result.OPassword = op.OPassword;
                result.Password = op.Password;
                result.QuotaScore = operatorModel.QuotaScore;
                JalsarioCache.Default.Save<SessionCache>(OpSession, result);
            }

            return result;
        }

        public static void LoginOut()
        {
            var info = JalsarioCache.Default.Get<SessionCache>(LoginSession);
            if (info != null)
            {
                JalsarioCache.Default.Delete<SessionCache>(LoginSession);
            }

            var op = JalsarioCache.Default.Get<SessionCache>(OpSession);
            if (op != null)
            {
                JalsarioCache.Default.Delete<SessionCache>(OpSession);
            }
        }
    }
}
