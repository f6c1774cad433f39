/*
 * Checks that FormatMoney puts a comma before every three integer digits and keeps the sign and
 * the decimals, so -1234567.50 becomes -1,234,567.50, while 999 stays as it is.
 */
using System;
using ObteVel.ProxyWeb.Public;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 页面公共规则：金额格式化
    /// </summary>
    public class PublicFunctionTests
    {
        [Theory]
        [InlineData("0", "0")]
        [InlineData("999", "999")]
        [InlineData("1000", "1,000")]
        [InlineData("1234567", "1,234,567")]
        [InlineData("-1234567.50", "-1,234,567.50")]
        [InlineData("123456789012", "123,456,789,012")]
        public void FormatMoneyGroupsThousands(string money, string expected)
        {
            Assert.Equal(expected, PublicFunction.FormatMoney(money));
        }
    }
}
