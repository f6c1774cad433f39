/*
 * Attribute whose constructors check whether the current request's domain is authorized. A domain
 * passes if it is in the built-in local host list or if the key DGLCore computes from it equals
 * the GameLic app setting. Otherwise a 403 response is written and ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Web;

namespace MivaNex
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class DGLWebAuth : Attribute
    {
        /// <summary>
        /// Read per attribute instance; when the setting is absent it is null and no computed key
        /// can equal it.
        /// </summary>
        private readonly string _AuthorizeLic = ConfigurationManager.AppSettings["GameLic"];

        private Dictionary<int, string> _DictDomain = new Dictionary<int, string>
        {
            {1,"localhost"},{2,"127.0.0.1"}
        };

        private String[] _DomainType = new String[] { "" , ""};


        public DGLWebAuth()
        {
            HttpContext context = HttpContext.Current;
            // Checks the root domain from GetDomain, while the HttpContext overload checks the
            // full DnsSafeHost, so the licensed domain string must match the form each path
            // compares.
            string domain = DGLUtility.GetDomain(context.Request.Url.ToString());
            if (!_DictDomain.ContainsValue(domain) && !ValidateLic(domain))
            {
                //输出未授权信息
                context.Response.StatusCode = 403;
                context.Response.Write( "域名未授权！");
                context.Response.StatusDescription = "域名未授权！";
                // Response.End stops the rest of the request pipeline once the 403 body has been
                // written.
                context.Response.End();
            }

        }

        public DGLWebAuth(HttpContext context)
        {
            string domain = context.Request.Url.DnsSafeHost;
            if (!_DictDomain.ContainsValue(domain) && !ValidateLic(domain))
            {
                //输出未授权信息
                context.Response.StatusCode = 403;
                context.Response.Write("域名未授权！");
                context.Response.StatusDescription = "域名未授权！";
                context.Response.End();
            }

        }

        private bool ValidateLic(string domain)
        {
            bool flag = true;
            //1.首先对传进来的域名进行加密
            DGLCore _guid = new DGLCore();

            _guid.DomainName = domain;
            //2.取得加密之后的授权码
            string license = _guid.getLicenseKey();

            // Ordinal comparison against the full formatted key, dashes included.
            if (license != _AuthorizeLic)
                return false;

            return flag;
        }

    }
}
