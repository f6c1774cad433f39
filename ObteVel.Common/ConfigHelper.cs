/*
 * Reads one integer from appSettings; a null or empty key, a missing entry or text that does not
 * parse all give 0.
 */
using System.Configuration;

namespace ObteVel.Common
{
    /// <summary>
    /// 读取web.config中appSettings的配置
    /// </summary>
    public class ConfigHelper
    {
        /// <summary>
        /// 取整数配置
        /// </summary>
        /// <param name="key">appSettings的key</param>
        /// <returns>配置值；未配置或不是整数时为0</returns>
        public static int GetConfigInt(string key)
        {
            int result;
            string value = string.IsNullOrEmpty(key) ? null : ConfigurationManager.AppSettings[key];
            // Trim lets " 15 " give 15, while "15a" gives 0, the same as a missing entry.
            if (value == null || !int.TryParse(value.Trim(), out result))
            {
                return 0;
            }
            return result;
        }
    }
}
