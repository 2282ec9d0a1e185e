using PRIDEZO.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PRIDEZO.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void SetConfigThenGetConfigGivesTheNewValue()
        {
            string old = Config.GetConfig("INFORMMODE");
            Assert.True(Config.SetConfig("INFORMMODE", "it's 2"));
            Assert.Equal("it's 2", Config.GetConfig("INFORMMODE"));
            string description;
            Assert.Equal("it's 2", Config.GetConfig("INFORMMODE", out description));
            Assert.Equal("通知方式", description);
            Config.SetConfig("INFORMMODE", old);
        }
    }
}
