using System;
using ObteVel.Common;
using ObteVel.Model;
using ObteVel.ProxyWeb.Public;
using Xunit;

namespace ObteVel.Tests
{
    /// <summary>
    /// 页面公共规则：金额格式化，金币换算人民币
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

        [Fact]
        public void GoldIsConvertedByTheChangeScale()
        {
            const string key = "SystemStatusInfoModel-ChangeScale";
            try
            {
                DataCache.SetCache(key, new SystemStatusInfo { StatusName = "ChangeScale", StatusValue = 100 }, DateTime.Now.AddMinutes(5), TimeSpan.Zero);
                Assert.Equal(123, PublicFunction.ConvertGoldToRMB(12345));
                Assert.Equal(-5, PublicFunction.ConvertGoldToRMB(-500));

                DataCache.SetCache(key, new SystemStatusInfo { StatusName = "ChangeScale", StatusValue = 0 }, DateTime.Now.AddMinutes(5), TimeSpan.Zero);
                Assert.Equal(0, PublicFunction.ConvertGoldToRMB(12345));
            }
            finally
            {
                System.Web.HttpRuntime.Cache.Remove(key);
            }
        }
    }
}
