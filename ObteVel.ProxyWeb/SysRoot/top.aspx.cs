/*
 * Sets a public flag from the cached system setting "IsBusiness". The page can read that flag
 * while rendering. The base class is AdminBase.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObteVel.Common;
using ObteVel.ProxyWeb.Public;
namespace ObteVel.ProxyWeb.SysRoot
{
    public class top : AdminBase
    {
        /// <summary>
        /// True only when the cached setting equals "1". It stays false on postbacks, because it is
        /// set only on the first GET.
        /// </summary>
        public bool isBusiness = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //根据系统参数配置决定业务账号是否可见
                isBusiness = SystemSetHelper.GetSystemSetInfoForCache("IsBusiness") == "1";
            }
        }
    }
}
