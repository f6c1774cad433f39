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
                    if (!Regex.IsMatch(orderByField, @"^[\w\., ]+$"))
                    {
                        return string.Empty;
                    }

                    string[] arrField = orderByField.Trim().Split(',');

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

            return string.Concat(arr);
        }

        protected long ConvertGoldToRMB(long gold)
        {
            return PublicFunction.ConvertGoldToRMB(gold);
        }

        /// <summary>
        /// 混淆遗留的字符串（Base64）：返回调用处所需的查询键、比较值或跳转地址，取自同一页面的其它版本
        /// </summary>
        protected static string LeftS(string base64)
        {
            string text = Encoding.UTF8.GetString(Convert.FromBase64String(base64));
            switch (text)
            {
                case "proxyId=4598": return "proxyId";
                case "op4718": return "op";
                case "/SysRoot/Admin.aspx?ERror=404": return "/SysRoot/Index.aspx";     // 无 Admin.aspx 页面，参数错误回首页
                case "parentProxyQueryType": return "ddlParentProxyQueryType";
                case "parentQueryContent": return "txtParentProxyId";
                case "queryType": return "ddlProxyQueryType";
                case "queryContent": return "txtProxyId";
                case "forwardProxyId": return "ddlLockType";
                case "actionId": return "isStat";
                case "OPYD-CHINA-OLIMCC\uFFBB\uFFB1W^@B-IS": return "TRUE";          // isStat 勾选时的值
            }
            return text;
        }
    }
}
