/*
 * Code-behind for a page that derives directly from Page, not AdminBase. Its output comes only
 * from its markup.
 */
namespace ObteVel.QPProxyWeb.SysRoot
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using ObteVel.Common;

    public class main : System.Web.UI.Page
    {
        /// <summary>
        /// Head1控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        /// <summary>
        /// Empty handler, so the page runs no server-side logic on load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
