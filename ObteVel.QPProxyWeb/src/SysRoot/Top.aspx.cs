/*
 * Code-behind for the admin top page, built on AdminBase and its inherited Proxy. Page_Load does
 * no work; the page's state comes from IsExistQX, which reads the proxy's authority flag, and from
 * two static menu flags with fixed values.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using ObteVel.BLL;
using ObteVel.Model;
using ObteVel.Common;




namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class Top : AdminBase
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;

        /// <summary>
        /// 登录代理是否有权限（Proxy.authority），有则显示二级菜单栏
        /// </summary>
        protected bool IsExistQX
        {
            // A null Proxy gives false instead of a null dereference, so the second-level menu
            // stays hidden.
            get { return Proxy != null && Proxy.authority; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Top()
        {
        }

        /// <summary>
        /// This returns true whatever the proxy's authority, while ShowPlainHeadMenu returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ShowHeadMenu()
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ShowPlainHeadMenu()
        {
            return false;
        }
    }
}
