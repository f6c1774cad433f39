/*
 * Configures log4net once per process from the application config and hands out a logger.
 */
using log4net;
using log4net.Config;

namespace ObteVel.Common
{
    /// <summary>
    /// 日志（log4net）
    /// </summary>
    public class LogHelper
    {
        private static readonly object InitLock = new object();
        private static bool initialized;

        /// <summary>
        /// 按应用程序配置文件（web.config 的 log4net 节）初始化log4net，只执行一次
        /// </summary>
        public static void Log4NetInit()
        {
            // The lock stops two concurrent first calls from both running XmlConfigurator.
            lock (InitLock)
            {
                if (!initialized)
                {
                    XmlConfigurator.Configure();
                    initialized = true;
                }
            }
        }

        /// <summary>
        /// 获取日志记录器
        /// </summary>
        public static ILog Log()
        {
            // Every caller gets the logger named after LogHelper, so all entries share one logger
            // name.
            return LogManager.GetLogger(typeof(LogHelper));
        }
    }
}
