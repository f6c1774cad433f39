/*
 * Hooks the pre-handler event, so that the type of each request's page or handler is inspected
 * before it executes.
 */
using System;
using System.Web;

namespace ObteVel.QPProxyWeb
{
    /// <summary>
    /// 站点应用：每次请求执行页面或处理程序前读取其类上的特性（如 [DGLWebAuth] 域名授权、[Authentication] 登录验证），
    /// 特性的构造函数即完成验证
    /// </summary>
    public class Global : HttpApplication
    {
        protected void Application_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            IHttpHandler handler = Context.CurrentHandler;
            if (handler != null)
            {
                // The returned array is discarded. GetCustomAttributes builds each attribute, so
                // each constructor runs, and true includes inherited attributes.
                handler.GetType().GetCustomAttributes(true);
                // 处理程序的特性也可标在 ProcessRequest 上（如 Member.ashx 的 [Authentication]）
                handler.GetType().GetMethod("ProcessRequest", new[] { typeof(HttpContext) })?.GetCustomAttributes(true);
            }
        }
    }
}
