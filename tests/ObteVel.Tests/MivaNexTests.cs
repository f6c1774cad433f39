using System.Text.RegularExpressions;
using MivaNex;
using Xunit;

namespace ObteVel.Tests
{
    public class MivaNexTests
    {
        [Fact]
        public void GetDomainKeepsTheRootDomain()
        {
            Assert.Equal("baidu.com", DGLUtility.GetDomain("http://www.baidu.com/##ssss"));
        }
    }
}
