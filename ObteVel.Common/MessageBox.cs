/*
 * Builds small JavaScript snippets that alert a message and optionally navigate, and registers
 * each one as a startup script on the page, so it runs in the browser once the page loads.
 * Messages and URLs pass through JsString before they go into the script. URLs starting with ~ are
 * first resolved against the application.
 */
using System;
using System.Text;
using System.Web.UI;

namespace ObteVel.Common
{
    /// <summary>
    /// 在页面上弹出客户端消息框（通过启动脚本输出 alert / 跳转）
    /// </summary>
    public class MessageBox
    {
        private MessageBox()
        {
        }

        /// <summary>
        /// 显示消息提示对话框
        /// </summary>
        /// <param name="page">当前页面</param>
        /// <param name="msg">提示信息</param>
        public static void Show(Page page, string msg)
        {
            Register(page, "alert(" + JsString(msg) + ");");
        }

        /// <summary>
        /// 显示消息提示对话框，并在当前窗口中转到指定页面
        /// </summary>
        /// <param name="page">当前页面</param>
        /// <param name="msg">提示信息</param>
        /// <param name="url">跳转的地址，可用 ~/ 开头的应用程序相对路径</param>
        public static void ShowAndRedirect(Page page, string msg, string url)
        {
            // alert blocks, so the navigation runs only after the user closes the box.
            Register(page, "alert(" + JsString(msg) + ");window.location.href=" + JsString(ResolveUrl(page, url)) + ";");
        }

        /// <summary>
        /// 显示消息提示对话框（信息为空时不提示），并在顶层窗口中转到指定页面（跳出框架，用于登录后进入首页）
        /// </summary>
        /// <param name="page">当前页面</param>
        /// <param name="msg">提示信息，为空时不弹出</param>
        /// <param name="url">跳转的地址，可用 ~/ 开头的应用程序相对路径</param>
        public static void ShowAndRedirects(Page page, string msg, string url)
        {
            StringBuilder js = new StringBuilder();
            if (!string.IsNullOrEmpty(msg))
            {
                js.Append("alert(").Append(JsString(msg)).Append(");");
            }
            js.Append("top.location.href=").Append(JsString(ResolveUrl(page, url))).Append(";");
            Register(page, js.ToString());
        }

        /// <summary>
        /// Passing true makes ASP.NET wrap the code in script tags; the page's type scopes the key.
        /// </summary>
        private static void Register(Page page, string script)
        {
            // 每次调用用不同的key，同一请求中多次调用时都能输出
            page.ClientScript.RegisterStartupScript(page.GetType(), "MessageBox" + Guid.NewGuid().ToString("N"), script, true);
        }

        private static string ResolveUrl(Page page, string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            // Only paths starting with ~ are rewritten; absolute and relative URLs pass through
            // unchanged.
            return url.StartsWith("~") ? page.ResolveUrl(url) : url;
        }

        /// <summary>
        /// 转成带双引号的JavaScript字符串字面量（可安全放在script块中）；页面消息里写的换行转义 \\n 原样保留，其余反斜杠按字面输出
        /// </summary>
        private static string JsString(string value)
        {
            StringBuilder sb = new StringBuilder("\"");
            string text = value ?? string.Empty;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                switch (c)
                {
                    // A backslash followed by n stays single, so the two characters \n in a
                    // message reach JavaScript as a newline escape. Any other backslash is
                    // doubled, so C:\x prints as typed.
                    case '\\': sb.Append(i + 1 < text.Length && text[i + 1] == 'n' ? "\\" : "\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ' || c == '\'' || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.Append('"').ToString();
        }
    }
}
