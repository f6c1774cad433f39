/*
 * Defines named integer constants for two cached items, both set to 900.
 */
using log4net;
using System.Web.Script.Serialization;
using ObteVel.Common;
using System.Web;
using ObteVel.Common.FileCache;
using ObteVel.BLL;
using ObteVel.Model;

namespace ObteVel.QPProxyWeb
{
    public enum FileCacheExpire
    {
        /// <summary>
        /// Both members equal 900, so casting 900 back may yield either name.
        /// </summary>
        SystemStatusInfo = 900,
        ProxyLevelName = 900

    }
}
