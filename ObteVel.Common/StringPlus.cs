/*
 * Two independent string helpers: one maps full-width characters to ASCII in a copied char array,
 * the other splits text, trims the items and drops blank ones.
 */
using System.Collections.Generic;

namespace ObteVel.Common
{
    /// <summary>
    /// 字符串操作
    /// </summary>
    public class StringPlus
    {
        /// <summary>
        /// 全角转半角（全角空格转为空格，其他全角字符 U+FF01～U+FF5E 转为对应的ASCII字符）
        /// </summary>
        /// <param name="input">字符串</param>
        /// <returns>半角字符串；输入为null时返回null</returns>
        public static string ToDBC(string input)
        {
            if (input == null)
            {
                return null;
            }
            char[] c = input.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                // Ideographic space U+3000 lies outside the range below, so it needs its own case.
                if (c[i] == '\u3000')
                {
                    c[i] = ' ';
                }
                else if (c[i] > '\uFF00' && c[i] < '\uFF5F')
                {
                    // The full-width block sits 0xFEE0 above ASCII, so U+FF21 (Ａ) minus 0xFEE0 is
                    // 0x41 (A). The strict bounds cover U+FF01 to U+FF5E only.
                    c[i] = (char)(c[i] - 0xFEE0);
                }
            }
            return new string(c);
        }

        /// <summary>
        /// 按分隔符拆分字符串，各项去掉首尾空白，空项不要
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="separator">分隔符</param>
        /// <returns>拆分后的列表；输入为空时为空列表</returns>
        public static List<string> GetSubStringList(string str, char separator)
        {
            List<string> list = new List<string>();
            if (string.IsNullOrEmpty(str))
            {
                return list;
            }
            foreach (string item in str.Split(separator))
            {
                string s = item.Trim();
                // Blank items are dropped after trimming, so " a, ,b," gives ["a", "b"].
                if (s.Length > 0)
                {
                    list.Add(s);
                }
            }
            return list;
        }
    }
}
