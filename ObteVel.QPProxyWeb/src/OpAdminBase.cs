/*
 * Base page for operator admin pages that requires a logged-in operator before the page
 * initializes, redirects to the login page otherwise, and exposes the operator through Proxy. It
 * also turns the query string values f and t into a sort clause, keeping only field names made of
 * letters, digits, underscores, dots and square brackets. Its money helpers delegate to
 * PublicFunction.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObteVel.Model;
using ObteVel.BLL;
using System.Text;
using System.Text.RegularExpressions;
using MivaNex;
using ObteVel.Common;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.QPProxyWeb
{
    public class OpAdminBase : System.Web.UI.Page
    {
        private ProxyOperator _proxyInfo;
        public ProxyOperator Proxy
        {
            get { return _proxyInfo; }
            set { _proxyInfo = value; }
        }

        protected override void OnPreInit(EventArgs e)
        {
            ProxyOperator model = ProxyAuth.GetOpPermission();
            if (model == null)
            {
                // Redirecting with true ends the response, so Proxy is left unset and
                // base.OnPreInit is not reached.
                Response.Redirect("/OpLogin.aspx", true);
                return;
            }
            // Set before base.OnPreInit so derived pages can read Proxy in every later page event.
            Proxy = model;
            base.OnPreInit(e);
        }

        protected string FormatMoney(object num)
        {
            return PublicFunction.FormatMoney(num.ToString());
        }
        /// <summary>
        /// 默认的排序字段
        /// </summary>
        protected string OrderByField
        {
            get
            {
                string orderBy = Request.QueryString["f"];
                if (string.IsNullOrWhiteSpace(orderBy))
                {
                    return string.Empty;
                }
                //多字段排序判断
                string[] orderbyArr = orderBy.Trim().Split(',');
                // A single value is kept only if it passes IsSafeFieldName; for example f=id
                // returns id, while f=id;x returns an empty string.
                if (orderbyArr.Length <= 1)
                {
                    //单字段排序
                    return IsSafeFieldName(orderbyArr[0]) ? orderbyArr[0] : string.Empty;
                }
                //多字段排序
                StringBuilder sbOrder = new StringBuilder();
                foreach (string item in orderbyArr)
                {
                    // Invalid fields are dropped, not rejected: f=a,b;c,d gives a+d once the
                    // trailing plus is trimmed.
                    if (!IsSafeFieldName(item))
                    {
                        continue;
                    }
                    sbOrder.Append(item + "+");
                }
                return sbOrder.ToString().TrimEnd(new char[] { '+' });
            }
        }

        private static bool IsSafeFieldName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && Regex.IsMatch(name.Trim(), @"^[A-Za-z0-9_\.\[\]]+$");
        }

        protected string OrderByType
        {
            get
            {
                string type = Request.QueryString["t"];
                // Only the exact lowercase values are accepted; anything else, including null,
                // gives an empty direction.
                switch (type)
                {
                    case "desc":
                        return "desc";
                    case "asc":
                        return "asc";
                    default:
                        return "";
                }
            }
        }

        protected string GetOrderByStr()
        {
            // Null means no sort was requested or no field passed validation. Otherwise f=id and
            // t=desc give " id desc ".
            if (string.IsNullOrWhiteSpace(OrderByField))
            {
                //在查询分页的地方已经处理了
                return null;
            }
            string[] orderbyArr = new string[5];
            orderbyArr[0] = " ";
            orderbyArr[1] = OrderByField;
            orderbyArr[2] = " ";
            orderbyArr[3] = OrderByType;
            orderbyArr[4] = " ";
            return string.Concat(orderbyArr);
        }
        protected long ConvertGoldToRMB(long gold)
        {
            return PublicFunction.ConvertGoldToRMB(gold);
        }
    }
}
