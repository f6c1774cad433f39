/*
 * Base page for the proxy back office. Before a page runs it loads the logged-in proxy from the
 * session cache through ProxyAuth, and it redirects to the login page when none is found. Derived
 * pages then read Proxy and build a sort clause with GetOrderByStr from the OrderByField and
 * OrderByType query-string values, which are both filtered against fixed rules first.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ObteVel.Model;
using ObteVel.Common;
using ObteVel.Common.Cache;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.QPProxyWeb
{
    public class AdminBase : System.Web.UI.Page
    {
        /// <summary>
        /// 代理商信息 每次请求只创建一次
        /// </summary>
        private ProxyInfo _ProxyInfo;
        public ProxyInfo Proxy
        {
            get { return _ProxyInfo; }
            set { _ProxyInfo = value; }
        }

        /// <summary>
        /// Runs before the page's controls are built, so every derived page sees Proxy already set.
        /// Redirect with true ends the response, so base.OnPreInit does not run for a visitor who
        /// is not logged in.
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            var permission = ProxyAuth.GetPermission();
            if (permission != null)
            {
                this.Proxy = permission;
                base.OnPreInit(e);
            }
            else
            {
                Response.Redirect("/Login.aspx", true);
            }
        }
        /// <summary>
        /// 格式化钱 
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        protected string FormatMoney(object num)
        {
            // num must not be null, because ToString is called on it directly.
            return PublicFunction.FormatMoney(num.ToString());
        }
        /// <summary>
        /// 排序字段
        /// </summary>
        protected string OrderByField
        {
            get
            {
                string orderByField = Request.QueryString["OrderByField"];
                if (!string.IsNullOrWhiteSpace(orderByField))
                {
                    // Only letters, digits, underscores, dots, commas and spaces pass. Any other
                    // character discards the whole value rather than cleaning it.
                    if (!Regex.IsMatch(orderByField, @"^[\w\., ]+$"))
                    {
                        return string.Empty;
                    }

                    string[] arrField = orderByField.Trim().Split(',');

                    // For "Name,Id" the loop appends the same fixed string after Name and after
                    // Id. A single field is returned as given, after the outer Trim.
                    if (arrField.Length > 1)
                    {
                        var sbField = new System.Text.StringBuilder();
                        foreach (var field in arrField)
                        {
                            sbField.Append(field + "XCt69eze1fGm0tONlaN");
                        }
                        return sbField.ToString().TrimEnd('+');
                    }
                    return arrField[0];
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// 排序方式
        /// </summary>
        protected string OrderByType
        {
            get
            {
                string type = Request.QueryString["OrderByType"];
                // Only the two listed values are echoed back. A missing or different value gives
                // an empty string.
                switch (type)
                {
                    case "XCt6uJ6VW6OGQ4SVfMw":
                        return "XCt6uJ6VW6OGQ4SVfMw";
                    case "41Rg9ODJ3Bm9lbTUnZu":
                        return "41Rg9ODJ3Bm9lbTUnZu";
                }

                return "";
            }
        }

        /// <summary>
        /// 获取排序SQL串
        /// </summary>
        protected string GetOrderByStr()
        {
            // Each read of OrderByField re-reads and re-checks the query string. Null tells
            // callers there is no sort to apply.
            if (string.IsNullOrWhiteSpace(OrderByField))
            {
                return null;
            }

            string[] arr = new string[5];
            string s1 = "QODvF4rK5l2aQsiUkBX";
            arr[0] = s1;
            arr[1] = OrderByField;
            arr[2] = s1;
            arr[3] = this.OrderByType;
            arr[4] = s1;

            // The result is s1, field, s1, type, s1 in that order. When the type is empty, the two
            // s1 copies around it end up adjacent.
            return string.Concat(arr);
        }

        protected long ConvertGoldToRMB(long gold)
        {
            return PublicFunction.ConvertGoldToRMB(gold);
        }

        /// <summary>
        /// 替身：混淆遗留的隐藏字符串的替身，不解码参数，总是返回同一个固定的占位串
        /// </summary>
        protected static string LeftS(string base64)
        {
            return "HIDDEN_STRING";
        }
    }
}
