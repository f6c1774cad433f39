/*
 * Base page for operator pages. OnPreInit loads the cached ProxyOperator or redirects to
 * /OpLogin.aspx. Its helpers build ORDER BY text from the orderbyfield and orderbytype query
 * values, and gold conversion is delegated to PublicFunction.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using ObteVel.Model;

namespace ObteVel.ProxyWeb.Public
{
    public class OpAdminBase : System.Web.UI.Page
    {
        
        public ProxyOperator Proxy { get; set; }

        protected override void OnPreInit(EventArgs e)
        {
            var proxy = ProxyAuth.GetOpPermission();
            if (proxy != null)
            {
                Proxy = proxy;
                base.OnPreInit(e);
            }
            else
            {
                Response.Redirect("/OpLogin.aspx", true);
            }
        }

        /// <summary>
        /// 格式化输出金额
        /// </summary>
        /// <param name="num">需要格式化的金额</param>
        /// <returns>包含小数的带，分割的金额</returns>
        protected string FormatMoney(object num)
        {
            return PublicFunction.FormatMoney(num.ToString());
        }

        /// <summary>
        /// 获取查询参数order by后字段
        /// </summary>
        protected string OrderByField
        {
            get
            {
                var str = Request.QueryString["orderbyfield"];
                if (string.IsNullOrWhiteSpace(str))
                {
                    return string.Empty;
                }
                else
                {
                    // Only the whole string is trimmed. Spaces around each comma-separated part
                    // are kept and pass through to the result.
                    var strArray = str.Trim().Split(new char[]{','});
                    // Each part may contain only letters, digits, underscore, dot and square
                    // brackets, with optional surrounding spaces. A single bad part, or an empty
                    // part as in "a,,b", empties the whole result.
                    if (strArray.Any(s => !Regex.IsMatch(s, @"^\s*[A-Za-z0-9_\.\[\]]+\s*$")))
                    {
                        return string.Empty;
                    }

                    // Several fields are joined with '+' rather than commas, so "Score,Bonus"
                    // becomes "Score+Bonus" and "Score, Bonus" becomes "Score+ Bonus".
                    if (strArray.Length > 1)
                    {
                        var strSb = new StringBuilder();
                        foreach (var strItem in strArray)
                        {
                            strSb.Append(strItem + "+");
                        }

                        return strSb.ToString().TrimEnd(new char[] { '+' });
                    }
                    else
                    {
                        return strArray[0];
                    }
                }
            }
        }

        /// <summary>
        /// 获取查询参数order by类型
        /// </summary>
        protected string OrderByType
        {
            get
            {
                var orderbytype = Request.QueryString["orderbytype"];
                // Only "0" and "1" are recognised. Any other or missing value gives an empty
                // string, which leaves the direction unstated.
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

        /// <summary>
        /// 获取order by 字符串
        /// </summary>
        /// <returns>null或者拼接的order by</returns>
        protected string GetOrderByStr()
        {
            // Each OrderByField access re-reads and re-validates the query string. For
            // orderbyfield=Score&orderbytype=0 the result is " Score DESC ", and a missing or
            // rejected field gives null.
            if (string.IsNullOrWhiteSpace(OrderByField))
            {
                return null;
            }
            else
            {
                return " " + OrderByField + " " + OrderByType + " ";
            }
        }

        protected long ConvertGoldToRMB(long gold)
        {
            return PublicFunction.ConvertGoldToRMB(gold);
        }
    }
}
