/*
 * Shared helpers for the proxy site. PublicFunction covers mobile user-agent detection, config
 * lookup, money formatting, gold-to-RMB conversion and session cache access. SystemSetHelper looks
 * up system settings and caches them for 900 seconds; these settings supply the socket address,
 * port and license the handlers use, and the change scale that ConvertGoldToRMB divides by. The
 * SystemSetHelper lookups and ConvertGoldToRMB catch exceptions and return an empty string or 0
 * instead of throwing.
 */
using System;
using System.Linq;
using ObteVel.BLL;
using ObteVel.Common.Cache;

namespace ObteVel.ProxyWeb.Public
{
    public class PublicFunction
    {
        private static string[] mobileTag = new string[] { "iphone", "ios", "ipad", "android", "mobile" };

        /// <summary>
        /// 判断是否是手机版登录
        /// </summary>
        /// <param name="userAgent"></param>
        /// <returns></returns>
        public static bool IsMobile(string userAgent)
        {
            var result = false;
            // Lower-casing makes the match case-insensitive. The first tag found as a substring
            // returns true, so "Linux; Android 10" matches "android".
            userAgent = userAgent.ToLower();
            foreach (var t in mobileTag)
            {
                if (userAgent.Contains(t))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 读取配置文件值
        /// </summary>
        /// <returns>对应值，不存在返回null</returns>
        public static string GetConfigValue(string sKey)
        {
            return System.Configuration.ConfigurationManager.AppSettings[sKey];
        }

        /// <summary>
        /// 格式化输出金额
        /// </summary>
        /// <param name="money">需要格式化的金额</param>
        /// <returns>包含小数的带，分割的金额</returns>
        public static string FormatMoney(string money)
        {
            // Example "-1234567.89": the minus is removed, ".89" is split off, and "1234567"
            // splits into "1234" and "567". The recursive call turns "1234" into "1,234", giving
            // "-1,234,567.89".
            var negativeIndex = money.IndexOf("-");
            var negativeStr = string.Empty;
            if (negativeIndex != -1)
            {
                negativeStr = "-";
                money = money.Substring(1);
            }

            var indexOfPoint = money.IndexOf(".");
            var decimalStr = string.Empty;
            if (indexOfPoint != -1)
            {
                decimalStr = money.Substring(indexOfPoint);
                money = money.Substring(0, indexOfPoint);
            }

            // Integer parts of three digits or fewer are returned with only the sign and decimals
            // restored, so "999.5" stays "999.5".
            if (money.Length > 3)
            {
                var preMoneyStr = money.Substring(0, money.Length - 3);
                var toMoneys = money.Substring(money.Length - 3, 3);
                if (preMoneyStr.Length > 3)
                {
                    // The recursive call receives only digits, so it adds no second sign or
                    // decimal part.
                    return negativeStr + FormatMoney(preMoneyStr) + "," + toMoneys + decimalStr;
                }
                else
                {
                    return negativeStr + preMoneyStr + "," + toMoneys + decimalStr;
                }
            }
            else
            {
                return negativeStr + money + decimalStr;
            }
        }

        public static long ConvertGoldToRMB(long gold)
        {
            try
            {
                var changeScale = SystemSetHelper.GetChangeScale();
                // A blank, zero, negative or non-numeric scale makes the method return 0 instead
                // of dividing.
                if (string.IsNullOrWhiteSpace(changeScale) || Convert.ToInt64(changeScale) <= 0)
                {
                    return 0;
                }

                // Integer division truncates, so 25000 gold with a scale of 10000 gives 2.
                return gold / Convert.ToInt64(changeScale);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 程序版本号
        /// </summary>
        public static string AppVersion
        {
            get { return typeof(PublicFunction).Assembly.GetName().Version.ToString(); }
        }

        /// <summary>
        /// 当前年份
        /// </summary>
        public static int curYear
        {
            get { return DateTime.Now.Year; }
        }

        /// <summary>
        /// 读取当前会话的缓存值
        /// </summary>
        public static object GetCache(string key)
        {
            return JalsarioCache.Default.Get<SessionCache>(key);
        }

        /// <summary>
        /// 写入当前会话的缓存值
        /// </summary>
        public static void SetCache(string key, object value)
        {
            JalsarioCache.Default.Save<SessionCache>(key, value);
        }
    }

    public static class SystemSetHelper
    {
        /// <summary>
        /// These BLL instances are static, so all callers in the process share them.
        /// </summary>
        private static QPOtherBaseBll otherBaseBll = new QPOtherBaseBll();
        private static ProxyInfo proxyInfoBll = new ProxyInfo();
        private static ObteVel.BLL.Game gameBll = new Game();

        public static string Get92License()
        {
            return GetSystemSetInfoForCache("92License");
        }

        public static string GetSendSocketIp()
        {
            return GetSystemSetInfoForCache("SendSocketIP");
        }

        public static string GetSocketIp()
        {
            return GetSystemSetInfoForCache("SocketIP");
        }

        public static int GetSocketPort()
        {
            try
            {
                // An empty or non-numeric setting makes Convert.ToInt32 throw, and the catch
                // returns port 0.
                return Convert.ToInt32(GetSystemSetInfoForCache("SocketPort"));
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static string GetPCRegister()
        {
            return GetSystemSetInfoForCache("PCRegister");
        }

        public static string GetSystemSetInfoForCache(string systemSetKey)
        {
            try
            {
                var result = string.Empty;
                // On a cache hit the stored value is returned as a string without a database read.
                var cachedValue = Common.DataCache.GetCacheByExpire(systemSetKey.ToString());
                if (cachedValue != null)
                {
                    result = cachedValue.ToString();
                }
                else
                {
                    var systemSetValue = otherBaseBll.GetSystemSetValueByName(systemSetKey);
                    result = systemSetValue;
                    // Absolute expiry with no sliding means a changed database value shows up
                    // within 900 seconds, however often the key is read.
                    Common.DataCache.SetCacheAndExpire(systemSetKey.ToString(), result, DateTime.Now.AddSeconds(900),
                        System.Web.Caching.Cache.NoSlidingExpiration);
                }

                return result;
            }
            catch (Exception)
            {
                // Any failure returns an empty string and caches nothing, so the next call tries
                // the database again.
                return string.Empty;
            }
        }

        public static string GetProxyLevelName(int levelId)
        {
            try
            {
                return proxyInfoBll.GetProxyLevelNameById(levelId);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static string GetChangeScale()
        {
            try
            {
                // A missing ChangeScale record gives "0" and an exception gives an empty string;
                // ConvertGoldToRMB turns either into 0.
                var model = gameBll.GetModelByCache("ChangeScale");
                if (model == null)
                    return "0";
                return model.StatusValue.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
