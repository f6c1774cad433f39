/*
 * Base page for the proxy back-office pages; derived pages rely on it for three things. It checks
 * login before the page lifecycle starts and keeps the signed-in proxy in Proxy, which derived
 * pages read as base.Proxy. It turns the orderbyfield and orderbytype query-string values into an
 * ORDER BY fragment. It also forwards money formatting and gold-to-RMB conversion to
 * PublicFunction.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using ObteVel.Model;

namespace ObteVel.ProxyWeb.Public
{
    public class AdminBase : Page
    {
        public ProxyInfo Proxy { get; set; }

        /// <summary>
        /// Runs before any derived Page_Load, so Proxy is set by the time derived pages use it.
        /// Redirect with endResponse true ends the request, so base.OnPreInit and the rest of the
        /// lifecycle are skipped when no proxy is signed in.
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            ProxyInfo agent = ProxyAuth.GetPermission();
            if (agent != null)
            {
                Proxy = agent;
                base.OnPreInit(e);
            }
            else
            {
                this.Response.Redirect("/Login.aspx", true);
            }
        }

        /// <summary>
        /// Passes the value's string form to PublicFunction.FormatMoney, so a null argument fails
        /// at ToString.
        /// </summary>
        protected string FormatMoney(object num)
        {
            return PublicFunction.FormatMoney(num.ToString());
        }
        #region 排序

        //排序字段
        protected string OrderByField
        {
            get
            {
                // Each comma-separated name must be a letter or underscore followed by letters,
                // digits, underscores or dots. If any one name fails, the whole result is empty,
                // which turns ordering off in GetOrderByStr.
                string orderby = Request.QueryString["orderbyfield"];
                if (!string.IsNullOrWhiteSpace(orderby))//空
                {
                    string[] strs = orderby.Trim().Split(new char[] { ',' });//拆分 Appendtime,status,id
                    foreach (var item in strs)
                    {
                        if (!System.Text.RegularExpressions.Regex.IsMatch(item.Trim(), @"^[A-Za-z_][A-Za-z0-9_\.]*$"))
                        {
                            return string.Empty;
                        }
                    }
                    // Several names are joined with '+'; for example, "Appendtime,status,id"
                    // becomes "Appendtime+status+id". A single name is returned as is.
                    if (strs.Length > 1)
                    {
                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        foreach (var item in strs)
                        {
                            sb.Append(item + "+");
                        }
                        return sb.ToString().TrimEnd(new char[] { '+' });
                    }
                    else
                    {
                        return strs[0];
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        //排序类型
        protected string OrderByType
        {
            get
            {
                string orderbytype = Request.QueryString["orderbytype"];
                // "0" maps to DESC and "1" to ASC. Any other value, including a missing one, gives
                // an empty string, which leaves the direction to the database default.
                switch (orderbytype)
                {
                    case "0":
                        return "DESC";
                    case "1":
                        return "ASC";
                    default:
                        return "";
                }
            }
        }

        //获取排序的字符串
        protected string GetOrderByStr()
        {
            // Returns null when there is no valid field. Otherwise the result is padded with
            // spaces; for example, orderbyfield=id&orderbytype=0 gives " id DESC ".
            if (string.IsNullOrWhiteSpace(OrderByField))
            {
                return null;
            }
            return " " + OrderByField + " " + OrderByType + " ";
        }

        #endregion

        #region 公共转换
        protected long ConvertGoldToRMB(long gold)
        {
            return PublicFunction.ConvertGoldToRMB(gold);
        }

        #endregion
    }
}
