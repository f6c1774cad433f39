/*
 * Validates integer text with anchored regular expressions, and rewrites separator-joined lists so
 * that each item is either a parsed integer or the default.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ObteVel.Common
{
    /// <summary>
    /// 页面数据校验
    /// </summary>
    public class PageValidate
    {
        /// <summary>
        /// \A and \z anchor at the very ends, so unlike ^ and $ a trailing newline fails and "12\n"
        /// is rejected; [0-9] accepts only ASCII digits, unlike \d.
        /// </summary>
        private static readonly Regex RegNumber = new Regex(@"\A[0-9]+\z", RegexOptions.Compiled);
        private static readonly Regex RegNumberSign = new Regex(@"\A[+-]?[0-9]+\z", RegexOptions.Compiled);

        /// <summary>
        /// 是否只由数字组成（不带正负号，至少一位）
        /// </summary>
        public static bool IsNumber(string inputData)
        {
            // Null and empty strings both give false.
            return inputData != null && RegNumber.IsMatch(inputData);
        }

        /// <summary>
        /// 是否为可带正负号的整数
        /// </summary>
        public static bool IsNumberSign(string inputData)
        {
            return inputData != null && RegNumberSign.IsMatch(inputData);
        }

        /// <summary>
        /// 过滤以分隔符分开的编号列表，使其只含整数（用于拼接 in (...) 条件）
        /// </summary>
        /// <param name="list">编号列表，如 "1,2,3"</param>
        /// <param name="defaultValue">不是整数的项用此值代替；列表为空时返回此值</param>
        /// <param name="separator">分隔符</param>
        /// <returns>只含整数、以分隔符连接的列表</returns>
        public static string SafeLongFilter(string list, long defaultValue, char separator)
        {
            // Invariant culture keeps the minus sign of a negative default independent of the
            // server culture.
            string def = defaultValue.ToString(CultureInfo.InvariantCulture);
            if (string.IsNullOrEmpty(list))
            {
                return def;
            }
            List<string> items = new List<string>();
            foreach (string item in list.Split(separator))
            {
                long value;
                // Each item is trimmed and reparsed, so " +7" gives "7". Empty items, decimals,
                // inner spaces and values beyond the range of long take the default, so "1,,x"
                // with default 0 gives "1,0,0".
                items.Add(long.TryParse(item.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value) ? value.ToString(CultureInfo.InvariantCulture) : def);
            }
            return string.Join(separator.ToString(), items.ToArray());
        }
    }
}
