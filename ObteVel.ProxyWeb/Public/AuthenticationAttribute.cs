/*
 * Attribute whose constructors perform login and proxy-level checks and redirect the current
 * response when they fail. The checks run whenever the attribute instance is constructed, for
 * example when attributes are read by reflection, not when the decorated member is called.
 */
using ObteVel.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObteVel.ProxyWeb.Public
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class AuthenticationAttribute : System.Attribute
    {
        //验证代理等级权限
        public int ProxyLevel { get; set; }

        //0-后台操作员1-代理
        public int UserType { get; set; }

        //登录验证
        public AuthenticationAttribute()
        {
            // Uses HttpContext.Current, so it needs an active request; Redirect without
            // endResponse ends the response.
            ProxyInfo agent = ProxyAuth.GetPermission();
            if (agent == null)
            {
                HttpContext.Current.Response.Redirect("/Login.aspx");
            }
        }

        //验证权限
        public AuthenticationAttribute(int level, int UserType = 1)
        {
            if (UserType == 1)
            {
                ProxyInfo agent = ProxyAuth.GetPermission();
                if (agent != null)
                {
                    // Passes only when level is 1 and matches the proxy's ProxyLevel. Any other
                    // level sends the user to the proxy main page.
                    if (level == agent.ProxyLevel && level == 1)
                    {

                    }
                    else
                    {
                        HttpContext.Current.Response.Redirect("/SysRoot/main.aspx");
                    }
                }
                else
                {
                    HttpContext.Current.Response.Redirect("/Login.aspx");
                }
            }
            else
            {
                // Any UserType other than 1 goes through the operator session, with its own main
                // page and login page.
                ProxyOperator opuser = ProxyAuth.GetOpPermission();
                if (opuser != null)
                {
                    if (level == opuser.ProxyLevel && level == 1)
                    {

                    }
                    else
                    {
                        HttpContext.Current.Response.Redirect("/OpRoot/main.aspx");
                    }
                }
                else
                {
                    HttpContext.Current.Response.Redirect("/OpLogin.aspx");
                }
            }
        }

        public AuthenticationAttribute(HttpContext context)
        {
            ProxyInfo agent = ProxyAuth.GetPermission();
            if (agent == null)
            {
                context.Response.Redirect("/Login.aspx");
            }
        }
    }
}
