using System;
using System.Linq;
using ObteVel.Common;
using System.Web.UI;
using ObteVel.Model;
using System.Web;

namespace ObteVel.QPProxyWeb
{
    /// <summary>
    /// 这里的属性像Require Authentication 
    /// </summary>

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class AuthenticationAttribute : Attribute
    {
        /// <summary>
        ///  代理商级别
        /// </summary>
        public int ProxyLevel { get; set; }

        /// <summary>
        ///  用户类型
        /// </summary>
        public int UserType { get; set; }
    }
}
